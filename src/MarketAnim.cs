/*
 * Makes the object it is attached to pulse without end: Start caches the transform and launches a
 * coroutine that steps the uniform scale every 0.1 seconds.
 */
using UnityEngine;
using System.Collections;

/**
 * 商城动画效果
 */ 
public class MarketAnim : MonoBehaviour
{
    // 自己的transform
    private Transform selfTran;
	// Use this for initialization
	void Start ()
    {
        selfTran = transform;
        StartCoroutine( MarketSizeAnim() );
	}
	
	// Update is called once per frame
	void Update ()
    {	
	}

    // 入口动画
    private IEnumerator MarketSizeAnim()
    {
       // One cycle is eight steps, 0.8 seconds: up to 1.06, back to 1, down to 0.94 and back to 1,
       // so the size swings 6% either way. The loop has no exit and ends only when Unity stops the
       // coroutine, as when the object is disabled or destroyed.
       while(true)
       {
           yield return new WaitForSeconds( 0.1f );
           selfTran.localScale = new Vector3( 1.03f, 1.03f, 1.03f );
           
           yield return new WaitForSeconds( 0.1f );
           selfTran.localScale = new Vector3( 1.06f, 1.06f, 1.06f );

           yield return new WaitForSeconds( 0.1f );
           selfTran.localScale = new Vector3( 1.03f, 1.03f, 1.03f );

           yield return new WaitForSeconds( 0.1f );
           selfTran.localScale = new Vector3( 1f, 1f, 1f );

           yield return new WaitForSeconds( 0.1f );
           selfTran.localScale = new Vector3( 0.97f, 0.97f, 0.97f );
           
           yield return new WaitForSeconds( 0.1f );
           selfTran.localScale = new Vector3( 0.94f, 0.94f, 0.94f );

           yield return new WaitForSeconds( 0.1f );
           selfTran.localScale = new Vector3( 0.97f, 0.97f, 0.97f );

           yield return new WaitForSeconds( 0.1f );
           selfTran.localScale = new Vector3( 1f, 1f, 1f );
       } 
    }
}
