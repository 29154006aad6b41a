/*
 * Runs the same drag-and-snap carousel as DefenseToolMoveManager for the other tools, with child i
 * standing for tool id i+11 in both ToolLoadManager and the player's toolTable. Start centres
 * index 1, and TouchSuccess begins a drag. Update moves and then snaps the items, and BuyTool
 * charges for the centred tool and raises its count.
 */
using UnityEngine;

/**
 * 商城界面其他工具移动管理器
 */ 
public class ToolMoveManager : MonoBehaviour
{
    // 其他工具
    private ToolTouchMove[] touchMoves;

    // 摄像机
    private Camera uiCamera;

    // 属性管理器
    private ToolPropertyManager tpm;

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

	// Use this for initialization
	void Start ()
	{
        // The first camera tagged UICamera is used for all pointer conversions.
        Camera [] cs = Camera.allCameras;
        foreach( Camera c in cs )
        {
            if( c.tag.Equals("UICamera"))
            {
                uiCamera = c;
                break;
            }
        }

        tpm = transform.parent.FindChild("property").GetComponent<ToolPropertyManager>();

        // 获取工具个数
        int len = transform.childCount;
        // Child order fixes the id: index 0 is tool 11, index 1 is tool 12, and so on.
        touchMoves = new ToolTouchMove[len];

        // 摆放工具
        for( int i = 0; i < len; i++ )
        {
            touchMoves[i] = transform.GetChild(i).GetComponent<ToolTouchMove>();

            // 你在我们前面
            if( i == 0 )
            {
                // Fixed start layout: index 0 on the left at -1.2, index 1 centred, index 2 on the
                // right at 1.2, and the rest stacked at 2.4 with scale 0.2. With fewer than two
                // children no item is centred and centerIndex stays 0.
                touchMoves[i].transform.position = new Vector3( -1.2f, 0.12f, 0 );
                touchMoves[i].transform.localScale = new Vector3( 0.5f, 0.5f, 1 );
            }
            
            if( i == 1 )
            {
                touchMoves[i].transform.position = new Vector3( 0, 0.12f, 0 );
                touchMoves[i].transform.localScale = new Vector3( 1f, 1f, 1 );
                // Logs the runtime type of the table entry for id 12 before it is cast to
                // PlayerToolModel.
                Debug.Log( Player.GetInstance().toolTable[i+11].GetType() );
                tpm.UpdateAllProperties( (PlayerToolModel)Player.GetInstance().toolTable[i+11] );
                centerIndex = i;
            }
            
            if( i == 2 )
            {
                touchMoves[i].transform.position = new Vector3( 1.2f, 0.12f, 0 );
                touchMoves[i].transform.localScale = new Vector3( 0.5f, 0.5f, 1 );
            }

            if( i > 2 )
            {
                touchMoves[i].transform.position = new Vector3( 2.4f, 0.12f, 0 );
                touchMoves[i].transform.localScale = new Vector3( 0.2f, 0.2f, 1 );
            }
        }
	}
	
    // 触摸成功
    public void TouchSuccess()
    {
        // A press already in progress is ignored, so the start points are captured once.
        if( !isTouch)
        {
            isTouch = true;
            isMove = true;
            
            // World-space touchPos drives the per-frame moves, while screen-space beginTouchPos
            // measures the whole swipe on release.
            touchPos = uiCamera.ScreenToWorldPoint( new Vector3( Input.mousePosition.x, Input.mousePosition.y, 0 ) );

            beginTouchPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0 );

            for( int i = 0; i < touchMoves.Length; i++ )
            {
                // The item sitting exactly at x 0 becomes the centre; if none does, centerIndex
                // keeps its previous value.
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
        // On the release frame the drag stops and the end point is taken, so the snap runs in the
        // same Update.
        if (isTouch && Input.GetMouseButtonUp(0))
        {
            isTouch = false;

            endTouchPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        }

        if( isTouch )
        {
            
            // Previous minus current pointer x, so a drag to the right gives a negative x. For
            // example, moving from 0.3 to 0.5 gives -0.2, and each nearby item is passed -0.1.
            float x = touchPos.x - uiCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0)).x;

            touchPos = uiCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));

            // 左边界
            if( touchMoves[0].transform.position.x >= 0 && x < 0)
            {
                // Stops a rightward drag once the first item has reached the centre.
                return;
            }
            
            // 右边界
            if( touchMoves[touchMoves.Length - 1].transform.position.x <= 0 && x > 0 )
            {
                // Stops a leftward drag once the last item has reached the centre.
                return;
            }

            for( int i = 0; i < touchMoves.Length; i++ )
            {
                // Only the items within two places of the centre follow the pointer, at half the
                // delta.
                if( Mathf.Abs( i - centerIndex ) <= 2 )
                {
                    touchMoves[i].Move( x / 2f );
                }
            }
        }

        // Runs once after release, with the swipe measured in screen pixels from press to release.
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
                    // centerTmp marks a new centre and stays -1 if the swipe is short or blocked
                    // at either end.
                    int centerTmp = -1;

                    for( int i = 0; i < touchMoves.Length; i++ )
                    {
                        // 右
                        if( endTouchPos.x - beginTouchPos.x >= 200 )
                        {
                            // A rightward swipe of 200 pixels or more makes the left neighbour the
                            // centre (offset 0), and passes the old centre 1 and both right-hand
                            // items 2.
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
                            // A leftward swipe of 200 pixels or more makes the right neighbour the
                            // centre, for example moving from centerIndex 1 to index 2, which is
                            // tool 13.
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
                            // Under 200 pixels, each item gets back its own offset i - centerIndex
                            // and the centre is unchanged.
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
                        // The panel switches to the player's entry for tool centerTmp+11 only when
                        // the centre has changed.
                        tpm.UpdateAllProperties( (PlayerToolModel)Player.GetInstance().toolTable[centerTmp+11] );
                        centerIndex = centerTmp;
                    }
                }
            }
            
            // Cleared in all branches, so the snap happens once per release.
            isMove = false;
        }
    }

    // 购买其他工具
    public void BuyTool()
    {
        // The centred tool's id is centerIndex+11, and a price equal to the money is accepted.
        ToolModel tm = ToolLoadManager.GetInstance().GetToolModelById( centerIndex + 11);
        if( tm.GetPrice() > Player.GetInstance().money )
        {
            // 弹出充值界面
           GameObject.FindGameObjectWithTag("ButtonManager").GetComponent<ButtonManager>().ShowWarningPanel( 1, "金钱不足,是否充值?", 0 ); 
        }
        else
        {
            // Charges the same way as the defense shop, then raises the owned count on the
            // player's entry, refreshes the panel and money label, and saves.
            Player.GetInstance().money -= tm.GetPrice();
            Player.GetInstance().total_pay += tm.GetPrice();
            Player.GetInstance().today_pay += tm.GetPrice();
            (Player.GetInstance().toolTable[centerIndex+11] as PlayerToolModel).IncNum();
            tpm.UpdateAllProperties( (PlayerToolModel)Player.GetInstance().toolTable[centerIndex+11] );
            GameObject.FindGameObjectWithTag("money").GetComponent<UILabel>().text = Player.GetInstance().money.ToString();
            PlayerLoadManager.SavePlayer();
        }
    }
}
