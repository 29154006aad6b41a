/*
 * Stores one owned weapon's id, equip state and accumulated wear.
 */
using UnityEngine;

public class PlayerArmsModel
{
	//主键，武器id
	private int arms_id;
	
	//武器状态 1:未装备，2:已装备
	private int state;
	
	//武器磨损后的累积数
	private int fray_num;
	
	public PlayerArmsModel(){
	
	}

	public void SetArms_id(int _arms_id){
		this.arms_id = _arms_id;
	}
	
	public int GetArms_id(){
		return arms_id;
	}
	
	public void SetState(int _state){
		this.state = _state;
	}
	
	public int GetState(){
		return state;
	}

	public void SetFray_num(int _fray_num){
		this.fray_num = _fray_num;
	}

	public void AddFray_num(int _fray_num){
		this.fray_num += _fray_num;
		// Wear is capped at the weapon's maximum from ArmsLoadManager, looked up on every call:
		// with a maximum of 100, 95 plus 10 stores 100.
		int total_arms_num = ArmsLoadManager.GetInstance().GetArmsModelById(this.arms_id).GetMax_fray_num();
		if(this.fray_num>total_arms_num){
			this.fray_num=total_arms_num;
		}
	}
	public int GetFray_num(){
		return fray_num;
	}

}
