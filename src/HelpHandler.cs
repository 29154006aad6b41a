using UnityEngine;

//帮助指引界面控制
public class HelpHandler : MonoBehaviour {
	public GameObject page_1 = null;
	public GameObject page_2 = null;
	public GameObject page_3 = null;
	public SelectTarget st = null;
	public FightManager fm = null;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//下一步
	public void NextToPage2(){
		// Each page change calls SetBackground on st first. Page 3 also shows the wall, which
		// EndHelp hides again.
		st.SetBackground();
		page_1.SetActive (false);
		page_2.SetActive (true);
	}

	//下一步
	public void NextToPage3(){
		st.SetBackground();
		st.ShowWall();
		page_2.SetActive (false);
		page_3.SetActive (true);
	}

	//结束
	public void EndHelp(){
		// Restores page 1 so the help can be shown again from the start.
		st.HideWall ();
		page_3.SetActive (false);
		page_1.SetActive (true);
		fm.EndHelp ();
	}
}
