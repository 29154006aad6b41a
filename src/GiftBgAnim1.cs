using UnityEngine;

public class GiftBgAnim1 : MonoBehaviour {

	private Transform selfTran;

	// Use this for initialization
	void Start () {
		selfTran = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Spins 40 degrees per second around its own centre, the opposite way to GiftBgAnim2.
		selfTran.RotateAround (selfTran.position, new Vector3 (0, 0, 1), Time.deltaTime * 40);
	}
}
