/*
 * Bobs the attached object forever: it rises 4 units every 0.1 s four times, then falls the same
 * way. Each 0.8 s cycle returns it to its starting height, and z is forced to 1 on every step.
 */
using UnityEngine;
using System.Collections;

public class FingerAnim : MonoBehaviour {
	private Transform selfTran = null;

	// Use this for initialization
	void Start () {
		selfTran = transform;
		StartCoroutine (FingerMoveAnim ());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//手指动画
	IEnumerator FingerMoveAnim (){
		while (true) {
			for(int a=0; a<4; a++){
				selfTran.localPosition = new Vector3(selfTran.localPosition.x, selfTran.localPosition.y+4, 1);
				yield return new WaitForSeconds (0.1f);
			}
			for(int a=0; a<4; a++){
				selfTran.localPosition = new Vector3(selfTran.localPosition.x, selfTran.localPosition.y-4, 1);
				yield return new WaitForSeconds (0.1f);
			}
		}
	}
}
