/*
 * Plays a fixed loading sequence as one coroutine started from Start. Two child objects slide
 * toward each other, then four sprites pop in one after another with a shot sound each, and then
 * the scene at build index 2 is loaded. Child objects are looked up by name in Start before the
 * coroutine starts, because every step of it moves or scales them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PageLoad2Anim : MonoBehaviour {

	private GameObject chinese;
	private GameObject english;
	private UISprite point_1;
	private UISprite point_2;
	private UISprite point_3;
	private UISprite point_4;
	public AudioSource audioSource;
	public AudioClip shot;
	// Use this for initialization
	void Start () {

		chinese = transform.FindChild ("chinese").gameObject;
		english = transform.FindChild ("english").gameObject;
		point_1 = transform.FindChild ("point_1").GetComponent<UISprite> ();
		point_2 = transform.FindChild ("point_2").GetComponent<UISprite> ();
		point_3 = transform.FindChild ("point_3").GetComponent<UISprite> ();
		point_4 = transform.FindChild ("point_4").GetComponent<UISprite> ();
		StartCoroutine (StartAnim ());
	}
	
	// Update is called once per frame
	void Update () {
	}

	IEnumerator StartAnim(){
		// Overshoot-and-settle slide: chinese moves +200 three times and +100 once (700), then -25
		// four times, ending 600 right of where it began; english mirrors it and ends 600 to the
		// left.
		for (int i = 0; i < 3; i++) {
			Vector3 chi_pos=chinese.transform.localPosition;
			chinese.transform.localPosition = new Vector3(chi_pos.x+200,chi_pos.y,chi_pos.z);
			
			Vector3 eng_pos=english.transform.localPosition;
			english.transform.localPosition = new Vector3(eng_pos.x-200,eng_pos.y,eng_pos.z);
			
			// WaitForSeconds(0.01f) is shorter than most frames, so in practice each step lasts
			// about one frame.
			yield return new WaitForSeconds(0.01f);
		}
		
		for (int i = 0; i < 1; i++) {
			Vector3 chi_pos=chinese.transform.localPosition;
			chinese.transform.localPosition = new Vector3(chi_pos.x+100,chi_pos.y,chi_pos.z);
			
			Vector3 eng_pos=english.transform.localPosition;
			english.transform.localPosition = new Vector3(eng_pos.x-100,eng_pos.y,eng_pos.z);
			
			yield return new WaitForSeconds(0.01f);
		}
		
		for (int i = 0; i < 4; i++) {
			Vector3 chi_pos=chinese.transform.localPosition;
			chinese.transform.localPosition = new Vector3(chi_pos.x-25,chi_pos.y,chi_pos.z);
			
			Vector3 eng_pos=english.transform.localPosition;
			english.transform.localPosition = new Vector3(eng_pos.x+25,eng_pos.y,eng_pos.z);
			
			yield return new WaitForSeconds(0.01f);
		}

		// Each point starts at scale 16 and shrinks by 3 per step, giving 13, 10, 7, 4 and finally
		// 1, while alpha rises by 0.2 five times, 1.0 in total.
		point_1.transform.localScale = new Vector3(16, 16, 16);
		int scale_1 = 16;
		// PlayOneShot lets the four shots overlap on one AudioSource instead of cutting each other
		// off.
		audioSource.PlayOneShot (shot);
		for (int i = 0; i < 5; i++) {
			scale_1 -= 3;
			point_1.transform.localScale = new Vector3(scale_1, scale_1, scale_1);
			point_1.alpha += 0.2f;
			yield return new WaitForSeconds(0.01f);
		}
		// Short pause so each point's pop lands separately.
		yield return new WaitForSeconds(0.1f);
		point_2.transform.localScale = new Vector3(16, 16, 16);
		int scale_2 = 16;
		audioSource.PlayOneShot (shot);
		for (int i = 0; i < 5; i++) {
			scale_2 -= 3;
			point_2.transform.localScale = new Vector3(scale_2, scale_2, scale_2);
			point_2.alpha += 0.2f;
			yield return new WaitForSeconds(0.01f);
		}
		yield return new WaitForSeconds(0.1f);
		point_3.transform.localScale = new Vector3(16, 16, 16);
		int scale_3 = 16;
		audioSource.PlayOneShot (shot);
		for (int i = 0; i < 5; i++) {
			scale_3 -= 3;
			point_3.transform.localScale = new Vector3(scale_3, scale_3, scale_3);
			point_3.alpha += 0.2f;
			yield return new WaitForSeconds(0.01f);
		}
		yield return new WaitForSeconds(0.1f);
		point_4.transform.localScale = new Vector3(16, 16, 16);
		int scale_4 = 16;
		audioSource.PlayOneShot (shot);
		for (int i = 0; i < 5; i++) {
			scale_4 -= 3;
			point_4.transform.localScale = new Vector3(scale_4, scale_4, scale_4);
			point_4.alpha += 0.2f;
			yield return new WaitForSeconds(0.01f);
		}
		yield return new WaitForSeconds(0.1f);
		yield return new WaitForSeconds(1f);
		// Loads the scene at build index 2 after a final pause of 1.1 seconds.
		Application.LoadLevel (2);
	}
}
