using UnityEngine;

public class GiftPay : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Passes 1 and this object to the PayHandler on the main camera.
	/// </summary>
	public void Pay(){
		//调用实际的支付的方法
		Camera.main.GetComponent<PayHandler>().CallActivity(1,this.gameObject);
	}
}
