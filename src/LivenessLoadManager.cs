/*
 * Loads liveness tasks from GameStart's liveness XML into a static Hashtable keyed by id, built on
 * the first GetInstance call. It parses the same element names into the same AchievementModel type
 * as AchievementLoadManager. That lets CreateLivenessPanel draw these rows with the same
 * AchieveProperty code as achievements.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
public class LivenessLoadManager{
	
	private static Hashtable livenessTable;
	private LivenessLoadManager(){
		livenessTable = new Hashtable ();
		loadLivenessData (Camera.main.GetComponent<GameStart> ().GetLivenessData ());
	}
	private static LivenessLoadManager instance=null;
	public static LivenessLoadManager GetInstance(){
		if (instance == null) {
			instance = new LivenessLoadManager ();
		}
		return instance;
	}
	private void loadLivenessData(string content){
		XmlDocument xmldoc=new XmlDocument();
		// A null resolver keeps LoadXml from fetching external DTDs or entities.
		xmldoc.XmlResolver = null;
		xmldoc.LoadXml (content);
		XmlElement root = xmldoc.DocumentElement;
		XmlNodeList roleNodes=root.ChildNodes;
		foreach (XmlNode roleNode in roleNodes) {
			XmlNodeList roles=roleNode.ChildNodes;
			AchievementModel model=new AchievementModel();
			model.SetId(int.Parse(roleNode.Attributes.GetNamedItem("id").Value));
			foreach(XmlNode role in roles){
				if(role.Name.Equals("name")){
					model.SetName(role.InnerText);
				}
				if(role.Name.Equals("intro")){
					model.SetIntro(role.InnerText);
				}
				if(role.Name.Equals("award")){
					model.SetAward(int.Parse(role.InnerText));
				}
				if(role.Name.Equals("type")){
					model.SetType1(int.Parse(role.InnerText));
				}
				if(role.Name.Equals("tool_id")){
					model.SetTool_id(int.Parse(role.InnerText));
				}
				if(role.Name.Equals("target")){
					model.SetTarget(int.Parse(role.InnerText));
				}
			}
			// The key is the id attribute parsed again, so it matches the model's id; a duplicate
			// id throws ArgumentException.
			livenessTable.Add(int.Parse(roleNode.Attributes.GetNamedItem("id").Value),model);
		}
	}
	//通过一个id获取成就数据模型对象
	public AchievementModel GetLivenessModelById(int id){
		if (livenessTable[id] != null) {
			return (AchievementModel)livenessTable[id];
		}
		return null;
	}
	//获取成就数据的hashtable对象
	public Hashtable GetLivenessHashtable(){
		return livenessTable;
	}
}
