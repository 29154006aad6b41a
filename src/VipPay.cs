using UnityEngine;

public class VipPay : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Hides the VIP offer once the player has VIP level 2 or 3.
		if(Player.GetInstance().vip_level==2||
		Player.GetInstance().vip_level==3){
			this.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Pay(){
		// Asks the main camera's PayHandler to start purchase 2, passing this object.
		Camera.main.GetComponent<PayHandler>().CallActivity(2,gameObject);
	}
}
