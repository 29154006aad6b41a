/*
 * Plain data holder for one achievement or liveness entry, filled by the XML load managers through
 * setters and read back through getters. Any field whose element is absent keeps its default of 0
 * or null.
 */
using UnityEngine;

public class AchievementModel {

	//主键
	private int id;

	//成就名称
	private string name;

	//成就类型
	private int type1;
	
	//工具类型对应的工具编号
	private int tool_id;
	
	//假象介绍
	private string intro;
	
	//杀害目标数目
	private int target;

	//达成目标所获得的奖励
	private int award;
	public AchievementModel(){

	}
	/// <summary>
	/// The load managers set this from the element's id attribute, the same value they use as the
	/// table key.
	/// </summary>
	public void SetId (int _id){
		this.id = _id;
	}
	public int GetId(){
		return this.id;
	}
	public void SetName(string _name){
		this.name = _name;
	}
	public string GetName(){
		return this.name;
	}
	public void SetType1(int _type1){
		this.type1 = _type1;
	}
	public int GetType1(){
		return this.type1;
	}
	public void SetTool_id(int _tool_id){
		this.tool_id = _tool_id;
	}
	public int GetTool_id(){
		return this.tool_id;
	}
	public void SetIntro(string _intro){
		this.intro = _intro;
	}
	public string GetIntro(){
		return this.intro;
	}
	public void SetTarget(int _target){
		this.target = _target;
	}
	public int GetTarget(){
		return this.target;
	}
	public void SetAward(int _award){
		this.award = _award;
	}
	public int GetAward(){
		return this.award;
	}
}
