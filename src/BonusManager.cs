using UnityEngine;
using System.Collections;

/// <summary>
/// Prize wheel: picks a weighted prize up front, then spins the pan so it slows to that prize's
/// angle.
/// </summary>
public class BonusManager : MonoBehaviour {
	
	private Transform selfTran;
	//转盘
	private Transform panTran;
	//添加奖品 控制
	private AwardManager awardManager;
	
	//摇奖转盘旋转速度 & 匀速转动时间
	private float speed = 0f;
	private float keepSpeedTime = 0f;
	
	//抽奖列表
	private ArrayList bonusModels;

	//启动标志
	private bool canPlay = true;
	//停止标志
	private bool stop = true;
	
	// Use this for initialization
	void Start () {
		selfTran = this.transform;
		//转盘
		panTran = selfTran.FindChild ("pan");
		//添加奖品 控制
		awardManager = (selfTran.parent.FindChild ("left")).GetComponent<AwardManager> ();

		//奖品配置，第一转盘样式
		bonusModels = new ArrayList ();
		//bonus:1000 钞票,概率0.3,旋转到 252
		bonusModels.Add (new BonusModel (1, "1000 钞票", 1, 0, 1000, 30, 252));
        //bonus:2000 钞票,概率0.20,旋转到 36
		bonusModels.Add (new BonusModel (2, "2000 钞票", 1, 0, 2000, 20, 36));
        //bonus:5000 钞票,概率0.15,旋转到 180
		bonusModels.Add (new BonusModel (3, "5000 钞票", 1, 0, 5000, 15, 180));
        //bonus:8000 钞票,概率0.1,旋转到 144
		bonusModels.Add (new BonusModel (4, "8000 钞票", 1, 0, 8000, 10, 144));
        //bonus:10000 钞票,概率0.04,旋转到 324
		bonusModels.Add (new BonusModel (5, "10000 钞票", 1, 0, 10000, 4, 324));
        //bonus:50000 钞票,概率0.01,旋转到 72
		bonusModels.Add (new BonusModel (6, "50000 钞票", 1, 0, 50000, 1, 72));
        //bonus:闪光弹x3,概率0.10,旋转到 216
		bonusModels.Add (new BonusModel (7, "闪光弹x3", 2, 12, 3, 10, 216));
        //bonus:医疗包x3,概率0.06,旋转到 0
		bonusModels.Add (new BonusModel (8, "医疗包x3", 2, 14, 3, 6, 0));
        //bonus:时光之砂x3,概率0.06,旋转到 288
		bonusModels.Add (new BonusModel (9, "时光之砂x3", 2, 11, 3, 6, 288));
        //bonus:空中支援x3,概率0.06,旋转到 108
		bonusModels.Add (new BonusModel (10, "空中支援x3", 2, 13, 3, 6, 108));

	}
	
	// Update is called once per frame
	void Update () {
	}
	
	//摇奖
	public void StartTurn(){
		// canPlay blocks a second spin until the current one ends or Stop is called.
		if (canPlay) {
			//判断钱是否足够
			if (Player.GetInstance ().today_free_bonus >= 1 && Player.GetInstance ().money < 10000) {
                //钞票不足，弹出充值框
				GameObject go = GameObject.FindGameObjectWithTag("ButtonManager");
				go.GetComponent<ButtonManager> ().ShowWarningPanel (1, "金钱不足以抽奖,是否充值?", 0);
				return;
			}
			//消费或免费次数
			if (Player.GetInstance ().today_free_bonus == 0) {
				Player.GetInstance ().today_free_bonus = 1;
				awardManager.UpdateFreeNum();
			} else {
				Player.GetInstance ().money -= 10000;
				GameObject go = GameObject.FindGameObjectWithTag("money");
				go.GetComponent<UILabel> ().text = Player.GetInstance ().money.ToString();
			}
			// Saved before spinning, so the fee or the used free spin persists even if the spin is
			// interrupted.
			PlayerLoadManager.SavePlayer ();
			canPlay = false;stop=false;
			speed=3;
            //随机数控制摇奖结果
			// The roll covers the sum of the weights (108), so every prize can be drawn.
			int total = 0;
			foreach(BonusModel bonus in bonusModels){ total += bonus.rate; }
			int randNum = Random.Range (0, total);
			BonusModel bm = null;
			// Cumulative draw: e.g. roll 45 skips prize 1 (45-30=15), then 15<20 selects prize 2.
			foreach(BonusModel bonus in bonusModels){
				if(randNum < bonus.rate){
					//当前ABCD中奖了
					bm = bonus; break;
				}
				randNum -= bonus.rate;
			}
			Debug.Log(bm.intro);
			StartCoroutine(RunPan(bm));
		}
	}
	
	
	IEnumerator RunPan(BonusModel bm){
		//旋转最终角度,后面加随机数为停止圈的偏转范围(-n到n)
		float target = bm.rotate + Random.Range (-12, 13);
		//是否调整的标志
		bool adjust = false;
		while (!stop) {
			//快速转动阶段
			if (speed > 0.94f) {
				speed -= Time.deltaTime;
				panTran.RotateAround (panTran.position, new Vector3 (0, 0, 1), -speed * 200 * Time.deltaTime);
			}
			//调整速度
			if(speed <= 0.94f){
				//快速阶段结束，变匀速态
				panTran.RotateAround(panTran.position, new Vector3(0, 0, 1), -speed*200*Time.deltaTime);
				if(!adjust){
					//到达转动判断值
					if(Mathf.Abs(Mathf.DeltaAngle(panTran.eulerAngles.z, target))<5){
						adjust = true;
						speed = 0.853f;
					}
				}
				if(!adjust){
					//是否匀速时间到
					keepSpeedTime += Time.deltaTime;
					// If the target is not reached, every 2 seconds speed is nudged down a little;
					// this can also push it under 0.86.
					if(keepSpeedTime>=2.0f){
						keepSpeedTime = 0f;
						//减速起点时匀速结束，变减速态
						speed -= Time.deltaTime/10;			
					}
				}
				
				// Decel phase: loses 0.1 speed per second, roughly 8.5 seconds to stop from 0.853.
				if(speed < 0.86f){
					//减速态，速度逐帧减小
					speed -= Time.deltaTime/10;					
				}
			}
			// The prize is awarded only when the spin ends naturally; Stop sets stop and exits the
			// loop without awarding.
			if(speed <= 0){
				stop = true;
				canPlay = true;
				//出来结果，控制增加奖励
				awardManager.ShowAndAddAward(bm);
				break;
			}
			yield return new WaitForSeconds(Time.deltaTime);
		}
	}
	
	//强制停止
	public void Stop(){
		canPlay = true;
		stop = true;
	}
}

public class BonusModel {
	public int id;
	public string intro;
	public int award_type; //奖品类型,1金钱,2道具
	public int tool_id; //道具编号
	public int num; //奖品数量
	/// <summary>
	/// Weight; the chance is this weight over the sum of all the weights.
	/// </summary>
	public int rate; //概率0-100
	/// <summary>
	/// Angle in degrees the pan must reach for this prize to sit under the pointer.
	/// </summary>
	public int rotate; //中奖图片在滚盘上的角度

	public BonusModel(int _id, string _intro, int _award_type, int _tool_id, int _num, int _rate, int _rotate){
		this.id = _id;
		this.intro = _intro;
		this.award_type = _award_type;
		this.tool_id = _tool_id;
		this.num = _num;
		this.rate = _rate;
		this.rotate = _rotate;
	}
}
