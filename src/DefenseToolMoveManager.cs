/*
 * Runs a horizontal carousel of defense tools in the shop, where each child of this object is one
 * item and child i stands for tool id i+1. Start lays the items out around the tool the player is
 * using, and TouchSuccess starts a drag. Update moves the items near the centre while the pointer
 * is down, snaps them on release, and then refreshes the shared DefenseToolPropertyManager for the
 * new centre. centerIndex ties these together: the buy, upgrade and repair methods take the tool
 * model for id centerIndex+1, so they rely on the snap having updated it.
 */
using UnityEngine;

/**
 * 防御工具界面移动管理器
 */ 
public class DefenseToolMoveManager : MonoBehaviour
{
    // 防御工具
    private ToolTouchMove[] touchMoves;

    // 摄像机
    private Camera uiCamera;

    // 属性管理器
    private DefenseToolPropertyManager dtpm;

    // 点击的位置
    private Vector3 touchPos;

    // 开始点击的位置
    private Vector3 beginTouchPos;

    // 结束点击的位置
    private Vector3 endTouchPos;

    // 是否点击
    private bool isTouch = false;

    // 是否移动
    private bool isMove = false;

    // 中心的index
    private int centerIndex;

    // 购买按钮
    private GameObject buy;

    // 升级按钮
    private GameObject up;

    // 修复按钮
    private GameObject restore;

	// Use this for initialization
	void Start ()
	{
        // Uses the first camera tagged UICamera. If no camera has that tag, uiCamera stays null
        // and the later ScreenToWorldPoint calls would throw.
        Camera [] cs = Camera.allCameras;
        foreach( Camera c in cs )
        {
            if( c.tag.Equals("UICamera"))
            {
                uiCamera = c;
                break;
            }
        }

        // The property panel is a sibling named property, and its buy, up and restore children are
        // looked up here as well.
        dtpm = transform.parent.FindChild("property").GetComponent<DefenseToolPropertyManager>();

        buy = dtpm.transform.FindChild("buy").gameObject;

        up = dtpm.transform.FindChild("up").gameObject;

        restore = dtpm.transform.FindChild("restore").gameObject;

        // 获取防具个数
        int len = transform.childCount;
        // One slot per child, in hierarchy order; that order decides which tool id each item
        // stands for.
        touchMoves = new ToolTouchMove[len];

         // 获取当前使用防具
        int usingDefenseToolId = Player.GetInstance().GetUsingDefenseToolId();

        // 没有该防具从第一个防具开始
        if( usingDefenseToolId == 0 )
        {
            // An id of 0 means no tool is in use, so the layout centres on tool 1, which is index
            // 0.
            usingDefenseToolId = 1;
        }

        // 摆放防具
        for( int i = 0; i < len; i++ )
        {
            // Places each item by its distance from the centre index usingDefenseToolId-1. For
            // example, with id 3 the centre is index 2: index 1 sits at x -1.2 with half scale,
            // index 0 and below at -2.4 with scale 0.2, index 3 at 1.2, and index 4 and up at 2.4.
            touchMoves[i] = transform.GetChild(i).GetComponent<ToolTouchMove>();

            // 你在我们前面
            if( i < usingDefenseToolId - 2 )
            {
                touchMoves[i].transform.position = new Vector3( -2.4f, 0.12f, 0 );
                touchMoves[i].transform.localScale = new Vector3( 0.2f, 0.2f, 1 );
            }
            
            if( i == usingDefenseToolId - 2 )
            {
                touchMoves[i].transform.position = new Vector3( -1.2f, 0.12f, 0 );
                touchMoves[i].transform.localScale = new Vector3( 0.5f, 0.5f, 1 );
            }

            if( i == usingDefenseToolId - 1 )
            {
                touchMoves[i].transform.position = new Vector3( 0, 0.12f, 0 );
                touchMoves[i].transform.localScale = new Vector3( 1f, 1f, 1 );
                // The panel is filled from the player's table entry keyed by id i+1, and
                // centerIndex gets its first value here.
                dtpm.UpdateAllProperties( (PlayerDefenseToolModel)Player.GetInstance().defenseToolTable[i+1] );
                centerIndex = i;
            }
            
            if( i == usingDefenseToolId )
            {
                touchMoves[i].transform.position = new Vector3( 1.2f, 0.12f, 0 );
                touchMoves[i].transform.localScale = new Vector3( 0.5f, 0.5f, 1 );
            }

            if( i > usingDefenseToolId )
            {
                touchMoves[i].transform.position = new Vector3( 2.4f, 0.12f, 0 );
                touchMoves[i].transform.localScale = new Vector3( 0.2f, 0.2f, 1 );
            }
        }
	}
	
