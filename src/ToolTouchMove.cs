/*
 * Moves a sprite along x within -2.4 to 2.4, shrinking it and fading its background child as it
 * leaves the center. Move shifts it at once by a drag amount, while Adjust starts a coroutine that
 * steps it toward one of five slots each frame. Both recompute scale and alpha from x the same
 * way, and the coroutine ends by setting drawing depth from the final x.
 */
using UnityEngine;
using System.Collections;

public class ToolTouchMove : MonoBehaviour {
	//自身
	private Transform selfTran;
	private Camera uiCamera;
	//精灵
	private UISprite arms;
	private UISprite background;
	
	float size = 1.0f; //初始大小
	float speed = 10;  //调整速度
	// Use this for initialization
	void Start () {
		selfTran = this.transform;
		Camera[] camerasOrderByDepth = Camera.allCameras;
		foreach (Camera c in camerasOrderByDepth) {
			//深度越小的越下面，当然UICamera是最小的，还有QuickTouchCamera
			if (c.tag.Equals("UICamera")) {
				uiCamera = c;
				break;
			}
		}
		arms = selfTran.GetComponent<UISprite>();
		background = selfTran.FindChild("background").GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	//移动函数
	public void Move(float pos_x){
		// pos_x is subtracted, so a positive value moves the sprite left; for example x 1.0 and
		// pos_x 0.5 give 0.5.
		float tmp_x = selfTran.position.x - pos_x;
		//坐标限-2.4到2.4
		if (tmp_x > 2.4f) { tmp_x = 2.4f; }
		if (tmp_x < -2.4f) { tmp_x = -2.4f; }
		selfTran.position = new Vector3 (tmp_x, selfTran.position.y, 0);
		
		//设置缩放
		float tscale = size - 0.5f*Mathf.Abs(selfTran.position.x)/1.2f;
		// Scale is 1 - 0.5*|x|/1.2, which gives 1 at x 0, 0.5 at x 1.2 and 0 at x 2.4, so the
		// floor of 0.2 keeps the outer items visible.
		if (tscale < 0.2f) { tscale = 0.2f; }
		selfTran.localScale = new Vector3 (tscale, tscale, 1);
		//设置阴影
		background.color = new Color(background.color.r, background.color.g, background.color.b, 1-Mathf.Abs(selfTran.position.x)/1.2f);
	}
	
	
	//调整至-2 -1 0 1 2 任意五个位置
	public void Adjust(int id){
		StartCoroutine(AdjustRun(id));
	}
	
	IEnumerator AdjustRun(int id){
		float next_x = 0;
		//坐标限-2.4到2.4
		if(id==-2){next_x=-2.4f;}
		if(id==-1){next_x=-1.2f;}
		if(id==0){next_x=0.0f;}
		if(id==1){next_x=1.2f;}
		if(id==2){next_x=2.4f;}
		while(true){
			if(selfTran.position.x-next_x>0){
				// Min ends the step at the target instead of passing it; at speed 10 and a 0.02 s
				// frame each step is 0.2, so going from 2.4 to 1.2 takes six frames.
				float move_dest =  selfTran.position.x - Mathf.Min(speed*Time.deltaTime, selfTran.position.x - next_x); 
				selfTran.position = new Vector3 (move_dest, selfTran.position.y, 0);
				//设置缩放
				float tscale = size - 0.5f*Mathf.Abs(selfTran.position.x)/1.2f;
				if (tscale < 0.2f) { tscale = 0.2f; }
				selfTran.localScale = new Vector3 (tscale, tscale, 1);
				//设置阴影
				background.color = new Color(background.color.r, background.color.g, background.color.b, 1-Mathf.Abs(selfTran.position.x)/1.2f);
			}
			if(selfTran.position.x-next_x<0){
				float move_dest =  selfTran.position.x + Mathf.Min(speed*Time.deltaTime, next_x - selfTran.position.x); 
				selfTran.position = new Vector3 (move_dest, selfTran.position.y, 0);
				//设置缩放
				float tscale = size - 0.5f*Mathf.Abs(selfTran.position.x)/1.2f;
				if (tscale < 0.2f) { tscale = 0.2f; }
				selfTran.localScale = new Vector3 (tscale, tscale, 1);
				//设置阴影
				background.color = new Color(background.color.r, background.color.g, background.color.b, 1-Mathf.Abs(selfTran.position.x)/1.2f);	
			}
			//最终停止判断
			if(Mathf.Abs(selfTran.position.x - next_x)<=0.1f){break;}
			yield return new WaitForSeconds(Time.deltaTime);
		}
		// Only an item stopped within 0.2 of the center gets depths 10 and 9, above the 8 and 7
		// given to the rest.
		if(Mathf.Abs(selfTran.position.x)<0.2f){
			arms.depth=10;
			background.depth=9;
		}
		else{
			arms.depth=8;
			background.depth=7;			
		}
			
		
		yield return new WaitForSeconds(Time.deltaTime);
	}
}
