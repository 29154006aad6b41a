/*
 * 高层场景按钮逻辑处理
 * */
using UnityEngine;
using System.Collections;
/// <summary>
/// Switches the panels of this scene in response to button events. achievement_liveness works as a
/// shared layer: most popups activate it and their close methods hide it again, so closing a popup
/// opened over another also hides the layer under the first. Player.GetInstance().playerOptions
/// carries values between screens and dialogs and is cleared in Start and in HideWarningPanel.
/// </summary>
public class ButtonManager : MonoBehaviour
{
    //用于关闭和显示的面板 武器库 选关 背包
    public GameObject armsPanel;
    public GameObject levelPanel;
    public GameObject bonusPanel;
    public GameObject someButtons;
	
	//选关控制
	public LevelMoveManager lmm;
	
	//警告框
	public GameObject warningPanel;
	public GameObject warning_select;
	public GameObject warning_submit;
	public GameObject warning_float;
	
	//成就活跃度
	public GameObject achievement_liveness;
	public GameObject achievementPanel;
	public GameObject livenessPanel;
	public GameObject marketPanel;
	public GameObject loginPanel;
	public GameObject vipPanel;
	public GameObject giftPanel;
	
	public GameObject progressPanel;

	public GameObject exitPanel;
	/// <summary>
	/// Set when Escape opens the exit dialog while achievement_liveness was already active, so
	/// ExitCancel closes only the exit dialog and leaves the layer to the popup underneath; every
	/// cancel resets it.
	/// </summary>
	private bool exit_two_panel;
	// Use this for initialization
	void Start () {

        // exit_fight chooses the starting panel: 1 shows the level panel and 2 the arms panel. A
        // missing entry or any other value leaves both as the scene set them. The options are
        // cleared afterwards, so the choice applies only once.
        if (Player.GetInstance().playerOptions["exit_fight"] != null && int.Parse(Player.GetInstance().playerOptions["exit_fight"].ToString()) == 1)
        {
            armsPanel.SetActive(false);
            levelPanel.SetActive(true);
        }
        if (Player.GetInstance().playerOptions["exit_fight"] != null && int.Parse(Player.GetInstance().playerOptions["exit_fight"].ToString()) == 2)
        {
            armsPanel.SetActive(true);
            levelPanel.SetActive(false);
        }
        Player.GetInstance().playerOptions.Clear();
	}
	
	void Update(){
		// GetKey stays true on every frame the key is held. The exitPanel.activeSelf check lets
		// only the first such frame act, so exit_two_panel is not overwritten once the dialog is
		// up.
		if(Input.GetKey(KeyCode.Escape) && !exitPanel.activeSelf){
			Debug.Log("achievement_liveness active "+achievement_liveness.activeSelf);
			if(achievement_liveness.activeSelf)
				exit_two_panel = true;
			achievement_liveness.SetActive(true);
			exitPanel.SetActive(true);
		}
	}

	//退出提交事件
	public void ExitSubmit(){
		Application.Quit();
	}
	//退出取消事件
	public void ExitCancel(){
		if(exit_two_panel)
			exitPanel.SetActive(false);
		else{
			exitPanel.SetActive(false);
			achievement_liveness.SetActive(false);
		}
		exit_two_panel = false;
	}

    //开始游戏
    public void BeginGame()
    {
        // The game starts only while the equipped weapon's GetFray_num is below its model's
        // GetMax_fray_num. At or above that value, a floating warning appears and no scene loads;
        // otherwise scene index 4 loads through LoadLevelAnim.
        if (((PlayerArmsModel)Player.GetInstance().armsTable[Player.GetInstance().GetUsingArmsId()]).GetFray_num() >= ArmsLoadManager.GetInstance().GetArmsModelById(Player.GetInstance().GetUsingArmsId()).GetMax_fray_num())
        {
            GameObject.FindGameObjectWithTag("ButtonManager").GetComponent<ButtonManager>().ShowWarningPanel(3, "你装备的枪支过热值已满,需要修复后才可以继续战斗!", 0);
            return;
        }
        LoadLevelAnim(4);
    }
	
	
	public void LoadLevelAnim(int level){
		achievement_liveness.SetActive(true);
		progressPanel.SetActive(true);
		StartCoroutine(LoadAnim(level));
	}
	
