/*
 * Moves one carousel card along x and scales it by its distance from the centre. Move follows a
 * drag step, kept within ±2.4. Adjust starts a coroutine that glides the card to one of five
 * slots, fading it with distance and setting its draw depth on arrival. The card also carries the
 * chapter, level and next-button flag that LevelMoveManager sets and reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TouchMove2 : MonoBehaviour
{

    /// <summary>
    /// Cached in Start. Move and Adjust use it, so they need Start to have run.
    /// </summary>
    private Transform selfTran;

    private Camera uiCamera;

    private UISprite background;

    private UISprite name;

    private int chapter;
    private int level;

    private bool showNextButton = false;

    /// <summary>
    /// size is the scale at x 0; speed is the glide rate in world units per second.
    /// </summary>
    private float size = 1;
    private float speed = 10;
    // Use this for initialization
    void Start()
    {
        this.selfTran = transform;
        foreach(Camera camera in Camera.allCameras)
        {
            if (camera.tag.Equals("UICamera"))
            {
                this.uiCamera = camera;
                break;
            }
        }
        this.background = transform.GetComponent<UISprite>();
        this.name = selfTran.FindChild("name").GetComponent<UISprite>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The card moves by -pos_x and is then scaled down by 0.5 for every 1.2 units from the centre:
    /// x 1.2 gives 0.5, and x 2.4 gives 0, which is raised to the 0.2 floor. Alpha is not changed
    /// here.
    /// </summary>
    public void Move(float pos_x)
    {
        // Clamps the target to ±2.4.
        float next = this.selfTran.position.x - pos_x;
        if(next > 2.4f)
        {
            next = 2.4f;
        }
        if(next < -2.4f)
        {
            next = -2.4f;
        }
        this.selfTran.position = new Vector3(next, this.selfTran.position.y, 0.0f);
        float scale = this.size - 0.5f * Mathf.Abs(this.selfTran.position.x) / 1.2f;
        if (scale < 0.2f)
        {
            scale = 0.2f;
        }
        this.selfTran.localScale = new Vector3(scale, scale, 1.0f);
    }

    /// <summary>
    /// Slot ids -2 to 2 map to x -2.4, -1.2, 0, 1.2 and 2.4; any other id targets 0.
    /// </summary>
    public void Adjust(int id)
    {
        StartCoroutine(AdjustRun(id));
    }

    IEnumerator AdjustRun(int id)
    {
        float next_x = 0;
        if(id == -2)
        {
            next_x = -2.4f;
        }
        if(id == -1)
        {
            next_x = -1.2f;
        }
        if(id == 0)
        {
            next_x = 0.0f;
        }
        if(id == 1)
        {
            next_x = 1.2f;
        }
        if(id == 2)
        {
            next_x = 2.4f;
        }
        while(true)
        {
            // Each step covers speed times deltaTime but no more than the remaining gap, so the
            // card does not overshoot the slot.
            if(this.selfTran.position.x - next_x > 0)
            {
                float move_dest = this.selfTran.position.x - Mathf.Min(this.speed * Time.deltaTime, this.selfTran.position.x - next_x);
                this.selfTran.position = new Vector3(move_dest, this.selfTran.position.y, 0.0f);
                float scale = this.size - 0.5f * Mathf.Abs(this.selfTran.position.x) / 1.2f;
                if(scale < 0.2f)
                {
                    scale = 0.2f;
                }
                this.selfTran.localScale = new Vector3(scale, scale, 1.0f);
                // Alpha falls linearly with distance: 1 at the centre, 0.5 at ±1.2 and 0 at ±2.4.
                this.background.alpha = 1 - Mathf.Abs(this.selfTran.position.x) / 2.4f;
            }
            if (this.selfTran.position.x - next_x < 0)
            {
                float move_dest = this.selfTran.position.x + Mathf.Min(this.speed * Time.deltaTime, next_x - this.selfTran.position.x);
                this.selfTran.position = new Vector3(move_dest, this.selfTran.position.y, 0.0f);
                float scale = this.size - 0.5f * Mathf.Abs(this.selfTran.position.x) / 1.2f;
                if (scale < 0.2f)
                {
                    scale = 0.2f;
                }
                this.selfTran.localScale = new Vector3(scale, scale, 1.0f);
                this.background.alpha = 1 - Mathf.Abs(this.selfTran.position.x) / 2.4f;
            }
            // Stops once the card is within 0.01 of the target.
            if(Mathf.Abs(this.selfTran.position.x - next_x) <= 0.01f)
            {
                break;
            }
            // Waits about one frame between steps.
            yield return new WaitForSeconds(Time.deltaTime);
        }
        // Draw depth after snapping: the centre card is drawn on top (6), the neighbours at ±1.2
        // get 5, and all others 4.
        if(Mathf.Abs(this.selfTran.position.x) < 0.2f)
        {
            this.background.depth = 6;
        }
        else if(Mathf.Abs(this.selfTran.position.x) > 1.1f && Mathf.Abs(this.selfTran.position.x) < 1.3f)
        {
            this.background.depth = 5;
        }
        else
        {
            this.background.depth = 4;
        }
    }

    public void SetChapter(int _chapter)
    {
        this.chapter = _chapter;
    }

    public int GetChapter()
    {
        return this.chapter;
    }

    public void SetLevel(int _level)
    {
        this.level = _level;
    }

    public int GetLevel()
    {
        return this.level;
    }

    public void SetShowNextButton(bool _showNextButton)
    {
        this.showNextButton = _showNextButton;
    }

    public bool GetShowNextButton()
    {
        return this.showNextButton;
    }
}
