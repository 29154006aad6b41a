/*
 * Scrolls its object left one local unit per frame and jumps it back to x 530 once it reaches
 * -180, looping like a ticker; z is held at 1.
 */
using UnityEngine;

public class QuestLabelAnim : MonoBehaviour {
    private Transform selfTran;
	// Use this for initialization
	void Start () {
        selfTran = this.transform;
	}
	
	// Update is called once per frame
	void Update () {
        // At x -179 the first check moves it to -180, and the second check resets it to 530 in the
        // same frame.
        if(selfTran.localPosition.x > -180)
            selfTran.localPosition = new Vector3(selfTran.localPosition.x - 1, selfTran.localPosition.y, 1);
        if (selfTran.localPosition.x <= -180)
            selfTran.localPosition = new Vector3(530, selfTran.localPosition.y, 1);
	}

    public void InitLabelPosition()
    {
        selfTran.localPosition = new Vector3(530, selfTran.localPosition.y, 1);
    }
}
