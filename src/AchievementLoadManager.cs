/*
 * Parses the achievement XML supplied by the GameStart component on the main camera into a static
 * Hashtable keyed by integer id. The table is built once, on the first GetInstance call. Each
 * child of the root becomes one AchievementModel, filled from its named child elements. Callers
 * then read it through GetAchievementModelById or through the whole table.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
public class AchievementLoadManager {

	private static Hashtable achievementTable;
	private AchievementLoadManager(){
		achievementTable = new Hashtable ();
		loadAchievementData (Camera.main.GetComponent<GameStart> ().GetAchievementData ());
	}
	private static AchievementLoadManager instance=null;
	public static AchievementLoadManager GetInstance(){
		if (instance == null) {
			instance = new AchievementLoadManager ();
		}
		return instance;
	}
	private void loadAchievementData(string content){
		XmlDocument xmldoc=new XmlDocument();
		// A null resolver keeps LoadXml from fetching external DTDs or entities.
		xmldoc.XmlResolver = null;
		xmldoc.LoadXml (content);
		XmlElement root = xmldoc.DocumentElement;
		XmlNodeList roleNodes=root.ChildNodes;
		foreach (XmlNode roleNode in roleNodes) {
			XmlNodeList roles=roleNode.ChildNodes;
			AchievementModel model=new AchievementModel();
			// Every child of the root must be an element with an integer id attribute, or the
			// attribute lookup or int.Parse throws.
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
			// Hashtable.Add throws ArgumentException on a repeated id, so ids must be unique.
			achievementTable.Add(int.Parse(roleNode.Attributes.GetNamedItem("id").Value),model);
		}
	}
	//通过一个id获取成就数据模型对象
	public AchievementModel GetAchievementModelById(int id){
		if (achievementTable[id] != null) {
			return (AchievementModel)achievementTable[id];
		}
		return null;
	}
	//获取成就数据的hashtable对象
	public Hashtable GetAchievementHashtable(){
		return achievementTable;
	}
}
