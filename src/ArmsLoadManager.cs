/*
 * Loads arms definitions from GameStart's arms XML into a static Hashtable of ArmsModel keyed by
 * id, once, on the first GetInstance call. Elements other than those listed are ignored, and a
 * missing element leaves that field at its default.
 */
using System.Collections;
using UnityEngine;
using System.Xml;

public class ArmsLoadManager {

	private static Hashtable armsTable;

	private ArmsLoadManager(){
		armsTable = new Hashtable ();
		loadArmsData (Camera.main.GetComponent<GameStart> ().GetArmsData ());
	}
	private static ArmsLoadManager instance=null;
	public static ArmsLoadManager GetInstance(){
		if (instance == null) {
			instance = new ArmsLoadManager ();
		}
		return instance;
	}
	private void loadArmsData(string content){
		XmlDocument xmldoc=new XmlDocument();
		// A null resolver keeps LoadXml from fetching external DTDs or entities.
		xmldoc.XmlResolver = null;
		xmldoc.LoadXml (content);
		XmlElement root = xmldoc.DocumentElement;
		XmlNodeList roleNodes=root.ChildNodes;
		foreach (XmlNode roleNode in roleNodes) {
			XmlNodeList roles=roleNode.ChildNodes;
			ArmsModel model=new ArmsModel();
			model.SetId(int.Parse(roleNode.Attributes.GetNamedItem("id").Value));
			foreach(XmlNode role in roles){
				if(role.Name.Equals("name")){
					model.SetName(role.InnerText);
				}
				if(role.Name.Equals("harm")){
					model.SetHarm(int.Parse(role.InnerText));
				}
				if(role.Name.Equals("rate")){
					// rate and heat_ray stay strings; ArmsPropertyManager shows rate with an X
					// suffix and maps heat_ray values Y and N to labels.
					model.SetRate(role.InnerText);
				}
				if(role.Name.Equals("heat_ray")){
					model.SetHeat_ray(role.InnerText);
				}
				if(role.Name.Equals("max_fray_num")){
					model.SetMax_fray_num(int.Parse(role.InnerText));
				}
				if(role.Name.Equals("price")){
					model.SetPrice(int.Parse(role.InnerText));
				}
				if(role.Name.Equals("icon")){
					model.SetIcon(role.InnerText);
				}
			}
			armsTable.Add(int.Parse(roleNode.Attributes.GetNamedItem("id").Value),model);
		}
	}
	/// <summary>
	/// The Hashtable indexer returns null for an absent key, so an unknown id yields null instead
	/// of throwing.
	/// </summary>
	public ArmsModel GetArmsModelById(int id){
		if (armsTable[id] != null) {
			return (ArmsModel)armsTable[id];
		}
		return null;
	}
}
