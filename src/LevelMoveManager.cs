/*
 * Runs a sideways carousel of level cards for one chapter; each card is a TouchMove2 child named
 * level_1 to level_5. InitLevelInfo tags each card with its chapter and level, loads its map and
 * name images, and dims locked levels. It then lays the cards into five slots at x -2.4, -1.2, 0,
 * 1.2 and 2.4 around the centred card. TouchSuccess starts a drag, Update slides the cards while
 * the mouse button is held, and on release Update tells each card which slot to snap to. The
 * centred card drives the LevelProperty panel, the next button, GetChooseChapter and
 * GetChooseLevel.
 */
using UnityEngine;

public class LevelMoveManager : MonoBehaviour {

    /// <summary>
    /// Index i holds the card for level i+1, filled by InitLevelInfo. The drag and snap code treat
    /// index order as left-to-right order.
    /// </summary>
    private TouchMove2[] touchMoves;

    private Camera uiCamera;

    private ChapterSelect cs;

    private GameObject nextButton;

    private LevelProperty lp;

    private Vector3 touchPos;
    private Vector3 beginTouchPos;
    private Vector3 endTouchPos;

    /// <summary>
    /// True from TouchSuccess until the mouse button is released; while it is set, Update drags the
    /// cards.
    /// </summary>
    private bool isTouch = false;

    /// <summary>
    /// Set together with isTouch but cleared only after the release has been turned into snap
    /// targets, so the snap runs once per drag.
    /// </summary>
    private bool isMove = false;

    /// <summary>
    /// Index of the card in the centre slot. It is -1 until InitLevelInfo finds level_1, and the
    /// getters and ShowNextButton index touchMoves with it.
    /// </summary>
    private int centerIndex = -1;

    /// <summary>
    /// Map images, searched by name for each card's bg sprite. The search reads every entry it
    /// passes, so each entry must be assigned.
    /// </summary>
    public Texture2D[] textures = new Texture2D[16];

    /// <summary>
    /// Level name images, looked up by names of the form name_&lt;chapter&gt;_&lt;level&gt;. As
    /// with textures, each entry must be assigned.
    /// </summary>
    public Texture2D[] names = new Texture2D[40];

	// Use this for initialization
	void Start () {
	    // Takes the first camera tagged UICamera; touch positions are converted to world space
	    // through it.
	    foreach (Camera camera in Camera.allCameras)
        {
            if (camera.tag.Equals("UICamera"))
            {
                this.uiCamera = camera;
                break;
            }
        }
        // The next button, the level info panel and the chapter selector are siblings of this
        // object, found by name.
        this.nextButton = this.transform.parent.FindChild("next").gameObject;
        this.lp = this.transform.parent.FindChild("level_info").GetComponent<LevelProperty>();
        this.cs = this.transform.parent.FindChild("chapter").GetComponent<ChapterSelect>();

        // Builds the carousel for the chapter the player last chose, so the chosen level comes up
        // centred.
        InitLevelInfo(Player.GetInstance().GetChoose_chapter());
        // A get_login_award of 0 means today's login reward is still unclaimed;
        // LoginProperty.getAward sets it to 1.
        if (Player.GetInstance().get_login_award == 0)
        {
            GameObject.FindGameObjectWithTag("ButtonManager").GetComponent<ButtonManager>().ShowLoginPanel();
        }
	}

