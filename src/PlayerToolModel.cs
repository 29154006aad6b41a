/*
 * Stores one consumable tool's id, quantity on hand, and usage counts for today and overall.
 */
using UnityEngine;

public class PlayerToolModel
{
	//主键，工具的id
	private int id;
	
	//工具数量
	private int num;
	
	//工具今日使用数量
	private int today_use_num;
	
	//工具总使用数
	private int total_use_num;
	
	public PlayerToolModel(){

	}
	
	public void SetId(int _id){
		this.id = _id;
	}
	
	public int GetId(){
		return id;
	}
	
	public void SetNum(int _num){
		this.num = _num;
	}
	
	public int GetNum(){
		return num;
	}
	
	public void SetToday_use_num(int _today_use_num){
		this.today_use_num = _today_use_num;
	}
	
	public int GetToday_use_num(){
		return today_use_num;
	}
	
	public void SetTotal_use_num(int _total_use_num){
		this.total_use_num = _total_use_num;
	}
	
	public int GetTotal_use_num(){
		return total_use_num;
	}
	public void DecNum(){
		this.num--;
	}
	public void IncNum(){
		this.num++;
	}
	public void AddNum(int _num){
		// AddNum takes any amount; the VIP card purchase adds 1 to tool 13 and 3 to tool 14
		// through it.
		this.num +=_num;
	}
	public void IncUseNum(){
		// One use bumps both counters together; today_use_num can be reset on its own through its
		// setter.
		this.today_use_num++;
		this.total_use_num++;
	}
}
