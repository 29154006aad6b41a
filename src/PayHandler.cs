/*
 * Bridges purchases to the Android side. CallActivity records the pending goods id and its shop
 * object, then calls the current activity's GoodsPay method with the order string built by
 * PayManager. ResultHandler later receives the outcome as a string and, on "true", credits the
 * Player according to the goods' pay type and saves.
 */
using UnityEngine;

public class PayHandler : MonoBehaviour {

	private AndroidJavaObject activity;
	//充值钞票用
	private int goods_id;
	private GameObject go;

	// Use this for initialization
	void Start () {
		// Renames this object so it can be found or messaged under the name GoodsManager.
		name = "GoodsManager";
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activity = jc.GetStatic<AndroidJavaObject> ("currentActivity");
	}
	
	// Update is called once per frame
	void Update () {
		 
	}

	public void CallActivity(int _goods_id,GameObject _go){
		goods_id = _goods_id;
		go = _go;
		string[] arg_paycode = new string[1]{PayManager.GetInstance().InitOrder(_goods_id)};
		activity.Call("GoodsPay", arg_paycode);
	}

	public void ResultHandler(string success)
	{
		// Any text other than "true" changes nothing and leaves goods_id pending.
		if (success.Equals("true")) {
			// goods_id 0 means nothing is pending; it is reset after each success, so a repeated
			// "true" credits nothing. Pay type 2 has no branch here and only triggers the save.
			if(goods_id!=0){
				//1.充值钞票
				if(PayManager.GetInstance().GetPayType(goods_id)==1){
					//钞票、总累计充值、今日累计充值
					Player.GetInstance().money += PayManager.GetInstance().GetNum(goods_id);
					// Example: goods_id 3 has type 1, num 20000 and price 200, so money grows by
					// 20000 and both recharge totals by 200.
					if(PayManager.GetInstance().GetPrice(goods_id)!=0){
						Player.GetInstance().total_rmb += PayManager.GetInstance().GetPrice(goods_id);
						Player.GetInstance().today_rmb += PayManager.GetInstance().GetPrice(goods_id);
					}

					//ui的改变
					GameObject.FindGameObjectWithTag("money").GetComponent<UILabel>().text = Player.GetInstance().money.ToString();
				}

				//2.特权礼包
				if(PayManager.GetInstance().GetPayType(goods_id)==3){
					//钞票、总累计充值、今日累计充值
					Player.GetInstance().money += PayManager.GetInstance().GetNum(goods_id);
					if(PayManager.GetInstance().GetPrice(goods_id)!=0){
						Player.GetInstance().total_rmb += PayManager.GetInstance().GetPrice(goods_id);
						Player.GetInstance().today_rmb += PayManager.GetInstance().GetPrice(goods_id);
					}
					// vip_level acts as two flags, 1 for this pack and 2 for the VIP card, with 3
					// meaning both: 0 becomes 1 and 2 becomes 3.
					if(Player.GetInstance().vip_level==0){
						Player.GetInstance().vip_level=1;
					}
					if(Player.GetInstance().vip_level==2){
						Player.GetInstance().vip_level=3;
					}
					//ui的改变
					GameObject.FindGameObjectWithTag("money").GetComponent<UILabel>().text = Player.GetInstance().money.ToString();

					//物品的改变
					go.SetActive(false);
				}

				//3.vip尊享
				if(PayManager.GetInstance().GetPayType(goods_id)==4){
					//钞票、总累计充值、今日累计充值,物品
					Player.GetInstance().money += 20000;
					((PlayerToolModel)Player.GetInstance().toolTable[13]).AddNum(1);
					((PlayerToolModel)Player.GetInstance().toolTable[14]).AddNum(3);
					if(PayManager.GetInstance().GetPrice(goods_id)!=0){
						Player.GetInstance().total_rmb += PayManager.GetInstance().GetPrice(goods_id);
						Player.GetInstance().today_rmb += PayManager.GetInstance().GetPrice(goods_id);
					}
					if(Player.GetInstance().vip_level==0){
						Player.GetInstance().vip_level=2;
					}
					if(Player.GetInstance().vip_level==1){
						Player.GetInstance().vip_level=3;
					}
					//ui的改变
					GameObject.FindGameObjectWithTag("money").GetComponent<UILabel>().text = Player.GetInstance().money.ToString();
					
					//物品的改变
					go.SetActive(false);
				}

				//存储玩家信息
				PlayerLoadManager.SavePlayer();
			}
			goods_id =0;
		}
	}
	
}
