/*
 * Stores one owned defense item's id, equip state and accumulated wear.
 */
using UnityEngine;

public class PlayerDefenseToolModel {

	//主键，防御物品id
	private int id;
	
	//物品状态 1:未装备，2:已装备
	private int state;
	
	//物品磨损后的累积数
	private int sunHao_num;

	public PlayerDefenseToolModel(){
	}

	public void SetId(int _id){
		this.id = _id;
	}
	
	public int GetId(){
		return id;
	}
	
	public void SetState(int _state){
		this.state = _state;
	}
	
	public int GetState(){
		return state;
	}
	public void SetSunHao_num(int _sunHao_num){
		this.sunHao_num = _sunHao_num;
	}

	public void AddSunHao_num(int _sunHao_num){
		this.sunHao_num += _sunHao_num;
		// Wear is capped at the item's maximum from DefenseToolLoadManager, looked up by id on
		// every call; with a maximum of 50, 48 plus 5 stores 50.
		int total_num = DefenseToolLoadManager.GetInstance().GetDefenseToolModelById(this.id).GetMax_sunhao();
		if(total_num<sunHao_num){
			sunHao_num=total_num;
		}
	}
	public int GetSunHao_num(){
		return sunHao_num;
	}


}
