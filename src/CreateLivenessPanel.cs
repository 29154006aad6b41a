/*
 * Builds rows the same way as the achievement panel, but from LivenessLoadManager, whose entries
 * are also AchievementModel objects. It passes 2 instead of 1 to SetAllProperties.
 */
using UnityEngine;
using System.Collections;

public class CreateLivenessPanel : MonoBehaviour {

	private Transform selfTran;
	
	//需要的预设
	public GameObject liveness;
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
		Hashtable table = LivenessLoadManager.GetInstance ().GetLivenessHashtable ();
		objs = new GameObject[table.Count];
		int count = 0;
		foreach (int id in table.Keys) {
			AchievementModel model = (AchievementModel)table[id];
			GameObject obj=(GameObject)GameObject.Instantiate(liveness);
			obj.transform.parent = transform;
			// Rows sit 66 units apart from y 175, in Hashtable key order, which need not match id
			// order.
			obj.transform.localPosition =new Vector3(-45,175-(66*count),0);
			obj.transform.localScale=new Vector3(1,1,1);
			obj.transform.GetComponent<AchieveProperty>().SetAllProperties(model,2);
			objs[count]=obj;
			count++;
		}
	}
	//更新界面所有属性
	public void UpdateAllProperties(){
		// Builds the rows lazily when this is called before Start.
		if (selfTran == null) {
			InitPanel();
		}
		foreach (GameObject obj in objs) {
			obj.transform.GetComponent<AchieveProperty>().UpdateSomeProperties();
		}
	}
}
