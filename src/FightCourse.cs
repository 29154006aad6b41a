/*
 * Runs a four-step shooting tutorial overlay in which a guide figure shows each step's text and a
 * finger marks where to act. NextCourse performs the effect of the step being left: it pauses the
 * scene, moves the background so the first enemy sits under the screen center, or fires. It then
 * places the figure and finger from the next CourseInfo, and after the fourth step the object
 * deactivates. Two finger coroutines are gated by anim_1 and anim_2. The wandering one calls
 * NextCourse itself once Update's timer reaches 3 seconds.
 */
using UnityEngine;
using System.Collections;
using System;

public class FightCourse : MonoBehaviour {
	private GameObject women = null;	//知心小姐姐作为提示
	private GameObject finger = null;	//手指形状，作为提示指引
	private Transform finger_sprite = null;	//实际的动画精灵
	private GameObject tip = null;	//子弹数目check提示
	public SelectTarget st = null;	//选择目标点
	public FightManager fm = null;	//总战斗管理器
	private int current_id = 1;	//当前引导步骤
	public Camera uiCamera;	//NGUI相机
	private bool anim_1 = true;	//手指动画1开关
	private bool anim_2 = false;	//手指动画2开关
	/// <summary>
	/// Each NextCourse resets this to 0, and Update then counts it up until it reaches 3, the
	/// threshold FingerMoveAnim_2 waits for.
	/// </summary>
	private float time = 0;	//用来跳过手指动画2的计时

	class CourseInfo{
		public int id;	//步骤id
		public String text;	//文字描述
		public float women_x;	//人物提示的位置
		public float women_y;
		public float finger_x;	//手指图标的位置
		public float finger_y;

		public CourseInfo(int _id, String _text, float _women_x, float _women_y, float _finger_x, float _finger_y){
			this.id = _id;
			this.text = _text;
			this.women_x = _women_x;
			this.women_y = _women_y;
			this.finger_x = _finger_x;
			this.finger_y = _finger_y;
		}
	}
	/// <summary>
	/// current_id runs from 1 to 4 and reads this array at current_id-1; going past 4 ends the
	/// tutorial.
	/// </summary>
	CourseInfo[] infos = new CourseInfo[4];

	// Use this for initialization
	void Start () {
		//创建引导步骤，手动配置文字和位置
		infos [0] = new CourseInfo (1, "欢迎品玩绝命狙击，让我来引导你怎么开枪吧，首先点击屏幕小手指示位置开启狙击镜", 0, 90, 25, -125);
		infos [1] = new CourseInfo (2, "接下来用手在左下角滑动狙击枪准星瞄准敌人", 0, -115, -330, -174);
		infos [2] = new CourseInfo (3, "然后点击右下角开枪按钮发射子弹即可击杀敌人", 0, -115, 328, -174);
		infos [3] = new CourseInfo (4, "太棒了！您已经完成了新手引导，继续让敌人尝尝枪神的威力吧！", 0, -115, 0, 0);

		//装载nugui对象
		women = transform.FindChild ("women").gameObject;
		finger = transform.FindChild ("finger").gameObject;
		finger_sprite = finger.transform.FindChild ("Sprite");
		tip = transform.FindChild ("tip").gameObject;
		tip.SetActive (false);

		//启动动画1
		StartCoroutine (FingerMoveAnim_1 ());
	}

	// Update is called once per frame
	void Update () {
		if (time < 3) {
			time += Time.deltaTime;
		}
	}