	/// <summary>
	/// Eight run sprites start at alphas 0.125 to 1 in steps of 0.125. Every 0.1 s each alpha drops
	/// by 0.125, and one at 0.125 wraps to 1, so the brightest sprite moves one place per tick:
	/// item_8 goes 1, 0.875, … and item_1 goes 0.125, then 1. The == tests can match because
	/// multiples of 0.125 are exact in binary floating point.
	/// </summary>
	IEnumerator LoadAnim(int level){
		UISprite item_1 = progressPanel.transform.FindChild("bg").FindChild("item_1").FindChild("run").GetComponent<UISprite>();
		item_1.alpha = 0.125f;
		UISprite item_2 = progressPanel.transform.FindChild("bg").FindChild("item_2").FindChild("run").GetComponent<UISprite>();
		item_2.alpha = 0.25f;
		UISprite item_3 = progressPanel.transform.FindChild("bg").FindChild("item_3").FindChild("run").GetComponent<UISprite>();
		item_3.alpha = 0.375f;
		UISprite item_4 = progressPanel.transform.FindChild("bg").FindChild("item_4").FindChild("run").GetComponent<UISprite>();
		item_4.alpha = 0.5f;
		UISprite item_5 = progressPanel.transform.FindChild("bg").FindChild("item_5").FindChild("run").GetComponent<UISprite>();
		item_5.alpha = 0.625f;
		UISprite item_6 = progressPanel.transform.FindChild("bg").FindChild("item_6").FindChild("run").GetComponent<UISprite>();
		item_6.alpha = 0.75f;
		UISprite item_7 = progressPanel.transform.FindChild("bg").FindChild("item_7").FindChild("run").GetComponent<UISprite>();
		item_7.alpha = 0.875f;
		UISprite item_8 = progressPanel.transform.FindChild("bg").FindChild("item_8").FindChild("run").GetComponent<UISprite>();
		item_8.alpha = 1;
		AsyncOperation op = Application.LoadLevelAsync(level);
		while(!op.isDone){
			if(item_1.alpha == 0.125f)
				item_1.alpha = 1;
			else
				item_1.alpha -= 0.125f;
			if(item_2.alpha == 0.125f)
				item_2.alpha = 1;
			else
				item_2.alpha -= 0.125f;
			if(item_3.alpha == 0.125f)
				item_3.alpha = 1;
			else
				item_3.alpha -= 0.125f;
			if(item_4.alpha == 0.125f)
				item_4.alpha = 1;
			else
				item_4.alpha -= 0.125f;
			if(item_5.alpha == 0.125f)
				item_5.alpha = 1;
			else
				item_5.alpha -= 0.125f;
			if(item_6.alpha == 0.125f)
				item_6.alpha = 1;
			else
				item_6.alpha -= 0.125f;
			if(item_7.alpha == 0.125f)
				item_7.alpha = 1;
			else
				item_7.alpha -= 0.125f;
			if(item_8.alpha == 0.125f)
				item_8.alpha = 1;
			else
				item_8.alpha -= 0.125f;
			yield return new WaitForSeconds(0.1f);
		}
		achievement_liveness.SetActive(false);
		progressPanel.SetActive(false);
	}

    //进入兵工厂
    public void LevelToArms()
    {
        levelPanel.SetActive(false);
        armsPanel.SetActive(true);

        // The chosen level is stored before the checks, and the checks only warn: the switch to
        // the arms panel happens either way. An id of 0 gets the not-equipped warning; otherwise
        // the warning appears once GetSunHao_num reaches GetMax_sunhao.
        Player.GetInstance().SetChoose_level(lmm.GetChooseLevel());
        if (Player.GetInstance().GetUsingDefenseToolId() == 0)
        {
            GameObject.FindGameObjectWithTag("ButtonManager").GetComponent<ButtonManager>().ShowWarningPanel(3, "你还没装备防具,防具可以在战斗中增加一定血量哦!", 0);
        }
        else if (((PlayerDefenseToolModel)Player.GetInstance().defenseToolTable[Player.GetInstance().GetUsingDefenseToolId()]).GetSunHao_num() >= DefenseToolLoadManager.GetInstance().GetDefenseToolModelById(Player.GetInstance().GetUsingDefenseToolId()).GetMax_sunhao())
        {
            GameObject.FindGameObjectWithTag("ButtonManager").GetComponent<ButtonManager>().ShowWarningPanel(3, "你装备的防具损耗值已满,需要修复后才可以在战斗中发挥作用!", 0);
        }
    }
	
