/*
 * Builds one achievement row per entry of AchievementLoadManager's table by instantiating the
 * prefab under this panel, and refreshes all rows through AchieveProperty.
 */
using UnityEngine;
using System.Collections;

public class CreateAchievementPanel : MonoBehaviour {

	private Transform selfTran;
	
	//需要的预设
	public GameObject achievement;
	private GameObject[] objs;
	// Use this for initialization
	void Start () {
		if (selfTran == null) {
			InitPanel();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	private void InitPanel(){
		selfTran = transform;
		Hashtable table = AchievementLoadManager.GetInstance ().GetAchievementHashtable ();
		objs = new GameObject[table.Count];
		int count = 0;
		foreach (int id in table.Keys) {
			AchievementModel model = (AchievementModel)table[id];
			GameObject obj=(GameObject)GameObject.Instantiate(achievement);
			obj.transform.parent = transform;
			// Rows stack 66 units apart from y 175, so rows 0, 1 and 2 sit at 175, 109 and 43.
			// Their order follows Hashtable key enumeration, which need not match id order.
			obj.transform.localPosition =new Vector3(-45,175-(66*count),0);
			obj.transform.localScale=new Vector3(1,1,1);
			obj.transform.GetComponent<AchieveProperty>().SetAllProperties(model,1);
			objs[count]=obj;
			count++;
		}
	}
	//更新界面所有属性
	public void UpdateAllProperties(){
		// Builds the rows first if Start has not run yet.
		if (selfTran == null) {
			InitPanel();
		}
		foreach (GameObject obj in objs) {
			obj.transform.GetComponent<AchieveProperty>().UpdateSomeProperties();
		}
	}
}
