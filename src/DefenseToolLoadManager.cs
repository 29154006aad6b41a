/*
 * Loads defence tool definitions from GameStart's XML into a static Hashtable of DefenseToolModel
 * keyed by the id attribute, once, on the first GetInstance call.
 */
using System.Collections;
using UnityEngine;
using System.Xml;

public class DefenseToolLoadManager {

	private static Hashtable defenseToolTable;

	private DefenseToolLoadManager(){
		defenseToolTable = new Hashtable ();
		loadDefenseTool (Camera.main.GetComponent<GameStart> ().GetDefenseTool ());
	}
	private static DefenseToolLoadManager instance=null;
	public static DefenseToolLoadManager GetInstance(){
		if (instance == null) {
			instance = new DefenseToolLoadManager ();
		}
		return instance;
	}
	private void loadDefenseTool(string content){
		XmlDocument xmldoc=new XmlDocument();
		// A null resolver keeps LoadXml from fetching external DTDs or entities.
		xmldoc.XmlResolver = null;
		xmldoc.LoadXml (content);
		XmlElement root = xmldoc.DocumentElement;
		XmlNodeList roleNodes=root.ChildNodes;
		foreach (XmlNode roleNode in roleNodes) {
			XmlNodeList roles=roleNode.ChildNodes;
			DefenseToolModel model=new DefenseToolModel();
			// Each root child must be an element with an integer id, and a repeated id makes the
			// Add below throw.
			model.SetId(int.Parse(roleNode.Attributes.GetNamedItem("id").Value));
			foreach(XmlNode role in roles){
				if(role.Name.Equals("name")){
					model.SetName(role.InnerText);
				}
				if(role.Name.Equals("add_hp")){
					model.SetAdd_hp(int.Parse(role.InnerText));
				}
				if(role.Name.Equals("max_sunhao")){
					model.SetMax_sunhao(int.Parse(role.InnerText));
				}
				if(role.Name.Equals("price")){
					model.SetPrice(int.Parse(role.InnerText));
				}
			}
			defenseToolTable.Add(int.Parse(roleNode.Attributes.GetNamedItem("id").Value),model);
		}
	}
	/// <summary>
	/// An absent id returns null, since the Hashtable indexer gives null for missing keys.
	/// </summary>
	public DefenseToolModel GetDefenseToolModelById(int id){
		if (defenseToolTable[id] != null) {
			return (DefenseToolModel)defenseToolTable[id];
		}
		return null;
	}
}
