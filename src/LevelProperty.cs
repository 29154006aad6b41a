/*
 * Fills the level info panel from a LevelModel: the intro text, the recommended weapon icon and up
 * to two recommended tool icons. The child widgets are found on first use, in Start or in
 * UpdateProperty, whichever runs first.
 */
using UnityEngine;

public class LevelProperty : MonoBehaviour {

    private Transform selfTran;

    private UILabel intro;
    private QuestLabelAnim qla;
    private UISprite arms;
    private UISprite tool_1;
    private UISprite tool_2;

	// Use this for initialization
	void Start () {
        if(this.selfTran == null)
        {
            InitLevelProperty();
        }
	}

    /// <summary>
    /// Finds the intro label, its QuestLabelAnim and the three icon sprites by child path. A
    /// non-null selfTran marks this as done.
    /// </summary>
    private void InitLevelProperty()
    {
        this.selfTran = transform;
        this.intro = this.selfTran.FindChild("intro").GetComponent<UILabel>();
        this.qla = this.intro.transform.GetComponent<QuestLabelAnim>();
        this.arms = this.selfTran.FindChild("bgtj").FindChild("arms").GetComponent<UISprite>();
        this.tool_1 = this.selfTran.FindChild("tool_1").FindChild("tool").GetComponent<UISprite>();
        this.tool_2 = this.selfTran.FindChild("tool_2").FindChild("tool").GetComponent<UISprite>();
    }

    // Update is called once per frame
    void Update () {
		
	}

    /// <summary>
    /// May run before Start, so it initialises on demand.
    /// </summary>
    public void UpdateProperty(LevelModel levelModel)
    {
        if(this.selfTran == null)
        {
            InitLevelProperty();
        }
        this.intro.text = levelModel.GetIntro();
        this.qla.InitLabelPosition();
        // The gun id picks a sprite named arms_<id>.
        this.arms.spriteName = "arms_" + levelModel.GetRecomment_gun();
        // A tool id of 0 hides the slot through alpha and leaves its old sprite name in place; an
        // id of 3 would show recommend_tool_3.
        if (levelModel.GetRecommend_tool_1() == 0)
        {
            this.tool_1.alpha = 0.0f;
        }
        else
        {
            this.tool_1.alpha = 1.0f;
            this.tool_1.spriteName = "recommend_tool_" + levelModel.GetRecommend_tool_1();
        }
        if (levelModel.GetRecommend_tool_2() == 0)
        {
            this.tool_2.alpha = 0.0f;
        }
        else
        {
            this.tool_2.alpha = 1.0f;
            this.tool_2.spriteName = "recommend_tool_" + levelModel.GetRecommend_tool_2();
        }
    }
    
}
