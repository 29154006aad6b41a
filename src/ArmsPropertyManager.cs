/*
 * Shows the stats and the buy, upgrade or repair button for the carousel's centre weapon, and
 * writes each state change to Player before saving. Labels and buttons are found by child name and
 * cached on first use.
 */
using UnityEngine;

public class ArmsPropertyManager : MonoBehaviour {

	private Transform selfTran;
	
	//武器装备属性
	private UILabel harm;
	private UILabel rate;
	private UILabel heat_ray;
	private UILabel fray_num;
	private UILabel price;
	private GameObject buy;
	private GameObject up;
	private GameObject restore;
	
	// Use this for initialization
	void Start () {
		InitProperty ();
	}
	public void InitProperty(){
		// selfTran doubles as the initialised flag, so UpdateAllProperties works even when called
		// before this object's Start.
		if (selfTran == null) {
			selfTran = transform;
			harm = selfTran.FindChild ("harm").GetComponent<UILabel>();
			rate = selfTran.FindChild ("rate").GetComponent<UILabel>();
			heat_ray = selfTran.FindChild ("heat_ray").GetComponent<UILabel>();
			fray_num = selfTran.FindChild ("fray_num").GetComponent<UILabel>();
			price = selfTran.FindChild ("buy").FindChild ("price").GetComponent<UILabel>();
			buy = selfTran.FindChild ("buy").gameObject;
			up = selfTran.FindChild ("up").gameObject;
			restore = selfTran.FindChild ("restore").gameObject;

		}
	}
	// Update is called once per frame
	void Update () {
	
	}
	public void UpdateAllProperties(ArmsModel model){
		InitProperty ();
		harm.text = model.GetHarm () + "";
		rate.text = model.GetRate ()+"X";
		// A heat_ray value other than Y or N leaves the label's previous text.
		if(model.GetHeat_ray().Equals("Y")){
			heat_ray.text = "有";
		}
		if(model.GetHeat_ray().Equals("N")){
			heat_ray.text = "无";
		}
		// The player's own record supplies the fray count and the state. State 0 shows buy, 1
		// shows upgrade and 2 shows repair; any other value leaves the buttons as they were.
		PlayerArmsModel playerArmsModel=(PlayerArmsModel)Player.GetInstance ().armsTable [model.GetId()];
		fray_num.text = playerArmsModel.GetFray_num() + "/" + model.GetMax_fray_num ();
		if (playerArmsModel.GetState() == 0) {
			buy.SetActive(true);
			up.SetActive(false);
			restore.SetActive(false);
		}
		if (playerArmsModel.GetState() == 1) {
			buy.SetActive(false);
			up.SetActive(true);
			restore.SetActive(false);
		}
		if (playerArmsModel.GetState() == 2) {
			buy.SetActive(false);
			up.SetActive(false);
			restore.SetActive(true);
		}
		price.text = model.GetPrice ()+"";
	}
	public void BuyArms(ArmsModel armsModel){
		buy.SetActive (false);
		up.SetActive (true);
		// Buying moves the weapon to state 1 and UpArms moves it to 2, and each change is saved at
		// once.
		Player.GetInstance ().UpdateArmsTable (armsModel.GetId(), 1);
		PlayerLoadManager.SavePlayer ();
	}
	public void UpArms(ArmsModel armsModel){
		up.SetActive (false);
		restore.SetActive (true);
		Player.GetInstance ().UpdateArmsTable (armsModel.GetId(), 2);
		PlayerLoadManager.SavePlayer ();
	}
	public void StoreArms(ArmsModel armsModel){
		// Repair shows the fray count as zero out of the maximum and passes 3 to UpdateArmsTable.
		fray_num.text = "0/" + armsModel.GetMax_fray_num ()+"";
		Player.GetInstance ().UpdateArmsTable (armsModel.GetId(), 3);
		PlayerLoadManager.SavePlayer ();
	}
}