	public void NextCourse(){
		time = 0;
		if (current_id == 1) {//步骤2，瞄准位置放在屏幕一半，启动动画2
			st.SetBackground();//设置暂停
			anim_1 = false;
			anim_2 = true;
			StartCoroutine (FingerMoveAnim_2 ());

		}
		if (current_id == 2) {//步骤3，停止动画2，启动动画1
			//移动背景，将怪物放至准星位置
			Vector3 uiPoint = uiCamera.ScreenToWorldPoint(new Vector3(Screen.width/2, Screen.height/2, 1)); //准星位置
			Vector3 monsterPoint = fm.objs[0].transform.position;	//取敌人的坐标
			st.BackgroundMoveToPosition(uiPoint.x - monsterPoint.x, uiPoint.y - monsterPoint.y);	//将背景移动到对应位置，然后取消暂停

			anim_1 = true;
			anim_2 = false;
			StartCoroutine (FingerMoveAnim_1 ());
		}
		if (current_id == 3) {
			fm.Shot();//开枪
			finger.SetActive(false);
			tip.SetActive (true);	//开启子弹增量+体力减少的提示，本时间提示与发射子弹的时间统一
		}

		current_id++;
		if (current_id > infos.Length) {
			//完成引导，本对象关闭
			gameObject.SetActive (false);
			return;
		}

		//装载下一步提示
		CourseInfo info = infos [current_id - 1];
		women.transform.localPosition = new Vector3 (info.women_x, info.women_y, 1);
		women.transform.FindChild ("text").GetComponent <UILabel> ().text = info.text;
		finger.transform.localPosition = new Vector3 (info.finger_x, info.finger_y, 1);
	}

	//结束教程时，取消所有提示
	public void EndCourse(){
		//使用第一步的信息
		CourseInfo info = infos [0];

		//还原初始状态
		finger.SetActive (true);		
		tip.SetActive (false);
		// Restores step 1's layout, so the overlay starts from its first step when it is shown
		// again.
		women.transform.localPosition = new Vector3 (info.women_x, info.women_y, 1);
		women.transform.FindChild ("text").GetComponent <UILabel> ().text = info.text;
		finger.transform.localPosition = new Vector3 (info.finger_x, info.finger_y, 1);

		//关闭本对象
		gameObject.SetActive (false);
	}

	//手指动画1，上下移动
	IEnumerator FingerMoveAnim_1 (){
		while (anim_1) {
			for(int a=0; a<4; a++){
				// Moves the sprite child, not the finger root, by 4 units per 0.1 s: up 16, then
				// down 16. Each 0.8 s cycle ends where it began, and anim_1 is checked only
				// between cycles.
				finger_sprite.localPosition = new Vector3(finger_sprite.localPosition.x, finger_sprite.localPosition.y+4, 1);
				yield return new WaitForSeconds (0.1f);
			}
			for(int a=0; a<4; a++){
				finger_sprite.localPosition = new Vector3(finger_sprite.localPosition.x, finger_sprite.localPosition.y-4, 1);
				yield return new WaitForSeconds (0.1f);
			}
		}
	}

	//手指动画2，随机乱跑
	IEnumerator FingerMoveAnim_2 (){
		while (anim_2) {
			//随机方位
			int[] ints = new int[4]{0, 1, 2, 3};//0上 1下 2右 3左
			// Ten random swaps with slot 0 shuffle the order, but each direction still appears
			// once. A pass therefore moves 16 units each way and returns the finger to its start
			// after 1.6 s.
			for(int a=0;a<10;a++){
				int ran = UnityEngine.Random.Range(0, 4);
				int b = ints[ran];
				ints[ran] = ints[0];
				ints[0] = b;
			}

			//进行动画
			for(int i=0;i<4;i++){
				if(ints[i] == 0){
					for(int a=0; a<4; a++){
						finger.transform.localPosition = new Vector3(finger.transform.localPosition.x, finger.transform.localPosition.y+4, 1);
						yield return new WaitForSeconds (0.1f);
					}
					continue;
				}
				if(ints[i] == 1){
					for(int a=0; a<4; a++){
						finger.transform.localPosition = new Vector3(finger.transform.localPosition.x, finger.transform.localPosition.y-4, 1);
						yield return new WaitForSeconds (0.1f);
					}
					continue;
				}
				if(ints[i] == 2){
					for(int a=0; a<4; a++){
						finger.transform.localPosition = new Vector3(finger.transform.localPosition.x+4, finger.transform.localPosition.y, 1);
						yield return new WaitForSeconds (0.1f);
					}
					continue;
				}
				if(ints[i] == 3){
					for(int a=0; a<4; a++){
						finger.transform.localPosition = new Vector3(finger.transform.localPosition.x-4, finger.transform.localPosition.y, 1);
						yield return new WaitForSeconds (0.1f);
					}
					continue;
				}
			}

			//在准星处晃动3秒后进入下一步教程
			if(time >= 3){
				NextCourse();
			}
		}
	}
}