	//兵工厂返回
	public void ArmsToLevel(){
		armsPanel.SetActive(false);
		levelPanel.SetActive(true);
	}
	
	//跳转章节
	public void ToChapter1(){
		// Each ToChapter method does nothing when that chapter is already chosen. Chapter n above
		// 1 needs progress_chapter of at least n, otherwise it warns and returns; for example,
		// progress_chapter 3 opens chapters 1 to 3 only. The chosen chapter is read back from lmm
		// after InitLevelInfo instead of being set to n directly.
		if(Player.GetInstance().GetChoose_chapter() != 1){
			lmm.InitLevelInfo(1);
			Player.GetInstance().SetChoose_chapter(lmm.GetChooseChapter());
		}
	}
	public void ToChapter2(){
		if(Player.GetInstance().GetChoose_chapter() != 2){
			if(Player.GetInstance().progress_chapter < 2){
				GameObject.FindGameObjectWithTag("ButtonManager").GetComponent<ButtonManager>().ShowWarningPanel(3, "通关上一章才能开启本章节!", 0);
				return;
			}
			lmm.InitLevelInfo(2);
			Player.GetInstance().SetChoose_chapter(lmm.GetChooseChapter());
		}
	}
	public void ToChapter3(){
		if(Player.GetInstance().GetChoose_chapter() != 3){
			if(Player.GetInstance().progress_chapter < 3){
				GameObject.FindGameObjectWithTag("ButtonManager").GetComponent<ButtonManager>().ShowWarningPanel(3, "通关上一章才能开启本章节!", 0);
				return;
			}
			lmm.InitLevelInfo(3);
			Player.GetInstance().SetChoose_chapter(lmm.GetChooseChapter());
		}
	}
	public void ToChapter4(){
		if(Player.GetInstance().GetChoose_chapter() != 4){
			if(Player.GetInstance().progress_chapter < 4){
				GameObject.FindGameObjectWithTag("ButtonManager").GetComponent<ButtonManager>().ShowWarningPanel(3, "通关上一章才能开启本章节!", 0);
				return;
			}
			lmm.InitLevelInfo(4);
			Player.GetInstance().SetChoose_chapter(lmm.GetChooseChapter());
		}
	}
	public void ToChapter5(){
		if(Player.GetInstance().GetChoose_chapter() != 5){
			if(Player.GetInstance().progress_chapter < 5){
				GameObject.FindGameObjectWithTag("ButtonManager").GetComponent<ButtonManager>().ShowWarningPanel(3, "通关上一章才能开启本章节!", 0);
				return;
			}
			lmm.InitLevelInfo(5);
			Player.GetInstance().SetChoose_chapter(lmm.GetChooseChapter());
		}
	}
	public void ToChapter6(){
		if(Player.GetInstance().GetChoose_chapter() != 6){
			if(Player.GetInstance().progress_chapter < 6){
				GameObject.FindGameObjectWithTag("ButtonManager").GetComponent<ButtonManager>().ShowWarningPanel(3, "通关上一章才能开启本章节!", 0);
				return;
			}
			lmm.InitLevelInfo(6);
			Player.GetInstance().SetChoose_chapter(lmm.GetChooseChapter());
		}
	}
	public void ToChapter7(){
		if(Player.GetInstance().GetChoose_chapter() != 7){
			if(Player.GetInstance().progress_chapter < 7){
				GameObject.FindGameObjectWithTag("ButtonManager").GetComponent<ButtonManager>().ShowWarningPanel(3, "通关上一章才能开启本章节!", 0);
				return;
			}
			lmm.InitLevelInfo(7);
			Player.GetInstance().SetChoose_chapter(lmm.GetChooseChapter());
		}
	}
	public void ToChapter8(){
		if(Player.GetInstance().GetChoose_chapter() != 8){
			if(Player.GetInstance().progress_chapter < 8){
				GameObject.FindGameObjectWithTag("ButtonManager").GetComponent<ButtonManager>().ShowWarningPanel(3, "通关上一章才能开启本章节!", 0);
				return;
			}
			lmm.InitLevelInfo(8);
			Player.GetInstance().SetChoose_chapter(lmm.GetChooseChapter());
		}
	}
	
	
	//内容类型 1:选择框  2:提交框  3:警告框弹出消失
	public void ShowWarningPanel(int type , string content , int hide_type){
		achievement_liveness.SetActive(true);
		warningPanel.SetActive(true);
		if(type == 1){
			warning_select.SetActive(true);
			warning_select.GetComponent<WarningInformation>().UpdateContent(content);
		}
		if(type == 2){
			warning_submit.SetActive(true);
			warning_submit.GetComponent<WarningInformation>().UpdateContent(content);
		}
		if(type == 3){
			warning_float.SetActive(true);
			warning_float.GetComponent<WarningInformation>().UpdateContent(content);
			StartCoroutine(ShowWarningFloatAnim(hide_type));
		}
	}
	