    /// <summary>
    /// Rebuilds the cards for a chapter. It first makes a default layout with level 1 centred.
    /// Then, only if this is the player's chosen chapter, it lays the cards out again around the
    /// chosen level. Last, it syncs the next button to the centred card.
    /// </summary>
    public void InitLevelInfo(int chapter)
    {
        this.cs.ChangeSelect(chapter);
        // One array entry per child; the name checks below put each card at the index of its
        // level.
        int length = this.transform.childCount;
        this.touchMoves = new TouchMove2[length];
        for (int i = 0; i < length; ++i)
        {
            TouchMove2 touchmove = this.transform.GetChild(i).GetComponent<TouchMove2>();
            // Each branch tags a card with its chapter and level, picks its lock colour and puts
            // it in its default slot. Only level 1 goes to the centre, at full size and full
            // alpha.
            if (touchmove.name.Equals("level_1"))
            {
                touchmove.SetChapter(chapter);
                touchmove.SetLevel(1);
                LevelModel levelModel = LevelLoadManager.GetInstance().GetLevelModel(chapter, 1);
                InitLevelColor(touchmove, chapter, 1);
                this.touchMoves[0] = touchmove;
                this.touchMoves[0].transform.position = new Vector3(0.0f, 0.0f, 0.0f);
                this.touchMoves[0].transform.localScale = new Vector3(1, 1, 1);
                Sprite sprite = this.touchMoves[0].transform.FindChild("bg").GetComponent<SpriteRenderer>().sprite;
                // Sprite.Create keeps the old sprite's rect with a centred pivot and swaps only
                // the texture, using the level's map image.
                this.touchMoves[0].transform.FindChild("bg").GetComponent<SpriteRenderer>().sprite = Sprite.Create(GetTextureByName(levelModel.GetMap()), sprite.rect, new Vector2(0.5f, 0.5f));
                Sprite nameSprite = this.touchMoves[0].transform.FindChild("name").GetComponent<SpriteRenderer>().sprite;
                // For chapter 2 this looks up the texture named name_2_1.
                this.touchMoves[0].transform.FindChild("name").GetComponent<SpriteRenderer>().sprite = Sprite.Create(GetNameByName("name_" + chapter + "_1"), nameSprite.rect, new Vector2(0.5f, 0.5f));
                this.touchMoves[0].transform.GetComponent<UISprite>().alpha = 1.0f;
                // This is the default centre until the relayout below. The property panel shows
                // level 1 when its model exists.
                this.centerIndex = 0;
                if (LevelLoadManager.GetInstance().GetLevelModel(chapter, 1) != null)
                {
                    this.lp.UpdateProperty(levelModel);
                }
            }
            if (touchmove.name.Equals("level_2"))
            {
                touchmove.SetChapter(chapter);
                touchmove.SetLevel(2);
                LevelModel levelModel = LevelLoadManager.GetInstance().GetLevelModel(chapter, 2);
                InitLevelColor(touchmove, chapter, 2);
                this.touchMoves[1] = touchmove;
                // Level 2 starts in the right neighbour slot at half size and half alpha.
                this.touchMoves[1].transform.position = new Vector3(1.2f, 0.0f, 0.0f);
                this.touchMoves[1].transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
                Sprite sprite = this.touchMoves[1].transform.FindChild("bg").GetComponent<SpriteRenderer>().sprite;
                this.touchMoves[1].transform.FindChild("bg").GetComponent<SpriteRenderer>().sprite = Sprite.Create(GetTextureByName(levelModel.GetMap()), sprite.rect, new Vector2(0.5f, 0.5f));
                Sprite nameSprite = this.touchMoves[1].transform.FindChild("name").GetComponent<SpriteRenderer>().sprite;
                this.touchMoves[1].transform.FindChild("name").GetComponent<SpriteRenderer>().sprite = Sprite.Create(GetNameByName("name_" + chapter + "_2"), nameSprite.rect, new Vector2(0.5f, 0.5f));
                this.touchMoves[1].transform.GetComponent<UISprite>().alpha = 0.5f;
            }
            if (touchmove.name.Equals("level_3"))
            {
                touchmove.SetChapter(chapter);
                touchmove.SetLevel(3);
                LevelModel levelModel = LevelLoadManager.GetInstance().GetLevelModel(chapter, 3);
                InitLevelColor(touchmove, chapter, 3);
                this.touchMoves[2] = touchmove;
                // Levels 3 to 5 share the far right slot, shrunk to 0.2 and fully transparent, so
                // they stay out of view until a drag brings them in.
                this.touchMoves[2].transform.position = new Vector3(2.4f, 0.0f, 0.0f);
                this.touchMoves[2].transform.localScale = new Vector3(0.2f, 0.2f, 1.0f);
                Sprite sprite = this.touchMoves[2].transform.FindChild("bg").GetComponent<SpriteRenderer>().sprite;
                this.touchMoves[2].transform.FindChild("bg").GetComponent<SpriteRenderer>().sprite = Sprite.Create(GetTextureByName(levelModel.GetMap()), sprite.rect, new Vector2(0.5f, 0.5f));
                Sprite nameSprite = this.touchMoves[2].transform.FindChild("name").GetComponent<SpriteRenderer>().sprite;
                this.touchMoves[2].transform.FindChild("name").GetComponent<SpriteRenderer>().sprite = Sprite.Create(GetNameByName("name_" + chapter + "_3"), nameSprite.rect, new Vector2(0.5f, 0.5f));
                this.touchMoves[2].transform.GetComponent<UISprite>().alpha = 0.0f;
            }
            if (touchmove.name.Equals("level_4"))
            {
                touchmove.SetChapter(chapter);
                touchmove.SetLevel(4);
                LevelModel levelModel = LevelLoadManager.GetInstance().GetLevelModel(chapter, 4);
                InitLevelColor(touchmove, chapter, 4);
                this.touchMoves[3] = touchmove;
                this.touchMoves[3].transform.position = new Vector3(2.4f, 0.0f, 0.0f);
                this.touchMoves[3].transform.localScale = new Vector3(0.2f, 0.2f, 1.0f);
                Sprite sprite = this.touchMoves[3].transform.FindChild("bg").GetComponent<SpriteRenderer>().sprite;
                this.touchMoves[3].transform.FindChild("bg").GetComponent<SpriteRenderer>().sprite = Sprite.Create(GetTextureByName(levelModel.GetMap()), sprite.rect, new Vector2(0.5f, 0.5f));
                Sprite nameSprite = this.touchMoves[3].transform.FindChild("name").GetComponent<SpriteRenderer>().sprite;
                this.touchMoves[3].transform.FindChild("name").GetComponent<SpriteRenderer>().sprite = Sprite.Create(GetNameByName("name_" + chapter + "_4"), nameSprite.rect, new Vector2(0.5f, 0.5f));
                this.touchMoves[3].transform.GetComponent<UISprite>().alpha = 0.0f;
            }
            if (touchmove.name.Equals("level_5"))
            {
                touchmove.SetChapter(chapter);
                touchmove.SetLevel(5);
                LevelModel levelModel = LevelLoadManager.GetInstance().GetLevelModel(chapter, 5);
                InitLevelColor(touchmove, chapter, 5);
                this.touchMoves[4] = touchmove;
                this.touchMoves[4].transform.position = new Vector3(2.4f, 0.0f, 0.0f);
                this.touchMoves[4].transform.localScale = new Vector3(0.2f, 0.2f, 1.0f);
                Sprite sprite = this.touchMoves[4].transform.FindChild("bg").GetComponent<SpriteRenderer>().sprite;
                this.touchMoves[4].transform.FindChild("bg").GetComponent<SpriteRenderer>().sprite = Sprite.Create(GetTextureByName(levelModel.GetMap()), sprite.rect, new Vector2(0.5f, 0.5f));
                Sprite nameSprite = this.touchMoves[4].transform.FindChild("name").GetComponent<SpriteRenderer>().sprite;
                this.touchMoves[4].transform.FindChild("name").GetComponent<SpriteRenderer>().sprite = Sprite.Create(GetNameByName("name_" + chapter + "_5"), nameSprite.rect, new Vector2(0.5f, 0.5f));
                this.touchMoves[4].transform.GetComponent<UISprite>().alpha = 0.0f;
            }
        }
        // Only in the player's chosen chapter are the cards laid out again around the chosen
        // level. The level is 1-based, while card indices are 0-based.
        if (chapter == Player.GetInstance().GetChoose_chapter())
        {
            int level = Player.GetInstance().GetChoose_level();
            Debug.Log("choose_level = " + level);
            // For level 3, index 0 goes to -2.4, index 1 to -1.2, index 2 to the centre, index 3
            // to 1.2 and index 4 to 2.4. For level 1 no card takes the left slots and index 0 is
            // centred.
            for (int i = 0; i < 5; ++i)
            {
                if (i < level - 2)
                {
                    this.touchMoves[i].transform.position = new Vector3(-2.4f, 0.0f, 0.0f);
                    this.touchMoves[i].transform.localScale = new Vector3(0.2f, 0.2f, 1.0f);
                    this.touchMoves[i].transform.GetComponent<UISprite>().alpha = 0.0f;
                }
                if (i == level - 2)
                {
                    this.touchMoves[i].transform.position = new Vector3(-1.2f, 0.0f, 0.0f);
                    this.touchMoves[i].transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
                    this.touchMoves[i].transform.GetComponent<UISprite>().alpha = 0.5f;
                }
                if (i == level - 1)
                {
                    this.touchMoves[i].transform.position = new Vector3(0.0f, 0.0f, 0.0f);
                    this.touchMoves[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    this.touchMoves[i].transform.GetComponent<UISprite>().alpha = 1.0f;
                    // The centred card also updates the property panel and becomes centerIndex.
                    LevelModel levelModel = LevelLoadManager.GetInstance().GetLevelModel(chapter, level);
                    if (LevelLoadManager.GetInstance().GetLevelModel(chapter, 1) != null)
                    {
                        this.lp.UpdateProperty(levelModel);
                    }
                    this.centerIndex = i;
                }
                if (i == level)
                {
                    this.touchMoves[i].transform.position = new Vector3(1.2f, 0.0f, 0.0f);
                    this.touchMoves[i].transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
                    this.touchMoves[i].transform.GetComponent<UISprite>().alpha = 0.5f;
                }
                if (i > level)
                {
                    this.touchMoves[i].transform.position = new Vector3(2.4f, 0.0f, 0.0f);
                    this.touchMoves[i].transform.localScale = new Vector3(0.2f, 0.2f, 1.0f);
                    this.touchMoves[i].transform.GetComponent<UISprite>().alpha = 0.0f;
                }
            }
        }
        // Shows or hides the next button according to whether the centred card is unlocked.
        ShowNextButton();
    }

    /// <summary>
    /// Locked levels are dimmed to 30% grey on the card, its name and its background, and they keep
    /// the next button hidden when centred. Unlocked levels are drawn in full white.
    /// </summary>
    private void InitLevelColor(TouchMove2 touchMove, int chapter, int level)
    {
        // A level is locked when its chapter is past the progress chapter, or when it is in the
        // progress chapter past the progress level. With progress at chapter 2, level 3, chapter 2
        // level 4 is locked and chapter 1 level 5 is not.
        if (chapter > Player.GetInstance().progress_chapter || (chapter == Player.GetInstance().progress_chapter && level > Player.GetInstance().progress_level))
        {
            touchMove.transform.GetComponent<UISprite>().color = new Color(0.3f, 0.3f, 0.3f);
            touchMove.transform.FindChild("name").GetComponent<SpriteRenderer>().color = new Color(0.3f, 0.3f, 0.3f);
            touchMove.transform.FindChild("bg").GetComponent<SpriteRenderer>().color = new Color(0.3f, 0.3f, 0.3f);
            touchMove.SetShowNextButton(false);
        }
        else
        {
            touchMove.transform.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f);
            touchMove.transform.FindChild("name").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f);
            touchMove.transform.FindChild("bg").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f);
            touchMove.SetShowNextButton(true);
        }
    }

    /// <summary>
    /// Starts a drag. The isTouch guard ignores repeated calls until the button is released.
    /// </summary>
    public void TouchSuccess()
    {
        if(!this.isTouch)
        {
            this.isTouch = true;
            this.isMove = true;
            // touchPos is in world space, for frame-to-frame dragging. beginTouchPos stays in
            // screen pixels, for the swipe-distance test on release.
            this.touchPos = uiCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0.0f));
            this.beginTouchPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0.0f);
            // The card sitting exactly at x 0 becomes the centre, so centerIndex follows where the
            // last snap left the cards.
            for (int i = 0; i < this.touchMoves.Length; ++i)
            {
                if (this.touchMoves[i].transform.position.x == 0.0f)
                {
                    this.centerIndex = i;
                }
            }
        }
    }

    // Update is called once per frame
    void Update () {
        // The release is handled within this same frame: isTouch is cleared here, and the snap
        // block below then runs because isMove is still set.
        if(this.isTouch && Input.GetMouseButtonUp(0))
        {
            this.isTouch = false;
            this.endTouchPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0.0f);
        }
        if (this.isTouch)
        {
            // World-space change since the last frame, old position minus new, so a finger moving
            // left gives a positive move.x.
            Vector3 move = this.touchPos - this.uiCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0.0f));
            this.touchPos = uiCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0.0f));
            // Stops a rightward drag once the first card has reached the centre, and a leftward
            // drag once the last card has. That frame's change is dropped, but touchPos has
            // already moved on.
            if (this.touchMoves[0].transform.position.x >= 0.0f && move.x < 0.0f)
            {
                return;
            }
            if (this.touchMoves[this.touchMoves.Length - 1].transform.position.x <= 0.0f && move.x > 0.0f)
            {
                return;
            }
            // Only the centre card and the two on each side move. With five cards and the centre
            // at index 2 that is all of them, and Move keeps each within ±2.4.
            for (int i = 0; i < touchMoves.Length; ++i)
            {
                if (Mathf.Abs(i - this.centerIndex) <= 2)
                {
                    // Cards move by half the pointer change, and Move subtracts it, so the cards
                    // follow the finger.
                    touchMoves[i].Move(move.x / 2);
                }
            }
        }
        if(!this.isTouch && this.isMove)
        {
            // At either end, a swipe toward the missing neighbour counts as a short swipe, so the
            // cards snap back to their slots.
            if(this.centerIndex == 0 && this.endTouchPos.x - this.beginTouchPos.x >= 0.0f)
            {
                this.endTouchPos = this.beginTouchPos;
            }
            if(this.centerIndex == this.touchMoves.Length - 1 && this.endTouchPos.x - this.beginTouchPos.x <= 0.0f)
            {
                this.endTouchPos = this.beginTouchPos;
            }
            // Stays -1 unless the swipe picks a new centre; a short swipe leaves centerIndex and
            // the panel unchanged.
            int backCenterIndex = -1;
            for (int i = 0; i < this.touchMoves.Length; ++i)
            {
                // A swipe of at least 200 screen pixels to the right shifts the cards one slot
                // right, so the left neighbour becomes the centre. With the centre at 2, index 1
                // snaps to 0, index 2 to 1.2, indices 3 and 4 to 2.4, and index 0 to -1.2.
                if (this.endTouchPos.x - this.beginTouchPos.x >= 200.0f)
                {
                    if (i == this.centerIndex - 2)
                    {
                        touchMoves[i].Adjust(-1);
                    }
                    if (i == this.centerIndex - 1)
                    {
                        touchMoves[i].Adjust(0);
                        backCenterIndex = i;
                    }
                    if (i == this.centerIndex)
                    {
                        touchMoves[i].Adjust(1);
                    }
                    if (i == this.centerIndex + 1)
                    {
                        touchMoves[i].Adjust(2);
                    }
                    if (i == this.centerIndex + 2)
                    {
                        touchMoves[i].Adjust(2);
                    }
                }
                // A swipe of at least 200 pixels to the left mirrors this: the right neighbour
                // snaps to the centre, and the cards to its left stack in the far left slot.
                if (this.endTouchPos.x - this.beginTouchPos.x <= -200.0f)
                {
                    if (i == this.centerIndex - 2)
                    {
                        touchMoves[i].Adjust(-2);
                    }
                    if (i == this.centerIndex - 1)
                    {
                        touchMoves[i].Adjust(-2);
                    }
                    if (i == this.centerIndex)
                    {
                        touchMoves[i].Adjust(-1);
                    }
                    if (i == this.centerIndex + 1)
                    {
                        touchMoves[i].Adjust(0);
                        backCenterIndex = i;
                    }
                    if (i == this.centerIndex + 2)
                    {
                        touchMoves[i].Adjust(1);
                    }
                }
                // Anything shorter sends each of the five cards nearest the centre back to the
                // slot it already held.
                if (this.endTouchPos.x - this.beginTouchPos.x > -200.0f && this.endTouchPos.x - this.beginTouchPos.x < 200.0f)
                {
                    if (i == this.centerIndex - 2)
                    {
                        touchMoves[i].Adjust(-2);
                    }
                    if (i == this.centerIndex - 1)
                    {
                        touchMoves[i].Adjust(-1);
                    }
                    if (i == this.centerIndex)
                    {
                        touchMoves[i].Adjust(0);
                    }
                    if (i == this.centerIndex + 1)
                    {
                        touchMoves[i].Adjust(1);
                    }
                    if (i == this.centerIndex + 2)
                    {
                        touchMoves[i].Adjust(2);
                    }
                }
            }
            // After a change of centre, the panel shows the new card's level model (skipped when
            // there is none), and the next button follows its lock state.
            if(backCenterIndex != -1)
            {
                this.centerIndex = backCenterIndex;
                LevelModel levelModel = LevelLoadManager.GetInstance().GetLevelModel(touchMoves[backCenterIndex].GetChapter(), touchMoves[backCenterIndex].GetLevel());
                if (levelModel != null)
                {
                    this.lp.UpdateProperty(levelModel);
                }
                ShowNextButton();
            }
            
            // Clearing this ends the snap, so it does not repeat on the next frame.
            this.isMove = false;
        }
	}

    /// <summary>
    /// Both getters read the centred card, so they only work once centerIndex has been set.
    /// </summary>
    public int GetChooseChapter()
    {
        return touchMoves[centerIndex].GetChapter();
    }

    public int GetChooseLevel()
    {
        return touchMoves[centerIndex].GetLevel();
    }

    /// <summary>
    /// Needs centerIndex to be set; the flag comes from InitLevelColor.
    /// </summary>
    public void ShowNextButton()
    {
        this.nextButton.SetActive(touchMoves[centerIndex].GetShowNextButton());
    }

    /// <summary>
    /// Linear search that returns the first texture whose name matches exactly, or null if none
    /// does.
    /// </summary>
    private Texture2D GetTextureByName(string name)
    {
        foreach(Texture2D texture in this.textures)
        {
            if(texture.name.Equals(name))
            {
                return texture;
            }
        }
        return null;
    }

    /// <summary>
    /// The same search as GetTextureByName, over the name images.
    /// </summary>
    private Texture2D GetNameByName(string name)
    {
        foreach (Texture2D texture in this.names)
        {
            if (texture.name.Equals(name))
            {
                return texture;
            }
        }
        return null;
    }
}
