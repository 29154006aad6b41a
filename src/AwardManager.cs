/*
 * Credits a drawn prize to the player and shows its text in up to four notice slots. Start must
 * run before the other methods: it looks up the slots and labels, hides every slot and fills the
 * free-draw label. ShowAndAddAward first credits and saves through AddAward, then writes the text
 * into the first hidden slot, in order 1 to 4.
 */
using UnityEngine;

public class AwardManager : MonoBehaviour {
	
	private Transform selfTran;
	private GameObject gxhd_1;
	private UILabel gxhd_1_label;
	private GameObject gxhd_2;
	private UILabel gxhd_2_label;
	private GameObject gxhd_3;
	private UILabel gxhd_3_label;
	private GameObject gxhd_4;
	private UILabel gxhd_4_label;

	//免费次数
	private UILabel free_num;
	// Use this for initialization
	void Start () {
		selfTran = this.transform;
		gxhd_1 = selfTran.FindChild ("gxhd_1").gameObject;
		gxhd_1_label = gxhd_1.transform.FindChild ("Label").GetComponent<UILabel>();
		gxhd_2 = selfTran.FindChild ("gxhd_2").gameObject;
		gxhd_2_label = gxhd_2.transform.FindChild ("Label").GetComponent<UILabel>();
		gxhd_3 = selfTran.FindChild ("gxhd_3").gameObject;
		gxhd_3_label = gxhd_3.transform.FindChild ("Label").GetComponent<UILabel>();
		gxhd_4 = selfTran.FindChild ("gxhd_4").gameObject;
		gxhd_4_label = gxhd_4.transform.FindChild ("Label").GetComponent<UILabel>();

		gxhd_1.SetActive (false);
		gxhd_2.SetActive (false);
		gxhd_3.SetActive (false);
		gxhd_4.SetActive (false);
		free_num = selfTran.FindChild ("free_num").GetComponent<UILabel>();
		//更新免费次数
		UpdateFreeNum ();
	}
	 
	// Update is called once per frame
	void Update () {
	}

	//显示并添加奖品
	public void ShowAndAddAward(BonusModel bm){
		AddAward (bm);
		if (!gxhd_1.activeSelf) {
			gxhd_1.SetActive(true);
			//文本显示
			gxhd_1_label.text = bm.intro;
			return;
		}
		if (!gxhd_2.activeSelf) {
			gxhd_2.SetActive(true);
			//文本显示
			gxhd_2_label.text = bm.intro;
			return;
		}		
		if (!gxhd_3.activeSelf) {
			gxhd_3.SetActive(true);
			//文本显示
			gxhd_3_label.text = bm.intro;
			return;
		}		
		if (!gxhd_4.activeSelf) {
			gxhd_4.SetActive(true);
			//文本显示
			gxhd_4_label.text = bm.intro;
			return;
		}	
		// Reached only with all four slots shown: slot 1 stays active and takes the new text while
		// 2 to 4 are hidden, so later calls refill 2, 3 and 4 in turn.
		if (gxhd_4.activeSelf) {
			//显示满则轮换
			gxhd_2.SetActive(false);
			gxhd_3.SetActive(false);
			gxhd_4.SetActive(false);
			//文本显示
			gxhd_1_label.text = bm.intro;
			return;
		}	
	}

	//添加奖品到角色上
	private void AddAward(BonusModel bm){
		// award_type 1 adds num to money and plays the money animation, and 2 adds num to the tool
		// keyed by tool_id; any other type credits nothing but still saves.
		if (bm.award_type == 1) {
			Player.GetInstance ().money += bm.num;
			GameObject.FindGameObjectWithTag("money").GetComponent<AddMoneyAnim>().AddMoney();
		}
		if (bm.award_type == 2) {
			PlayerToolModel ptm = (PlayerToolModel)Player.GetInstance().toolTable[bm.tool_id];
			ptm.AddNum(bm.num);
		}
		PlayerLoadManager.SavePlayer ();
	}

	//更新免费次数
	public void UpdateFreeNum(){
		// Example: today_free_bonus 0 shows 1/1, and 1 shows 0/1.
		free_num.text = (1-Player.GetInstance ().today_free_bonus) + "/" + 1;
	}
}