	/// <summary>
	/// The float grows from 0.1 scale by 10 × deltaTime per step until x reaches 1; at 60 fps that
	/// is about 0.167 per step, so six steps. It is then set to exactly 1, held for 1.5 s and
	/// closed. hide_type 0 runs the full HideWarningPanel; 1 closes only the float and
	/// warningPanel, leaving other popups and the layer open; any other value leaves it shown.
	/// </summary>
	IEnumerator ShowWarningFloatAnim(int hide_type){
		Vector3 scale = new Vector3(1,1,1);
		warning_float.transform.localScale = scale * 0.1f;	
		while(true){
			yield return new WaitForSeconds(Time.deltaTime);
			warning_float.transform.localScale = warning_float.transform.localScale + scale * Time.deltaTime * 10;
			if(warning_float.transform.localScale.x >= 1){
				warning_float.transform.localScale = new Vector3(1,1,1);
				yield return new WaitForSeconds(1.5f);
				if(hide_type == 0){
					HideWarningPanel();
				}
				if(hide_type == 1){
					warning_float.SetActive(false);
					warningPanel.SetActive(false);
				}
				
				break;
			}
		}
	}
	
	//隐藏警告框
	public void HideWarningPanel(){
		// Besides the dialogs, this closes the market and VIP panels and the shared layer and
		// clears playerOptions, so any option stored for a pending dialog is lost.
		marketPanel.SetActive(false);
		vipPanel.SetActive(false);
		
		warning_select.SetActive(false);
		warning_submit.SetActive(false);
		warning_float.SetActive(false);
		warningPanel.SetActive(false);
		achievement_liveness.SetActive(false);
		Player.GetInstance().playerOptions.Clear();
	}
	//警告框-选择类型  点击确定后的按钮事件
	public void WarningSelectSubmit(){
		HideWarningPanel();		//隐藏警告框
		ShowMarketPanel();
	}
	
	
	//提交框-点击确定后的按钮事件
	//  1:军械店卖出道具 2:防具店卖出道具
	public void WarningSubmitSubmit(){
		
		// Requires playerOptions to hold option and object, stored before the submit dialog was
		// shown. For option 1, object is cast to ArmsMoveManager and StoreArmsSubmit is called;
		// for option 2, it is cast to DefenseToolMoveManager and StoreDefenseToolSubmit is called.
		// The object is read before the options are cleared, and the clear precedes the submit
		// call, so the callee finds the options empty.
		int option = int.Parse(Player.GetInstance().playerOptions["option"].ToString());
		if(option == 1){
			ArmsMoveManager armsMoveManager = (ArmsMoveManager)Player.GetInstance().playerOptions["object"];
			Player.GetInstance().playerOptions.Clear();
			armsMoveManager.StoreArmsSubmit();
		}
		if(option == 2){
			DefenseToolMoveManager defenseToolMoveManager = (DefenseToolMoveManager)Player.GetInstance().playerOptions["object"];
			Player.GetInstance().playerOptions.Clear();
			defenseToolMoveManager.StoreDefenseToolSubmit();
		}
		
		HideWarningPanel();		//隐藏警告框
	}
	
	
	//成就
	public void ShowAchievementPanel(){
		livenessPanel.SetActive(false);
		marketPanel.SetActive(false);
		achievement_liveness.SetActive(true);
		achievementPanel.SetActive(true);
		// The achievement, liveness and market panels replace one another: each Show method hides
		// the other two first. The list is refreshed through the CreateAchievementPanel on
		// body/Scroll View each time the panel opens.
		achievementPanel.transform.FindChild("body").FindChild("Scroll View").GetComponent<CreateAchievementPanel>().UpdateAllProperties();
	}
	
