using UnityEngine;

public class ShowGift : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Hides the gift pack for players at vip level 1 or 3.
		if(Player.GetInstance().vip_level ==1 || Player.GetInstance().vip_level ==3){
			this.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
