using UnityEngine;

public class GiftBgAnim2 : MonoBehaviour {

	private Transform selfTran;

	// Use this for initialization
	void Start () {
		selfTran = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Spins 40 degrees per second opposite to GiftBgAnim1.
		selfTran.RotateAround (selfTran.position, new Vector3 (0, 0, 1), -Time.deltaTime * 40);
	}
}
