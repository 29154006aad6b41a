/*
 * Pulses the sprite's colour forever from a coroutine started in Start. Red and alpha stay at 1
 * while green and blue fall for five 0.1 s steps, then rise for five.
 */
using UnityEngine;
using System.Collections;

public class VipAnim : MonoBehaviour {
	
	private UISprite vip_sprite;
	// Use this for initialization
	void Start () {
		vip_sprite = transform.GetComponent<UISprite>();
		StartCoroutine(StartVipAnim());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	/// <summary>
	/// Each half-cycle moves green by 0.2 and blue by 1.0 in total, so a sprite starting white
	/// reaches (1, 0.8, 0) and returns.
	/// </summary>
	IEnumerator StartVipAnim(){
		float g = 0.04f;
		float b = 0.2f;
		while(true){
			for(int i=0;i<5;i++){
				vip_sprite.color = new Color(1,vip_sprite.color.g - g,vip_sprite.color.b - b , 1);	
				yield return new WaitForSeconds(0.1f);
			}
			for(int i=0;i<5;i++){
				vip_sprite.color = new Color(1,vip_sprite.color.g + g,vip_sprite.color.b + b , 1);	
				yield return new WaitForSeconds(0.1f);
			}
		}
	}
	
	
	
}