    // 触摸成功
    public void TouchSuccess()
    {
        // Repeat calls while a drag is already running are ignored, so the start positions are
        // taken once per press.
        if( !isTouch)
        {
            isTouch = true;
            isMove = true;
            
            // touchPos is in world units for the per-frame drag deltas, while beginTouchPos stays
            // in screen pixels for the swipe length measured on release.
            touchPos = uiCamera.ScreenToWorldPoint( new Vector3( Input.mousePosition.x, Input.mousePosition.y, 0 ) );

            beginTouchPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0 );

            // Re-reads the centre from the layout: the item whose x is exactly 0 becomes
            // centerIndex (the last one if several match), and centerIndex keeps its old value if
            // none does.
            for( int i = 0; i < touchMoves.Length; i++ )
            {
                if( touchMoves[i].transform.position.x == 0 )
                {
                    centerIndex = i;
                }
            }
        }
    }
   
    // 每帧更新
    void Update()
    {
        // Release is detected here, so on that frame the drag block below is skipped and the snap
        // block runs at once.
        if (isTouch && Input.GetMouseButtonUp(0))
        {
            isTouch = false;

            endTouchPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        }

        if( isTouch )
        {
            
            // x is the previous pointer x minus the current one in world units, so a drag to the
            // right gives a negative x. touchPos is then updated so that each frame moves only by
            // that frame's delta.
            float x = touchPos.x - uiCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0)).x;

            touchPos = uiCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));

            // 左边界
            if( touchMoves[0].transform.position.x >= 0 && x < 0)
            {
                // The first item has reached or passed the centre and the drag is to the right, so
                // the row is not moved this frame.
                return;
            }
            
            // 右边界
            if( touchMoves[touchMoves.Length - 1].transform.position.x <= 0 && x > 0 )
            {
                // Likewise, the last item is at or left of the centre and the drag is to the left.
                return;
            }

            for( int i = 0; i < touchMoves.Length; i++ )
            {
                // Only items within two places of centerIndex follow the pointer, each by half the
                // delta; items further out are not moved here.
                if( Mathf.Abs( i - centerIndex ) <= 2 )
                {
                    touchMoves[i].Move( x / 2f );
                }
            }
        }

        // Runs once per release, because isMove is set by TouchSuccess and cleared at the end of
        // this block. The swipe is the screen-pixel distance endTouchPos.x - beginTouchPos.x.
        if( isMove && !isTouch)
        {
            // 左边界
            if( centerIndex == 0 && endTouchPos.x - beginTouchPos.x >= 0 )
            {
            }
            else
            {
                // 最右边界
                if( centerIndex == touchMoves.Length - 1 && endTouchPos.x - beginTouchPos.x <= 0 )
                {
                }
                else
                {
                    // centerTmp stays -1 unless a swipe picks a neighbour as the new centre. Two
                    // cases were already skipped above because no item lies beyond them:
                    // centerIndex 0 with a rightward swipe, and the last index with a leftward
                    // one.
                    int centerTmp = -1;

                    for( int i = 0; i < touchMoves.Length; i++ )
                    {
                        // 右
                        if( endTouchPos.x - beginTouchPos.x >= 200 )
                        {
                            // A swipe of 200 pixels or more to the right passes the left neighbour
                            // 0 and makes it centerTmp, the old centre 1, both right-hand items 2,
                            // and the far-left item -1. For example, centerIndex 3 and a swipe of
                            // 250 make index 2 the new centre.
                            if ( i == centerIndex - 2 )
                            {
                                touchMoves[i].Adjust( -1 );
                            }
                            
                            if ( i == centerIndex - 1 )
                            {
                                touchMoves[i].Adjust( 0 );
                                centerTmp = i;
                            }

                            if ( i == centerIndex )
                            {
                                touchMoves[i].Adjust( 1 );
                            }

                            if ( i == centerIndex + 1 )
                            {
                                touchMoves[i].Adjust( 2 );
                            }

                            if ( i == centerIndex + 2 )
                            {
                                touchMoves[i].Adjust( 2 );
                            }
                            
                        }

                        // 左
                        if( endTouchPos.x - beginTouchPos.x <= -200 )
                        {
                            // A swipe of 200 pixels or more to the left mirrors this: the right
                            // neighbour gets 0 and becomes centerTmp, the old centre -1, both
                            // left-hand items -2, and the far-right item 1.
                            if ( i == centerIndex - 2 )
                            {
                                touchMoves[i].Adjust( -2 );
                            }
                            
                            if ( i == centerIndex - 1 )
                            {
                                touchMoves[i].Adjust( -2 );
                            }

                            if ( i == centerIndex )
                            {
                                touchMoves[i].Adjust( -1 );
                            }

                            if ( i == centerIndex + 1 )
                            {
                                touchMoves[i].Adjust( 0 );
                                centerTmp = i;
                            }

                            if ( i == centerIndex + 2 )
                            {
                                touchMoves[i].Adjust( 1 );
                            }
                        }

                        // 不动
                        if( endTouchPos.x - beginTouchPos.x > -200 && endTouchPos.x - beginTouchPos.x < 200 )
                        {
                            // A swipe shorter than 200 pixels either way passes each item its own
                            // offset i - centerIndex, the same values as before the drag, and
                            // leaves centerTmp at -1.
                            if ( i == centerIndex - 2 )
                            {
                                touchMoves[i].Adjust( -2 );
                            }

                            if ( i == centerIndex - 1 )
                            {
                                touchMoves[i].Adjust( -1 );
                            }

                            if ( i == centerIndex )
                            {
                                touchMoves[i].Adjust( 0 );
                            }

                            if ( i == centerIndex + 1 )
                            {
                                touchMoves[i].Adjust( 1 );
                            }

                            if ( i == centerIndex + 2 )
                            {
                                touchMoves[i].Adjust( 2 );
                            }
                        }
                    }

                    if( centerTmp != -1 )
                    {
                        // Only a real change of centre refreshes the panel, from the player's
                        // entry keyed by centerTmp+1, and moves centerIndex.
                        dtpm.UpdateAllProperties( (PlayerDefenseToolModel)Player.GetInstance().defenseToolTable[centerTmp+1] );
                        centerIndex = centerTmp;
                    }
                }
            }
            
            // Cleared in every branch, including the boundary cases that adjust nothing, so the
            // snap does not repeat on later frames.
            isMove = false;
        }
    }

    // 购买防具
    public void BuyDefenseTool()
    {
        // Buys the centred tool, id centerIndex+1. A price equal to the money is accepted and
        // leaves 0.
        DefenseToolModel dtm = DefenseToolLoadManager.GetInstance().GetDefenseToolModelById( centerIndex + 1);
        if( dtm.GetPrice() > Player.GetInstance().money )
        {
            // 弹出充值界面
           GameObject.FindGameObjectWithTag("ButtonManager").GetComponent<ButtonManager>().ShowWarningPanel( 1, "金钱不足,是否充值?", 0 ); 
        }
        else
        {
            // The price is taken from money and added to both total_pay and today_pay. The label
            // tagged money is then refreshed before the property panel records the purchase and
            // saves.
            Player.GetInstance().money -= dtm.GetPrice();
            Player.GetInstance().total_pay += dtm.GetPrice();
            Player.GetInstance().today_pay += dtm.GetPrice();
            GameObject.FindGameObjectWithTag("money").GetComponent<UILabel>().text = Player.GetInstance().money.ToString();
            dtpm.BuyDefenseTool(dtm);
        }
    }

    // 升级防具
    public void UpDefenseTool()
    {
        // No price or money check is made for an upgrade here; the whole change is handed to
        // DefenseToolPropertyManager.UpDefenseTool.
        DefenseToolModel dtm = DefenseToolLoadManager.GetInstance().GetDefenseToolModelById( centerIndex + 1);
        dtpm.UpDefenseTool(dtm);
    }

    // 维修防具
    public void StoreDefenseTool()
    {
        DefenseToolModel dtm = DefenseToolLoadManager.GetInstance().GetDefenseToolModelById( centerIndex + 1);
      
        // The repair cost is the current wear (GetSunHao_num) of the player's entry for the tool
        // in use.
        int sunHao = (Player.GetInstance().defenseToolTable[Player.GetInstance().GetUsingDefenseToolId()] as PlayerDefenseToolModel).GetSunHao_num();
        // Wear 0 shows a notice that no repair is needed, wear above the money offers a recharge,
        // and anything else shows a confirmation with the cost.
        if( sunHao == 0 )
        {
           GameObject.FindGameObjectWithTag("ButtonManager").GetComponent<ButtonManager>().ShowWarningPanel(3, "防具状态良好,无需修复!",0 ); 
        }
        else if( sunHao > Player.GetInstance().money)
        {
            GameObject.FindGameObjectWithTag("ButtonManager").GetComponent<ButtonManager>().ShowWarningPanel( 1, "金钱不足,是否充值?",0 ); 
        }
        else
        {
            GameObject.FindGameObjectWithTag("ButtonManager").GetComponent<ButtonManager>().ShowWarningPanel(2, "是否花费 " + sunHao + " 金钱修复防具?",0 ); 
            // No money moves yet: this manager and option code 2 are stored in playerOptions for
            // the confirmation step, and the charge happens in StoreDefenseToolSubmit.
            Player.GetInstance().playerOptions.Add("object", this);
            Player.GetInstance().playerOptions.Add("option", 2);
        }
    }

    // 维修防具
    public void StoreDefenseToolSubmit()
    {
      
        DefenseToolModel dtm = DefenseToolLoadManager.GetInstance().GetDefenseToolModelById( centerIndex + 1);
        // The cost is read again at submit time rather than carried over from StoreDefenseTool,
        // then charged the same way as a purchase.
        int sunHao = (Player.GetInstance().defenseToolTable[Player.GetInstance().GetUsingDefenseToolId()] as PlayerDefenseToolModel).GetSunHao_num();
        Player.GetInstance().money -= sunHao;
        Player.GetInstance().total_pay += sunHao;
        Player.GetInstance().today_pay += sunHao;
        GameObject.FindGameObjectWithTag("money").GetComponent<UILabel>().text = Player.GetInstance().money.ToString();
        // The panel then shows zero wear against the centred tool's maximum and saves.
        dtpm.StoreDefenseTool(dtm);
    }
}
