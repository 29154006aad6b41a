/*
 * Drives a chapter-select screen with two pages, one for chapters 1–4 and one for chapters 5–8.
 * InitChapter finds both pages and every chapter's Checkmark by fixed child names. ChangeSelect
 * shows the page that holds a chosen chapter and lights only that chapter's mark. Show_1_4 and
 * Show_5_8 swap pages with a squash-and-grow coroutine.
 */
using UnityEngine;
using System.Collections;

//选关界面
public class ChapterSelect : MonoBehaviour {
	private Transform selfTran = null;
	/// <summary>
	/// Indexed by chapter minus one, so toggles[0] is chapter 1 and toggles[7] is chapter 8;
	/// ChangeSelect relies on this order.
	/// </summary>
	private GameObject[] toggles = null;
	private GameObject show_1_4 = null;
	private GameObject show_5_8 = null;
	private GameObject checkMark_1 = null;
	private GameObject checkMark_2 = null;
	private GameObject checkMark_3 = null;
	private GameObject checkMark_4 = null;
	private GameObject checkMark_5 = null;
	private GameObject checkMark_6 = null;
	private GameObject checkMark_7 = null;
	private GameObject checkMark_8 = null;

	// Use this for initialization
	void Start () {
		InitChapter ();
	}

	//初始化
	void InitChapter(){
		selfTran = transform;

		//选项的开关
		toggles = new GameObject[8];
		// Children "1" and "2" are the two pages, and each needs chapter_N/Checkmark under it or
		// the lookup chain throws.
		show_1_4 = selfTran.FindChild ("1").gameObject;	//chapter1_4界面
		checkMark_1 = selfTran.FindChild ("1").FindChild ("chapter_1").FindChild ("Checkmark").gameObject;	//chapter1
		toggles [0] = checkMark_1;
		checkMark_2 = selfTran.FindChild ("1").FindChild ("chapter_2").FindChild ("Checkmark").gameObject;	//chapter2
		toggles [1] = checkMark_2;
		checkMark_3 = selfTran.FindChild ("1").FindChild ("chapter_3").FindChild ("Checkmark").gameObject;	//chapter3
		toggles [2] = checkMark_3;
		checkMark_4 = selfTran.FindChild ("1").FindChild ("chapter_4").FindChild ("Checkmark").gameObject;	//chapter4
		toggles [3] = checkMark_4;
		show_5_8 = selfTran.FindChild ("2").gameObject;	//chapter5_8界面
		checkMark_5 = selfTran.FindChild ("2").FindChild ("chapter_5").FindChild ("Checkmark").gameObject;	//chapter5
		toggles [4] = checkMark_5;
		checkMark_6 = selfTran.FindChild ("2").FindChild ("chapter_6").FindChild ("Checkmark").gameObject;	//chapter6
		toggles [5] = checkMark_6;
		checkMark_7 = selfTran.FindChild ("2").FindChild ("chapter_7").FindChild ("Checkmark").gameObject;	//chapter7
		toggles [6] = checkMark_7;
		checkMark_8 = selfTran.FindChild ("2").FindChild ("chapter_8").FindChild ("Checkmark").gameObject;	//chapter8
		toggles [7] = checkMark_8;

		//默认关卡1-4
		show_5_8.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	//变更某一选项
	public void ChangeSelect(int chapter){
		// A null selfTran means InitChapter has not run yet, for example when ChangeSelect is
		// called before Start.
		if (selfTran == null) {
			InitChapter ();
		}
		
		//变更界面
		if (chapter > 4) {
			show_1_4.SetActive (false);
			show_5_8.SetActive (true);
		} else {
			show_1_4.SetActive (true);
			show_5_8.SetActive (false);
		}
		//变更对应的关卡箭头
		for (int a=0; a<toggles.Length; a++) {
			// Only index chapter-1 stays on: for chapter 6, a=5 is lit and the other seven are
			// hidden. A chapter outside 1..8 hides all of them.
			if(a + 1 == chapter)
				toggles[a].SetActive(true);
			else
				toggles[a].SetActive(false);
		}
	}

	//显示1-4
	public void Show_1_4(){
		if (!show_1_4.activeSelf) {
			StartCoroutine(ChangePageAnim(show_5_8, show_1_4));
		}
	}
	
	//显示5-8
	public void Show_5_8(){
		if (!show_5_8.activeSelf) {
			StartCoroutine(ChangePageAnim(show_1_4, show_5_8));
		}
	}

	//切换页面动画
	IEnumerator ChangePageAnim (GameObject current, GameObject next){
		// The current page loses 0.3 of its y-scale every 0.1 s, going 1, 0.7, 0.4, 0.1, and is
		// then pinned at 0.1 before it is hidden.
		for (int a=0; a<3; a++) {
			yield return new WaitForSeconds(0.1f);
			if(current.transform.localScale.x < 0.1f)
				break;
			current.transform.localScale = new Vector3(1, current.transform.localScale.y-0.3f, 1);
		}
		current.transform.localScale = new Vector3(1, 0.1f, 1);
		current.SetActive (false);
		next.SetActive (true);
		// The next page starts flattened at 0.1 and grows in three 0.3 steps back to 1.0.
		next.transform.localScale = new Vector3(1, 0.1f, 1);
		for (int a=0; a<3; a++) {
			yield return new WaitForSeconds(0.1f);
			if(next.transform.localScale.x < 0.1f)
				break;
			next.transform.localScale = new Vector3(1, next.transform.localScale.y+0.3f, 1);
		}
	}
}
