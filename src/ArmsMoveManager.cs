/*
 * Drives a horizontal carousel of weapon items: Start lays the children out around the weapon in
 * use, dragging slides the items near the centre, and releasing snaps them. centerIndex is the
 * shared state naming the centre item. The buy, upgrade and repair methods act on that item's
 * ArmsModel, and each change of centre refreshes the sibling ArmsPropertyManager. TouchSuccess
 * must run first, since it sets isTouch and the start positions that Update reads.
 */
using UnityEngine;

public class ArmsMoveManager : MonoBehaviour {
	
	//武器装备管理类的List对象
	private TouchMove[] touchMoves;
	
	//ui相机
	private Camera uiCamera;
	
	//属性管理类
	private ArmsPropertyManager apm;
	
	//触点位置
	private Vector3 touchPos;
	
	/// <summary>
	/// Screen positions in pixels at press and release; their x difference decides the snap
	/// direction in Update.
	/// </summary>
	private Vector3 beginTouchPos;
	
	private Vector3 endTouchPos;
	
	//是否触点
	private bool isTouch;
	
	//是否移动
	private bool isMove;
	
	//最中心物体的编号
	private int centerIndex;

	// Use this for initialization
	void Start () {

		//初始化uiCamera对象
		Camera[] cames= Camera.allCameras;
		foreach(Camera came in cames){
			if(came.tag.Equals("UICamera")){
				uiCamera=came;
				break;
			}
		}
		//初始化apm对象
		apm=transform.parent.FindChild("property").GetComponent<ArmsPropertyManager> ();
		
		int total=transform.childCount;
		touchMoves=new TouchMove[total];
		// Children are indexed from 0, so the centre is child usingArmsId-1.
		int usingArmsId = Player.GetInstance().GetUsingArmsId();

		//动态布局
		for (int i=0;i<total;i++) {
			//获取布局里所有的子元素
			touchMoves[i]=transform.GetChild(i).GetComponent<TouchMove>();
			//将动态从数据模型表里获取的数据模型对象与其关联
			touchMoves[i].SetArmsModel(i);
			// Every item more than one place left of the centre stacks in the same small slot at x
			// -2.4; items further right likewise share x 2.4.
			if(i+2<usingArmsId){
				//左边小的2个
				touchMoves[i].transform.position=new Vector3(-2.4f,0.12f,0);
				touchMoves[i].transform.localScale=new Vector3(0.2f,0.2f,1);
			}
			if(i+2==usingArmsId){
				//左边大的1个
				touchMoves[i].transform.position=new Vector3(-1.2f,0.12f,0);
				touchMoves[i].transform.localScale=new Vector3(0.5f,0.5f,1);
			}
			// For usingArmsId 3 the centre is child 2, child 1 sits left large and child 3 right
			// large.
			if(i+1==usingArmsId){
				//中间的1个
				touchMoves[i].transform.position=new Vector3(0,0.12f,0);
				touchMoves[i].transform.localScale=new Vector3(1f,1f,1);
				//中间的1个需要更新界面参数
				apm.UpdateAllProperties(touchMoves[i].GetArmsModel());
				//这个时候更新centerIndex
				centerIndex=i;
			}
			if(i==usingArmsId){
				//右边大的1个
				touchMoves[i].transform.position=new Vector3(1.2f,0.12f,0);
				touchMoves[i].transform.localScale=new Vector3(0.5f,0.5f,1);
			}
			if(i>usingArmsId){
				//右边小的2个
				touchMoves[i].transform.position=new Vector3(2.4f,0.12f,0);
				touchMoves[i].transform.localScale=new Vector3(0.2f,0.2f,1);
			}
		}
	}
	