	/// <summary>
	/// Grows the panel from 0.1 scale by 3 × deltaTime per step and stops at the first step with x
	/// at or above 1, without setting it back to exactly 1. At 60 fps this takes about 18 steps.
	/// </summary>
	IEnumerator ShowAchievementAnim(){
		Vector3 scale = new Vector3(1,1,1);
		achievementPanel.transform.localScale = scale * 0.1f;	
		while(true){
			yield return new WaitForSeconds(Time.deltaTime);
			achievementPanel.transform.localScale = achievementPanel.transform.localScale + scale * Time.deltaTime * 3;
			if(achievementPanel.transform.localScale.x >= 1){
				break;
			}
		}
	}
	
	//活跃度
	public void ShowLivenessPanel(){
		achievementPanel.SetActive(false);
		marketPanel.SetActive(false);
		achievement_liveness.SetActive(true);
		livenessPanel.SetActive(true);
		livenessPanel.transform.FindChild("body").FindChild("Scroll View").GetComponent<CreateLivenessPanel>().UpdateAllProperties();
	}
	
	IEnumerator ShowLivenessAnim(){
		Vector3 scale = new Vector3(1,1,1);
		livenessPanel.transform.localScale = scale * 0.1f;	
		while(true){
			yield return new WaitForSeconds(Time.deltaTime);
			livenessPanel.transform.localScale = livenessPanel.transform.localScale + scale * Time.deltaTime * 3;
			if(livenessPanel.transform.localScale.x >= 1){
				break;
			}
		}
	}
	
	//关闭成就窗口
	public void CloseAchievementPanel(){
		achievementPanel.SetActive(false);
		achievement_liveness.SetActive(false);
	}
	//关闭活跃度窗口
	public void CloseLivenessPanel(){
		livenessPanel.SetActive(false);
		achievement_liveness.SetActive(false);
	}
	
	//黑市
	public void ShowMarketPanel(){
		achievementPanel.SetActive(false);
		livenessPanel.SetActive(false);
		achievement_liveness.SetActive(true);
		marketPanel.SetActive(true);
	}
	//关闭黑市窗口
	public void CloseMarketPanel(){
		achievement_liveness.SetActive(false);
		marketPanel.SetActive(false);
	}
	
	
	
	public void ShowBonusPanel()
	{
		levelPanel.SetActive(false);
		armsPanel.SetActive(false);
		someButtons.SetActive(false);
		bonusPanel.SetActive(true);
	}
	
	
	public void CloseBonusPanel()
	{
		// BonusManager.Stop on the right child runs before the panel is deactivated. Closing
		// returns to the level panel, not the arms panel, whichever was open before
		// ShowBonusPanel.
		bonusPanel.transform.FindChild("right").GetComponent<BonusManager>().Stop();
		bonusPanel.SetActive(false);
		levelPanel.SetActive(true);
        someButtons.SetActive(true);
	}

    //进入主页面
    public void ToPage()
    {
        // Loads scene index 2 synchronously, without the progress animation.
        Application.LoadLevel(2);
    }
	
	public void ShowVipPanel()
	{
		vipPanel.SetActive(true);
		achievement_liveness.SetActive(true);
	}
	
	public void CloseVipPanel()
	{
		vipPanel.SetActive(false);
		achievement_liveness.SetActive(false);
	}
	
	public void ShowGiftPanel()
	{
		giftPanel.SetActive(true);
		achievement_liveness.SetActive(true);
	}
	
	public void CloseGiftPanel()
	{
		giftPanel.SetActive(false);
		achievement_liveness.SetActive(false);
	}
	
	public void ShowLoginPanel()
	{
		Debug.Log("ShowLoginPanel");
		loginPanel.SetActive(true);
		achievement_liveness.SetActive(true);
	}
	
	public void GetLoginAward()
	{
		// The award is claimed through the LoginProperty on body/days. The floating message then
		// closes with hide_type 0, which also hides the shared layer and clears playerOptions.
		loginPanel.transform.FindChild("body").FindChild("days").GetComponent<LoginProperty>().getAward();
		loginPanel.SetActive(false);
		ShowWarningPanel(3, "领取成功", 0);
	}
}
