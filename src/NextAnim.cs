/*
 * Pulses the attached object's scale between 1.0 and 1.04. Update changes the scale by 0.001 per
 * frame, so the speed depends on frame rate, and reverses direction at either bound. NextSizeAnim
 * holds a timed stepwise version of the same pulse.
 */
using UnityEngine;
using System.Collections;

public class NextAnim : MonoBehaviour {
	private Transform selfTran = null;
	private bool size_big = true;

	// Use this for initialization
	void Start () {
		selfTran = transform;
	}
	
	// Update is called once per frame
	void Update () {
		if (size_big) {
			if(selfTran.localScale.x >= 1.04f){
				size_big = false;
				// The x value is copied to all three axes, so the scale stays uniform. Reaching
				// 1.04 already steps down in the same frame, so 1.04 becomes 1.039.
				selfTran.localScale = new Vector3(selfTran.localScale.x-0.001f, selfTran.localScale.x-0.001f, selfTran.localScale.x-0.001f);
			}
			if(size_big)
				selfTran.localScale = new Vector3(selfTran.localScale.x+0.001f, selfTran.localScale.x+0.001f, selfTran.localScale.x+0.001f);
		} else {
			if(selfTran.localScale.x <= 1f){
				size_big = true;
				selfTran.localScale = new Vector3(selfTran.localScale.x+0.001f, selfTran.localScale.x+0.001f, selfTran.localScale.x+0.001f);
			}
			if(!size_big)
				selfTran.localScale = new Vector3(selfTran.localScale.x-0.001f, selfTran.localScale.x-0.001f, selfTran.localScale.x-0.001f);
		}
	}

	//选关界面箭头大小变化
	IEnumerator NextSizeAnim (){
		while (true) {
			yield return new WaitForSeconds(0.1f);
			// Steps up to 1.04 and back to 1.0, one step per 0.1 s, for a 0.8 s cycle.
			selfTran.localScale = new Vector3(1.01f, 1.01f, 1.01f);
			yield return new WaitForSeconds(0.1f);
			selfTran.localScale = new Vector3(1.02f, 1.02f, 1.02f);
			yield return new WaitForSeconds(0.1f);
			selfTran.localScale = new Vector3(1.03f, 1.03f, 1.03f);
			yield return new WaitForSeconds(0.1f);
			selfTran.localScale = new Vector3(1.04f, 1.04f, 1.04f);
			yield return new WaitForSeconds(0.1f);
			selfTran.localScale = new Vector3(1.03f, 1.03f, 1.03f);
			yield return new WaitForSeconds(0.1f);
			selfTran.localScale = new Vector3(1.02f, 1.02f, 1.02f);
			yield return new WaitForSeconds(0.1f);
			selfTran.localScale = new Vector3(1.01f, 1.01f, 1.01f);
			yield return new WaitForSeconds(0.1f);
			selfTran.localScale = new Vector3(1, 1, 1);
		}
	}
}
