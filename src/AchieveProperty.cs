/*
 * Drives one row of a list of goals: it caches the row's child widgets, fills them from an
 * AchievementModel and the Player singleton's counters, and pays out the reward when the row is
 * claimed. The stored type chooses the data. Type 1 reads lifetime totals and records claims in
 * achievementTable. Type 2 reads today_* counters and records claims in livenessTable.
 * SetAllProperties must run first because it stores the model and type. UpdateSomeProperties later
 * re-reads the counters into the same widgets, and GetAward checks the same counters before
 * paying.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Widgets are looked up lazily through InitPanel, so the row can be configured by a caller in the
/// same frame it is instantiated, before Unity has run Start.
/// </summary>
public class AchieveProperty : MonoBehaviour {
	/// <summary>
	/// 1 selects lifetime counters and achievementTable, 2 selects daily counters and
	/// livenessTable; any other value leaves progress at 0 and makes GetAward do nothing beyond
	/// logging.
	/// </summary>
	private int type;
	/// <summary>
	/// Set only by SetAllProperties; UpdateSomeProperties and GetAward dereference it, so calling
	/// them first throws a NullReferenceException.
	/// </summary>
	private AchievementModel achievementModel;

	// UI对象
	private Transform selfTran;
	/// <summary>
	/// The row's own root sprite, not a child; it is swapped to a finish sprite once the counter
	/// reaches the target.
	/// </summary>
	private UISprite achievement;
	/// <summary>
	/// Its width is set from 0 to 165 as the progress fraction; the full bar is 165 units wide.
	/// </summary>
	private UISprite bar;
	private UILabel nameLabel;
	private UILabel money;
	private UILabel intro;
	private UILabel progress;
	/// <summary>
	/// Switched to the claimed sprite when the stored claim value is 1 or right after a successful
	/// claim; nothing here switches it back.
	/// </summary>
	private UISprite get_award;
	
	// Use this for initialization
	void Start () {
		// selfTran doubles as the "already initialised" flag, so a SetAllProperties call made
		// before Start is not repeated here.
		if (selfTran == null) {
			InitPanel ();
			return;
		}
	}

	/// <summary>
	/// 初始化面板
	/// </summary>
	void InitPanel () {
		// Assigned before the lookups so that later null checks on selfTran treat the panel as
		// initialised.
		selfTran = this.transform;
		achievement = selfTran.GetComponent<UISprite>();
		// Transform.FindChild returns null when no direct child has that name, so a renamed or
		// missing child makes the chained GetComponent call throw here.
		nameLabel = selfTran.FindChild ("name").GetComponent<UILabel> ();
		// The money label sits one level deeper, under the money_logo child, so the lookup is
		// chained through that object.
		money = selfTran.FindChild ("money_logo").FindChild ("money").GetComponent<UILabel> ();
		intro = selfTran.FindChild ("intro").GetComponent<UILabel> ();
		progress = selfTran.FindChild ("progress").GetComponent<UILabel> ();
		bar = selfTran.FindChild ("bar").GetComponent<UISprite> ();
		get_award = selfTran.FindChild ("get_award").GetComponent<UISprite> ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// 初始化成就的所有属性
	/// </summary>
	public void SetAllProperties (AchievementModel am, int _type) {
		// Lazy initialisation lets this run even when the row is configured before its own Start
		// has executed.
		if (selfTran == null) {
			InitPanel ();
		}
		// Both values are kept so UpdateSomeProperties and GetAward can repeat the same counter
		// selection without new arguments.
		type = _type;
		achievementModel = am;
		nameLabel.text = am.GetName ();
		money.text = am.GetAward ().ToString ();
		intro.text = am.GetIntro ();
		// Stays 0 when no branch below matches, which gives "0/target" text and an empty bar.
		float cur_progress = 0;
		if (type == 1) {
			// Only type 1 rows set an icon, and they do it on every call; for example, a GetType1
			// of 3 selects the sprite "achievement_icon_3".
			selfTran.FindChild ("icon").GetComponent<UISprite> ().spriteName = "achievement_icon_" + achievementModel.GetType1 ();
			// GetType1 picks which Player counter measures progress; the checks are independent
			// ifs, and at most one can match a given value.
			if (achievementModel.GetType1 () == 1) {
				cur_progress = Player.GetInstance ().total_pay;
			}
			if (achievementModel.GetType1 () == 2) {
				cur_progress = Player.GetInstance ().total_kill_num;
			}
			if (achievementModel.GetType1 () == 3) {
				cur_progress = Player.GetInstance ().total_headshot_num;
			}
			if (achievementModel.GetType1 () == 4) {
				// Only tool ids 11 to 14 are read, each from the toolTable entry with the same key
				// cast to PlayerToolModel; any other tool id leaves progress at 0.
				if (achievementModel.GetTool_id () == 11) {
					cur_progress = ((PlayerToolModel)Player.GetInstance().toolTable [11]).GetTotal_use_num();
				}
				if (achievementModel.GetTool_id () == 12) {
					cur_progress = ((PlayerToolModel)Player.GetInstance().toolTable [12]).GetTotal_use_num();
				}
				if (achievementModel.GetTool_id () == 13) {
					cur_progress = ((PlayerToolModel)Player.GetInstance().toolTable [13]).GetTotal_use_num();
				}
				if (achievementModel.GetTool_id () == 14) {
					cur_progress = ((PlayerToolModel)Player.GetInstance().toolTable [14]).GetTotal_use_num();
				}
			}
			// There is no branch for a GetType1 of 5 in lifetime mode, so such a row shows 0
			// progress here.
			if (achievementModel.GetType1 () == 6) {
				cur_progress = Player.GetInstance().total_hostage_num;
			}
			if (achievementModel.GetType1 () == 7) {
				// The counter is divided by 100 before display and comparison, so the target is
				// expressed in units a hundred times larger than the stored counter.
				cur_progress = Player.GetInstance().total_rmb / 100;
			}
			// The stored claim value for this id selects the claimed sprite; GetAward writes 1
			// here on a successful claim.
			if ((int)Player.GetInstance().achievementTable[achievementModel.GetId()] == 1) {
				get_award.spriteName = "hyd_get_award_1";
			}
		}
		// Daily mode mirrors the lifetime branch but reads the today_* counters and the daily
		// per-tool use counts.
		if (type == 2) {
			if (achievementModel.GetType1 () == 1) {
				cur_progress = Player.GetInstance().today_pay;
			}
			if (achievementModel.GetType1 () == 2) {
				cur_progress = Player.GetInstance().today_kill_num;
			}
			if (achievementModel.GetType1 () == 3) {
				cur_progress = Player.GetInstance().today_headshot_num;
			}
			if (achievementModel.GetType1 () == 4) {
				if (achievementModel.GetTool_id () == 11) {
					cur_progress = ((PlayerToolModel)Player.GetInstance().toolTable [11]).GetToday_use_num();
				}
				if (achievementModel.GetTool_id () == 12) {
					cur_progress = ((PlayerToolModel)Player.GetInstance().toolTable [12]).GetToday_use_num();
				}
				if (achievementModel.GetTool_id () == 13) {
					cur_progress = ((PlayerToolModel)Player.GetInstance().toolTable [13]).GetToday_use_num();
				}
				if (achievementModel.GetTool_id () == 14) {
					cur_progress = ((PlayerToolModel)Player.GetInstance().toolTable [14]).GetToday_use_num();
				}
			}
			// A GetType1 of 5 has a counter only in daily mode.
			if (achievementModel.GetType1 () == 5) {
				cur_progress = Player.GetInstance().today_success_num;
			}
			if (achievementModel.GetType1 () == 6) {
				cur_progress = Player.GetInstance().today_hostage_num;
			}
			if (achievementModel.GetType1 () == 7) {
				cur_progress = Player.GetInstance().today_rmb / 100;
			}
			// Daily claims are tracked in livenessTable, keyed by the same model id.
			if ((int)Player.GetInstance().livenessTable[achievementModel.GetId()] == 1) {
				get_award.spriteName = "hyd_get_award_1";
			}
		}
		// The numerator is capped at the target, so 12 kills against a target of 10 shows "10/10"
		// rather than "12/10".
		progress.text = Mathf.Min (cur_progress, achievementModel.GetTarget ()) + "/" + am.GetTarget ();
		// The fraction is clamped to 1 before scaling; for example, 7 of 10 gives 0.7, 165 × 0.7 =
		// 115.5, and the cast truncates that to 115.
		bar.width = (int)(165 * ( (cur_progress / achievementModel.GetTarget () > 1 ? 1 : cur_progress / achievementModel.GetTarget ()) ));
		// Reaching the target swaps the root sprite to the lifetime finish sprite; a row below
		// target keeps whatever sprite it already had.
		if (cur_progress >= am.GetTarget () && type == 1) {
			achievement.spriteName = "achievement_finish";
		}
		// Daily rows use their own finish sprite.
		if (cur_progress >= am.GetTarget () && type == 2) {
			achievement.spriteName = "hyd_finish";
		}
	}


	/// <summary>
	/// 设置成就的一部分属性
	/// </summary>
	public void UpdateSomeProperties () {
		// Called to refresh an existing row; unlike SetAllProperties it leaves the name, award,
		// intro and icon untouched.
		if (selfTran == null) {
			InitPanel ();
		}
		// The counter selection below repeats SetAllProperties exactly, so any change to one must
		// be made to both to keep the shown progress consistent.
		float cur_progress = 0;
		if (type == 1) {
			if (achievementModel.GetType1 () == 1) {
				cur_progress = Player.GetInstance().total_pay;
			}
			if (achievementModel.GetType1 () == 2) {
				cur_progress = Player.GetInstance().total_kill_num;
			}
			if (achievementModel.GetType1 () == 3) {
				cur_progress = Player.GetInstance().total_headshot_num;
			}
			if (achievementModel.GetType1 () == 4) {
				if (achievementModel.GetTool_id () == 11) {
					cur_progress = ((PlayerToolModel)Player.GetInstance().toolTable [11]).GetTotal_use_num();
				}
				if (achievementModel.GetTool_id () == 12) {
					cur_progress = ((PlayerToolModel)Player.GetInstance().toolTable [12]).GetTotal_use_num();
				}
				if (achievementModel.GetTool_id () == 13) {
					cur_progress = ((PlayerToolModel)Player.GetInstance().toolTable [13]).GetTotal_use_num();
				}
				if (achievementModel.GetTool_id () == 14) {
					cur_progress = ((PlayerToolModel)Player.GetInstance().toolTable [14]).GetTotal_use_num();
				}
			}
			if (achievementModel.GetType1 () == 6) {
				cur_progress = Player.GetInstance().total_hostage_num;
			}
			if (achievementModel.GetType1 () == 7) {
				cur_progress = Player.GetInstance().total_rmb / 100;
			}
			// The claimed sprite is applied here too, so a claim made elsewhere shows up on the
			// next refresh.
			if ((int)Player.GetInstance().achievementTable[achievementModel.GetId()] == 1) {
				get_award.spriteName = "hyd_get_award_1";
			}
		}
		if (type == 2) {
			if (achievementModel.GetType1 () == 1) {
				cur_progress = Player.GetInstance().today_pay;
			}
			if (achievementModel.GetType1 () == 2) {
				cur_progress = Player.GetInstance().today_kill_num;
			}
			if (achievementModel.GetType1 () == 3) {
				cur_progress = Player.GetInstance().today_headshot_num;
			}
			if (achievementModel.GetType1 () == 4) {
				if (achievementModel.GetTool_id () == 11) {
					cur_progress = ((PlayerToolModel)Player.GetInstance().toolTable [11]).GetToday_use_num();
				}
				if (achievementModel.GetTool_id () == 12) {
					cur_progress = ((PlayerToolModel)Player.GetInstance().toolTable [12]).GetToday_use_num();
				}
				if (achievementModel.GetTool_id () == 13) {
					cur_progress = ((PlayerToolModel)Player.GetInstance().toolTable [13]).GetToday_use_num();
				}
				if (achievementModel.GetTool_id () == 14) {
					cur_progress = ((PlayerToolModel)Player.GetInstance().toolTable [14]).GetToday_use_num();
				}
			}
			if (achievementModel.GetType1 () == 5) {
				cur_progress = Player.GetInstance().today_success_num;
			}
			if (achievementModel.GetType1 () == 6) {
				cur_progress = Player.GetInstance().today_hostage_num;
			}
			if (achievementModel.GetType1 () == 7) {
				cur_progress = Player.GetInstance().today_rmb / 100;
			}
			if ((int)Player.GetInstance().livenessTable[achievementModel.GetId()] == 1) {
				get_award.spriteName = "hyd_get_award_1";
			}
		}
		// The progress text, bar and finish sprites use the same caps and thresholds as in
		// SetAllProperties.
		progress.text = Mathf.Min (cur_progress, achievementModel.GetTarget ()) + "/" + achievementModel.GetTarget ();
		bar.width = (int)(165 * ( (cur_progress / achievementModel.GetTarget () > 1 ? 1 : cur_progress / achievementModel.GetTarget ()) ));
		if (cur_progress >= achievementModel.GetTarget () && type == 1) {
			achievement.spriteName = "achievement_finish";
		}
		if (cur_progress >= achievementModel.GetTarget () && type == 2) {
			achievement.spriteName = "hyd_finish";
		}
	}


	/// <summary>
	/// 返回成就项的achievementModel
	/// </summary>
	public AchievementModel getAchievementModel () {
		// Lets callers identify which model a row shows, for example to find the row for a given
		// id.
		return achievementModel;
	}



	/// <summary>
	/// 领取成就的奖励
	/// </summary>
	public void GetAward () {
		Debug.Log ("get_award");
		// Each branch first requires the counter to reach the target, then the claim check, then
		// the payout; the checks run in that order so an unfinished row never reports "already
		// claimed".
		if (type == 1) {
			// The reached test uses >= against GetTarget, matching the finish sprite rule in the
			// display methods.
			if (achievementModel.GetType1 () == 1 && Player.GetInstance().total_pay >= achievementModel.GetTarget ()) {
				// Any nonzero stored value counts as claimed here, while the display methods
				// switch the sprite only for exactly 1.
				if ((int)Player.GetInstance().achievementTable[achievementModel.GetId()] != 0) {
					GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "任务奖励已领取!", 1);
					return;
				}
				// The id is removed before the add because the standard Hashtable and Dictionary
				// Add methods reject an existing key; together the two calls overwrite the value
				// with 1.
				Player.GetInstance().achievementTable.Remove (achievementModel.GetId ());
				Player.GetInstance().achievementTable.Add (achievementModel.GetId (), 1);
				// The money is credited before SavePlayer runs, so the saved state includes both
				// the claim flag and the new balance.
				Player.GetInstance().money += achievementModel.GetAward ();

				// 保存玩家信息
				PlayerLoadManager.SavePlayer ();

				// The money animation is found by tag on each claim, so an object tagged "money"
				// that carries AddMoneyAnim must exist in the scene.
				GameObject.FindGameObjectWithTag ("money").GetComponent<AddMoneyAnim> ().AddMoney ();

				// The button sprite changes immediately, without waiting for the next
				// UpdateSomeProperties call.
				get_award.spriteName = "hyd_get_award_1";

				// The message shows the amount just credited, read again from the model.
				GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "恭喜获得 " + achievementModel.GetAward () + " 金钱!", 1);

				return;
			}
			if (achievementModel.GetType1 () == 2 && Player.GetInstance().total_kill_num >= achievementModel.GetTarget ()) {
				if ((int)Player.GetInstance().achievementTable[achievementModel.GetId()] != 0) {
					GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "任务奖励已领取!", 1);
					return;
				}
				Player.GetInstance().achievementTable.Remove (achievementModel.GetId ());
				Player.GetInstance().achievementTable.Add (achievementModel.GetId (), 1);
				Player.GetInstance().money += achievementModel.GetAward ();

				// 保存玩家信息
				PlayerLoadManager.SavePlayer ();

				GameObject.FindGameObjectWithTag ("money").GetComponent<AddMoneyAnim> ().AddMoney ();

				get_award.spriteName = "hyd_get_award_1";

				GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "恭喜获得 " + achievementModel.GetAward () + " 金钱!", 1);

				return;
			}
			if (achievementModel.GetType1 () == 3 && Player.GetInstance().total_headshot_num >= achievementModel.GetTarget ()) {
				if ((int)Player.GetInstance().achievementTable[achievementModel.GetId()] != 0) {
					GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "任务奖励已领取!", 1);
					return;
				}
				Player.GetInstance().achievementTable.Remove (achievementModel.GetId ());
				Player.GetInstance().achievementTable.Add (achievementModel.GetId (), 1);
				Player.GetInstance().money += achievementModel.GetAward ();

				// 保存玩家信息
				PlayerLoadManager.SavePlayer ();

				GameObject.FindGameObjectWithTag ("money").GetComponent<AddMoneyAnim> ().AddMoney ();

				get_award.spriteName = "hyd_get_award_1";

				GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "恭喜获得 " + achievementModel.GetAward () + " 金钱!", 1);

				return;
			}
			if (achievementModel.GetType1 () == 6 && Player.GetInstance().total_hostage_num >= achievementModel.GetTarget ()) {
				if ((int)Player.GetInstance().achievementTable[achievementModel.GetId()] != 0) {
					GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "任务奖励已领取!", 1);
					return;
				}
				Player.GetInstance().achievementTable.Remove (achievementModel.GetId ());
				Player.GetInstance().achievementTable.Add (achievementModel.GetId (), 1);
				Player.GetInstance().money += achievementModel.GetAward ();

				// 保存玩家信息
				PlayerLoadManager.SavePlayer ();

				GameObject.FindGameObjectWithTag ("money").GetComponent<AddMoneyAnim> ().AddMoney ();

				get_award.spriteName = "hyd_get_award_1";

				GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "恭喜获得 " + achievementModel.GetAward () + " 金钱!", 1);

				return;
			}
			// The same division by 100 as in the display methods decides whether the target is
			// reached.
			if (achievementModel.GetType1 () == 7 && Player.GetInstance().total_rmb / 100 >= achievementModel.GetTarget ()) {
				if ((int)Player.GetInstance().achievementTable[achievementModel.GetId()] != 0) {
					GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "任务奖励已领取!", 1);
					return;
				}
				Player.GetInstance().achievementTable.Remove (achievementModel.GetId ());
				Player.GetInstance().achievementTable.Add (achievementModel.GetId (), 1);
				Player.GetInstance().money += achievementModel.GetAward ();

				// 保存玩家信息
				PlayerLoadManager.SavePlayer ();

				GameObject.FindGameObjectWithTag ("money").GetComponent<AddMoneyAnim> ().AddMoney ();

				get_award.spriteName = "hyd_get_award_1";

				GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "恭喜获得 " + achievementModel.GetAward () + " 金钱!", 1);

				return;
			}
			// Tool goals use an else-if chain over ids 11 to 14; an id outside that range falls
			// through to the "not finished" message.
			if (achievementModel.GetType1 () == 4) {
				if (achievementModel.GetTool_id () == 11 && ((PlayerToolModel)Player.GetInstance().toolTable [11]).GetTotal_use_num () >= achievementModel.GetTarget ()) {
					if ((int)Player.GetInstance().achievementTable[achievementModel.GetId()] != 0) {
						GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "任务奖励已领取!", 1);
						return;
					}
					Player.GetInstance().achievementTable.Remove (achievementModel.GetId ());
					Player.GetInstance().achievementTable.Add (achievementModel.GetId (), 1);
					Player.GetInstance().money += achievementModel.GetAward ();

					// 保存玩家信息
					PlayerLoadManager.SavePlayer ();

					GameObject.FindGameObjectWithTag ("money").GetComponent<AddMoneyAnim> ().AddMoney ();

					get_award.spriteName = "hyd_get_award_1";

					GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "恭喜获得 " + achievementModel.GetAward () + " 金钱!", 1);

					return;
				} else if (achievementModel.GetTool_id () == 12 && ((PlayerToolModel)Player.GetInstance().toolTable [12]).GetTotal_use_num () >= achievementModel.GetTarget ()) {
					if ((int)Player.GetInstance().achievementTable[achievementModel.GetId()] != 0) {
						GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "任务奖励已领取!", 1);
						return;
					}
					Player.GetInstance().achievementTable.Remove (achievementModel.GetId ());
					Player.GetInstance().achievementTable.Add (achievementModel.GetId (), 1);
					Player.GetInstance().money += achievementModel.GetAward ();

					// 保存玩家信息
					PlayerLoadManager.SavePlayer ();

					GameObject.FindGameObjectWithTag ("money").GetComponent<AddMoneyAnim> ().AddMoney ();

					get_award.spriteName = "hyd_get_award_1";

					GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "恭喜获得 " + achievementModel.GetAward () + " 金钱!", 1);

					return;
				} else if (achievementModel.GetTool_id () == 13 && ((PlayerToolModel)Player.GetInstance().toolTable [13]).GetTotal_use_num () >= achievementModel.GetTarget ()) {
					if ((int)Player.GetInstance().achievementTable[achievementModel.GetId()] != 0) {
						GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "任务奖励已领取!", 1);
						return;
					}
					Player.GetInstance().achievementTable.Remove (achievementModel.GetId ());
					Player.GetInstance().achievementTable.Add (achievementModel.GetId (), 1);
					Player.GetInstance().money += achievementModel.GetAward ();

					// 保存玩家信息
					PlayerLoadManager.SavePlayer ();

					GameObject.FindGameObjectWithTag ("money").GetComponent<AddMoneyAnim> ().AddMoney ();

					get_award.spriteName = "hyd_get_award_1";

					GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "恭喜获得 " + achievementModel.GetAward () + " 金钱!", 1);

					return;
				} else if (achievementModel.GetTool_id () == 14 && ((PlayerToolModel)Player.GetInstance().toolTable [14]).GetTotal_use_num () >= achievementModel.GetTarget ()) {
					if ((int)Player.GetInstance().achievementTable[achievementModel.GetId()] != 0) {
						GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "任务奖励已领取!", 1);
						return;
					}
					Player.GetInstance().achievementTable.Remove (achievementModel.GetId ());
					Player.GetInstance().achievementTable.Add (achievementModel.GetId (), 1);
					Player.GetInstance().money += achievementModel.GetAward ();

					// 保存玩家信息
					PlayerLoadManager.SavePlayer ();

					GameObject.FindGameObjectWithTag ("money").GetComponent<AddMoneyAnim> ().AddMoney ();

					get_award.spriteName = "hyd_get_award_1";

					GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "恭喜获得 " + achievementModel.GetAward () + " 金钱!", 1);

					return;
				}
			}
			// Reached whenever no branch matched: the counter is below target, GetType1 is 5 in
			// lifetime mode, or the tool id is unknown. A row that was already claimed but whose
			// counter has since fallen below target also lands here.
			GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "任务没有完成!", 1);
			return;
		}
		// Daily claims mirror the lifetime flow but read today_* counters and write to
		// livenessTable.
		if (type == 2) {
			if (achievementModel.GetType1 () == 1 && Player.GetInstance().today_pay >= achievementModel.GetTarget ()) {
				if ((int)Player.GetInstance().livenessTable[achievementModel.GetId()] != 0) {
					GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "任务奖励已领取!", 1);
					return;
				}
				Player.GetInstance().livenessTable.Remove (achievementModel.GetId ());
				Player.GetInstance().livenessTable.Add (achievementModel.GetId (), 1);
				Player.GetInstance().money += achievementModel.GetAward ();

				// 保存玩家信息
				PlayerLoadManager.SavePlayer ();

				GameObject.FindGameObjectWithTag ("money").GetComponent<AddMoneyAnim> ().AddMoney ();

				get_award.spriteName = "hyd_get_award_1";

				GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "恭喜获得 " + achievementModel.GetAward () + " 金钱!", 1);

				return;
			}
			if (achievementModel.GetType1 () == 2 && Player.GetInstance().today_kill_num >= achievementModel.GetTarget ()) {
				if ((int)Player.GetInstance().livenessTable[achievementModel.GetId()] != 0) {
					GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "任务奖励已领取!", 1);
					return;
				}
				Player.GetInstance().livenessTable.Remove (achievementModel.GetId ());
				Player.GetInstance().livenessTable.Add (achievementModel.GetId (), 1);
				Player.GetInstance().money += achievementModel.GetAward ();

				// 保存玩家信息
				PlayerLoadManager.SavePlayer ();

				GameObject.FindGameObjectWithTag ("money").GetComponent<AddMoneyAnim> ().AddMoney ();

				get_award.spriteName = "hyd_get_award_1";

				GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "恭喜获得 " + achievementModel.GetAward () + " 金钱!", 1);

				return;
			}
			if (achievementModel.GetType1 () == 3 && Player.GetInstance().today_headshot_num >= achievementModel.GetTarget ()) {
				if ((int)Player.GetInstance().livenessTable[achievementModel.GetId()] != 0) {
					GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "任务奖励已领取!", 1);
					return;
				}
				Player.GetInstance().livenessTable.Remove (achievementModel.GetId ());
				Player.GetInstance().livenessTable.Add (achievementModel.GetId (), 1);
				Player.GetInstance().money += achievementModel.GetAward ();

				// 保存玩家信息
				PlayerLoadManager.SavePlayer ();

				GameObject.FindGameObjectWithTag ("money").GetComponent<AddMoneyAnim> ().AddMoney ();

				get_award.spriteName = "hyd_get_award_1";

				GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "恭喜获得 " + achievementModel.GetAward () + " 金钱!", 1);

				return;
			}
			// Only daily rows can claim a GetType1 of 5.
			if (achievementModel.GetType1 () == 5 && Player.GetInstance().today_success_num >= achievementModel.GetTarget ()) {
				if ((int)Player.GetInstance().livenessTable[achievementModel.GetId()] != 0) {
					GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "任务奖励已领取!", 1);
					return;
				}
				Player.GetInstance().livenessTable.Remove (achievementModel.GetId ());
				Player.GetInstance().livenessTable.Add (achievementModel.GetId (), 1);
				Player.GetInstance().money += achievementModel.GetAward ();

				// 保存玩家信息
				PlayerLoadManager.SavePlayer ();

				GameObject.FindGameObjectWithTag ("money").GetComponent<AddMoneyAnim> ().AddMoney ();

				get_award.spriteName = "hyd_get_award_1";

				GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "恭喜获得 " + achievementModel.GetAward () + " 金钱!", 1);

				return;
			}
			if (achievementModel.GetType1 () == 6 && Player.GetInstance().today_hostage_num >= achievementModel.GetTarget ()) {
				if ((int)Player.GetInstance().livenessTable[achievementModel.GetId()] != 0) {
					GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "任务奖励已领取!", 1);
					return;
				}
				Player.GetInstance().livenessTable.Remove (achievementModel.GetId ());
				Player.GetInstance().livenessTable.Add (achievementModel.GetId (), 1);
				Player.GetInstance().money += achievementModel.GetAward ();

				// 保存玩家信息
				PlayerLoadManager.SavePlayer ();

				GameObject.FindGameObjectWithTag ("money").GetComponent<AddMoneyAnim> ().AddMoney ();

				get_award.spriteName = "hyd_get_award_1";

				GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "恭喜获得 " + achievementModel.GetAward () + " 金钱!", 1);

				return;
			}
			// Daily spending uses the same division by 100 as the display.
			if (achievementModel.GetType1 () == 7 && Player.GetInstance().today_rmb / 100 >= achievementModel.GetTarget ()) {
				if ((int)Player.GetInstance().livenessTable[achievementModel.GetId()] != 0) {
					GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "任务奖励已领取!", 1);
					return;
				}
				Player.GetInstance().livenessTable.Remove (achievementModel.GetId ());
				Player.GetInstance().livenessTable.Add (achievementModel.GetId (), 1);
				Player.GetInstance().money += achievementModel.GetAward ();

				// 保存玩家信息
				PlayerLoadManager.SavePlayer ();

				GameObject.FindGameObjectWithTag ("money").GetComponent<AddMoneyAnim> ().AddMoney ();

				get_award.spriteName = "hyd_get_award_1";

				GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "恭喜获得 " + achievementModel.GetAward () + " 金钱!", 1);

				return;
			}
			// The daily tool branches compare GetToday_use_num, the same count the daily progress
			// bar shows.
			if (achievementModel.GetType1 () == 4) {
				if (achievementModel.GetTool_id () == 11 && ((PlayerToolModel)Player.GetInstance().toolTable [11]).GetToday_use_num () >= achievementModel.GetTarget ()) {
					if ((int)Player.GetInstance().livenessTable[achievementModel.GetId()] != 0) {
						GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "任务奖励已领取!", 1);
						return;
					}
					Player.GetInstance().livenessTable.Remove (achievementModel.GetId ());
					Player.GetInstance().livenessTable.Add (achievementModel.GetId (), 1);
					Player.GetInstance().money += achievementModel.GetAward ();

					// 保存玩家信息
					PlayerLoadManager.SavePlayer ();

					GameObject.FindGameObjectWithTag ("money").GetComponent<AddMoneyAnim> ().AddMoney ();

					get_award.spriteName = "hyd_get_award_1";

					GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "恭喜获得 " + achievementModel.GetAward () + " 金钱!", 1);

					return;
				} else if (achievementModel.GetTool_id () == 12 && ((PlayerToolModel)Player.GetInstance().toolTable [12]).GetToday_use_num () >= achievementModel.GetTarget ()) {
					if ((int)Player.GetInstance().livenessTable[achievementModel.GetId()] != 0) {
						GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "任务奖励已领取!", 1);
						return;
					}
					Player.GetInstance().livenessTable.Remove (achievementModel.GetId ());
					Player.GetInstance().livenessTable.Add (achievementModel.GetId (), 1);
					Player.GetInstance().money += achievementModel.GetAward ();

					// 保存玩家信息
					PlayerLoadManager.SavePlayer ();

					GameObject.FindGameObjectWithTag ("money").GetComponent<AddMoneyAnim> ().AddMoney ();

					get_award.spriteName = "hyd_get_award_1";

					GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "恭喜获得 " + achievementModel.GetAward () + " 金钱!", 1);

					return;
				} else if (achievementModel.GetTool_id () == 13 && ((PlayerToolModel)Player.GetInstance().toolTable [13]).GetToday_use_num () >= achievementModel.GetTarget ()) {
					if ((int)Player.GetInstance().livenessTable[achievementModel.GetId()] != 0) {
						GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "任务奖励已领取!", 1);
						return;
					}
					Player.GetInstance().livenessTable.Remove (achievementModel.GetId ());
					Player.GetInstance().livenessTable.Add (achievementModel.GetId (), 1);
					Player.GetInstance().money += achievementModel.GetAward ();

					// 保存玩家信息
					PlayerLoadManager.SavePlayer ();

					GameObject.FindGameObjectWithTag ("money").GetComponent<AddMoneyAnim> ().AddMoney ();

					get_award.spriteName = "hyd_get_award_1";

					GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "恭喜获得 " + achievementModel.GetAward () + " 金钱!", 1);

					return;
				} else if (achievementModel.GetTool_id () == 14 && ((PlayerToolModel)Player.GetInstance().toolTable [14]).GetToday_use_num () >= achievementModel.GetTarget ()) {
					if ((int)Player.GetInstance().livenessTable[achievementModel.GetId()] != 0) {
						GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "任务奖励已领取!", 1);
						return;
					}
					Player.GetInstance().livenessTable.Remove (achievementModel.GetId ());
					Player.GetInstance().livenessTable.Add (achievementModel.GetId (), 1);
					Player.GetInstance().money += achievementModel.GetAward ();

					// 保存玩家信息
					PlayerLoadManager.SavePlayer ();

					GameObject.FindGameObjectWithTag ("money").GetComponent<AddMoneyAnim> ().AddMoney ();

					get_award.spriteName = "hyd_get_award_1";

					GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "恭喜获得 " + achievementModel.GetAward () + " 金钱!", 1);

					return;
				}
			}
			// Any daily row whose counter has not reached its target ends here without changing
			// any table or the balance.
			GameObject.FindGameObjectWithTag ("ButtonManager").GetComponent<ButtonManager> ().ShowWarningPanel (3, "任务没有完成!", 1);
			return;
		}
	}
}