	//触点事件
	public void TouchSuccess(){
		if (!isTouch) {
			isTouch = true;
			isMove=true;
			//将屏幕的坐标系转换成摄影机的世界坐标系
			touchPos = uiCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,0));
			beginTouchPos = new Vector3(Input.mousePosition.x,Input.mousePosition.y,0);
			for(int i=0;i<touchMoves.Length;i++){
				// The centre is re-read as whichever item sits exactly at x 0.
				if(touchMoves[i].transform.position.x==0){
					centerIndex=i;
				}
			}
		}
	}
	// Update is called once per frame
	void Update () {
		// Releasing ends the drag but leaves isMove set, so the snap block below runs in this same
		// frame.
		if(isTouch&&Input.GetMouseButtonUp(0)){
			isTouch=false;
			endTouchPos=new Vector3(Input.mousePosition.x,Input.mousePosition.y,0);
		}
		//获取触点
		if(isTouch){
			// A positive distance means the pointer moved left since the last frame. touchPos is
			// advanced before the bound checks, so blocked movement is dropped rather than stored
			// up.
			float distance=touchPos.x-uiCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,0)).x;
			touchPos = uiCamera.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0));

			//判断拖动过界限的情况
			if(touchMoves[0].transform.position.x>=0&&distance<0){
				return;
			}
			if(touchMoves[touchMoves.Length-1].transform.position.x<=0&&distance>0){
				return;
			}
				//设置移动时监制范围
			for(int i=0;i<touchMoves.Length;i++){
				// Only the centre item and up to two neighbours on each side move, each by half
				// the pointer distance.
				if((Mathf.Abs(i-centerIndex))<=2){
					touchMoves[i].Move(distance/2);
				}
			}
		}
		if (isMove&&!isTouch) {
			//判断拖动过界限的情况
			if(centerIndex==0&&(endTouchPos.x-beginTouchPos.x)>=0){
				isMove=false;
				return;
			}
			if(centerIndex==touchMoves.Length-1&&(endTouchPos.x-beginTouchPos.x)<=0){
				isMove=false;
				return;
			}
			int newCenterIndex=-1;
			for(int i=0;i<touchMoves.Length;i++){
				// The swipe threshold is 200 screen pixels. For example, a begin x of 500 and an
				// end x of 250 give -250, a left swipe. With centerIndex 3, item 4 then gets
				// offset 0 and becomes the new centre.
				if((endTouchPos.x-beginTouchPos.x)>=200){
					//向右
					if(i==centerIndex-2){
						touchMoves[i].Adjust(-1);
					}
					if(i==centerIndex-1){
						touchMoves[i].Adjust(0);
						newCenterIndex=i;
					}
					if(i==centerIndex){
						touchMoves[i].Adjust(1);
					}
					if(i==centerIndex+1){
						touchMoves[i].Adjust(2);
					}
					if(i==centerIndex+2){
						touchMoves[i].Adjust(2);
					}
				}
				if((endTouchPos.x-beginTouchPos.x)<=-200){
					//向左
					if(i==centerIndex-2){
						touchMoves[i].Adjust(-2);
					}
					if(i==centerIndex-1){
						touchMoves[i].Adjust(-2);
					}
					if(i==centerIndex){
						touchMoves[i].Adjust(-1);
					}
					if(i==centerIndex+1){
						touchMoves[i].Adjust(0);
						newCenterIndex=i;
					}
					if(i==centerIndex+2){
						touchMoves[i].Adjust(1);
					}
				}
				// A swipe shorter than 200 pixels either way gives each nearby item its offset
				// relative to the unchanged centre.
				if((endTouchPos.x-beginTouchPos.x)>-200&&(endTouchPos.x-beginTouchPos.x)<200){
					//保持位置不变
					if(i==centerIndex-2){
						touchMoves[i].Adjust(-2);
					}
					if(i==centerIndex-1){
						touchMoves[i].Adjust(-1);
					}
					if(i==centerIndex){
						touchMoves[i].Adjust(0);
					}
					if(i==centerIndex+1){
						touchMoves[i].Adjust(1);
					}
					if(i==centerIndex+2){
						touchMoves[i].Adjust(2);
					}
				}
			}
			// The panel and centerIndex change only when a swipe of at least 200 pixels moved the
			// centre.
			if(newCenterIndex!=-1){
				apm.UpdateAllProperties(touchMoves[newCenterIndex].GetArmsModel());
				centerIndex=newCenterIndex;
			}
			isMove=false;
		}
	}
	public void BuyArms(){
		ArmsModel armsModel=touchMoves[centerIndex].GetArmsModel ();
		// A price equal to the player's money is accepted; only a larger price opens the recharge
		// warning.
		if(armsModel.GetPrice()>Player.GetInstance().money){
			GameObject.FindGameObjectWithTag("ButtonManager").GetComponent<ButtonManager>().ShowWarningPanel(1,"金钱不足,是否充值?",0);
			return ;
		}
		// The price is taken from money and added to both total_pay and today_pay, then the panel
		// records the purchase and saves.
		Player.GetInstance().money=Player.GetInstance().money-armsModel.GetPrice();
		Player.GetInstance ().total_pay = Player.GetInstance ().total_pay + armsModel.GetPrice ();
		Player.GetInstance ().today_pay = Player.GetInstance ().today_pay + armsModel.GetPrice ();
		GameObject.FindGameObjectWithTag ("money").GetComponent<AddMoneyAnim> ().AddMoney ();
		apm.BuyArms (armsModel);
		GameObject.FindGameObjectWithTag("ButtonManager").GetComponent<ButtonManager>().ShowWarningPanel(3,armsModel.GetName()+" 购买成功!",0);
	}
	public void UpArms(){
		ArmsModel armsModel=touchMoves[centerIndex].GetArmsModel ();
		apm.UpArms (armsModel);
	}

	public void StoreArms(){
		ArmsModel armsModel=touchMoves[centerIndex].GetArmsModel ();

		// The repair cost is the fray count of the weapon stored under the player's using arms id,
		// at one money per point.
		int fray=	((PlayerArmsModel)Player.GetInstance().armsTable[Player.GetInstance().GetUsingArmsId()]).GetFray_num();
		if(fray==0){
			GameObject.FindGameObjectWithTag("ButtonManager").GetComponent<ButtonManager>().ShowWarningPanel(3,"枪支状态良好,无需修复!",0);
			return;
		}
		if(fray>Player.GetInstance().money){
			GameObject.FindGameObjectWithTag("ButtonManager").GetComponent<ButtonManager>().ShowWarningPanel(1,"金钱不足,是否充值?",0);
			return ;
		}

		//提示是否修复
		GameObject.FindGameObjectWithTag("ButtonManager").GetComponent<ButtonManager>().ShowWarningPanel(2,"是否花费 "+fray+" 金钱修复枪支?",0);
		//存储对象和选项
		Player.GetInstance().playerOptions.Add("object",this);
		Player.GetInstance().playerOptions.Add("option",1);
	}
	public void StoreArmsSubmit(){
		ArmsModel armsModel=touchMoves[centerIndex].GetArmsModel ();
		int fray=	((PlayerArmsModel)Player.GetInstance().armsTable[Player.GetInstance().GetUsingArmsId()]).GetFray_num();
		Player.GetInstance().money=Player.GetInstance().money-fray;
		Player.GetInstance ().total_pay = Player.GetInstance ().total_pay + fray;
		Player.GetInstance ().today_pay = Player.GetInstance ().today_pay + fray;
		GameObject.FindGameObjectWithTag("money").GetComponent<UILabel>().text = Player.GetInstance().money+"";
		apm.StoreArms (armsModel);
	}
}
