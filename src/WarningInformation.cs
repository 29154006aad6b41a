using UnityEngine;

public class WarningInformation : MonoBehaviour {
	
	Transform selfTran;
	//父标签名称标题信息
	UILabel content;
	
	// Use this for initialization
	void Start () {
		// Start and UpdateContent both set up lazily, so content can be updated before Start has
		// run.
		if(this.selfTran==null){
			InitWaringInfo();
		}
	}
	
	void InitWaringInfo(){
		selfTran=this.transform;
		
		// Needs a child named "content" that has a UILabel.
		content=selfTran.FindChild("content").GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void UpdateContent(string _content){
		if(this.selfTran==null){
			InitWaringInfo();
		}
		
		content.text=_content;
	}
}
