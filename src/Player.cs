/*
 * Keeps the single player's progress, currency, counters and owned items, and tracks which weapon
 * and which defense item is equipped. PlayerLoadManager produces the instance on first access, and
 * it is saved right away. The item Hashtables are keyed by integer ids and walked as 1 to Count,
 * so their keys must run contiguously from 1. A gap makes the cast yield null, and the next call
 * on it throws.
 */
using UnityEngine;
using System.Collections;

public class Player {
	//玩家持有的钞票
	public long money;

	//玩家vip等级
	public int vip_level;

	public int series_login_day;

	//是否领取登陆奖励0:未领，1:已领
	public int get_login_award;

	public int hp_bag;

	//最高闯关进度,从1-4
	public int progress_chapter;

	//最高关卡进度,从1-4
	public int progress_level;

	//最后登陆时间，玩家上线时存储，如果玩家闯关成功（最高关卡不闯关）则存数值
	public long last_login_time;
	
	//总累计充值钞票
	public long total_pay;
	
	//总累计充值钞票(真钱)
	public int total_rmb;
	
	//总累计杀敌数
	public int total_kill_num;
	
	//总累计爆头数
	public int total_headshot_num;
	
	//总累计解救数
	public int total_hostage_num;
	
	//今日累计充值钞票
	public long today_pay;
	
	//今日累计充值钞票（真钱）
	public int today_rmb;
	
	//今日累计杀敌数
	public int today_kill_num;
	
	//今日累计爆头数
	public int today_headshot_num;
	
	//今日累计解救数
	public int today_hostage_num;
	
	//捣毁数量
	public int today_success_num;
	
	//当日免费奖券数量
	public int today_free_bonus;

	//武器列表
	public Hashtable armsTable;
	
	//道具列表
	public Hashtable toolTable;

	//防御道具列表
	public Hashtable defenseToolTable;

	//成就表
	public Hashtable achievementTable;

	//活跃度表
	public Hashtable livenessTable;

	//玩家游戏音乐设置
	public Hashtable playerOptions;

	//保存玩家选取的章节
	private int choose_chapter =1;

	//保存玩家选取的关卡
	private int choose_level = 1;

	public Player(){
		// Only playerOptions is created here; the other tables stay null until whoever builds the
		// player fills them.
		playerOptions = new Hashtable();
	}

	private static Player player=null;

	public static Player GetInstance(){
		if(player==null){
			player = PlayerLoadManager.InitPlayer();
			// Saved immediately after the first load or build.
			PlayerLoadManager.SavePlayer();
		}
		return player;
	}

	//修改武器状态
	public void UpdateArmsTable(int arms_id,int state){
		//玩家武器购买之后
		if(state==1){
			PlayerArmsModel playerArmsModel = (PlayerArmsModel)armsTable[arms_id];
			playerArmsModel.SetState(1);
		}
		//玩家武器装备之后
		if(state==2){
			// Equipping walks every id: the chosen one becomes 2 and any other at 2 drops back to
			// 1, so at most one weapon stays equipped. Example: with 2 equipped, equipping 4
			// leaves 4 at 2 and 2 at 1.
			for(int i=1;i<=armsTable.Count;i++){
				if(i==arms_id){
					PlayerArmsModel playerArmsModel =(PlayerArmsModel)armsTable[arms_id];
					playerArmsModel.SetState(2);
				}
				if(i!=arms_id){
					PlayerArmsModel playerArmsModel =(PlayerArmsModel)armsTable[i];
					if(playerArmsModel.GetState()==2){
						playerArmsModel.SetState(1);
					}
				}
			}
		}
		//玩家武器磨损之后
		if(state==3){
			PlayerArmsModel playerArmsModel =(PlayerArmsModel)armsTable[arms_id];
			// State 3 leaves the stored state as it is and only clears the wear counter.
			playerArmsModel.SetFray_num(0);
		}
	}

	public int GetUsingArmsId(){
		for(int i=1;i<=armsTable.Count;i++){
			PlayerArmsModel playerArmsModel = (PlayerArmsModel)armsTable[i];
			if(playerArmsModel.GetState()==2){
				return playerArmsModel.GetArms_id();
			}
		}
		// Returns the first equipped id in key order, or 0 when none is equipped.
		return 0;
	}

	public void UpdateDefenseToolTable(int tool_id,int state){
		//玩家防御物品购买之后
		if(state==1){
			PlayerDefenseToolModel playerDefenseToolModel = (PlayerDefenseToolModel)defenseToolTable[tool_id];
			playerDefenseToolModel.SetState(1);
		}
		//玩家防御物品装备之后
		if(state==2){
			// Same single-equip rule as the weapon table.
			for(int i=1;i<=defenseToolTable.Count;i++){
				if(i==tool_id){
					PlayerDefenseToolModel playerDefenseToolModel =(PlayerDefenseToolModel)defenseToolTable[tool_id];
					playerDefenseToolModel.SetState(2);
				}
				if(i!=tool_id){
					PlayerDefenseToolModel playerDefenseToolModel =(PlayerDefenseToolModel)defenseToolTable[i];
					if(playerDefenseToolModel.GetState()==2){
						playerDefenseToolModel.SetState(1);
					}
				}
			}
		}
		//玩家防御物品磨损之后
		if(state==3){
			PlayerDefenseToolModel playerDefenseToolModel =(PlayerDefenseToolModel)defenseToolTable[tool_id];
			playerDefenseToolModel.SetSunHao_num(0);
		}
	}

	public int GetUsingDefenseToolId(){
		for(int i=1;i<=defenseToolTable.Count;i++){
			PlayerDefenseToolModel playerDefenseToolModel = (PlayerDefenseToolModel)defenseToolTable[i];
			if(playerDefenseToolModel.GetState()==2){
				return playerDefenseToolModel.GetId();
			}
		}
		return 0;
	}

	public void SetChoose_chapter(int _choose_chapter){
		this.choose_chapter = _choose_chapter;
	}
	
	public int GetChoose_chapter(){
		return choose_chapter;
	}

	public void SetChoose_level(int _choose_level){
		this.choose_level = _choose_level;
	}
	
	public int GetChoose_level(){
		return choose_level;
	}
}
