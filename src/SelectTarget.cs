/*
 * Drives the fight background. A tap toggles a zoom about the pointed spot, a joystick drag pans
 * the view, and a wall object slides up or down. SetBackground debounces taps with touchTime,
 * which Update counts down, and chooses BigerBackground or ResetBackground by isBiger.
 * BeginTouchMove starts TouchMove, which runs until EndTouchMove clears touchMove; each pass moves
 * the knob and the background by the pointer's movement. ShowWall and HideWall run the wall
 * coroutines and clear canBiger, which blocks zooming until the wall is fully down again.
 */
using UnityEngine;
using System.Collections;

public class SelectTarget : MonoBehaviour
{

    private Transform selfTran;

    private Camera mainCamera;
    public Camera uiCamera;


    private GameObject sight;
    private GameObject moveButton;
    private FightManager fightManager;

    /// <summary>
    /// Set as soon as a zoom starts; BigerAnimation stops early once it is cleared.
    /// </summary>
    private bool isBiger = false;

    private bool canBiger = true;

    /// <summary>
    /// The unzoomed scale, which ResetBackground restores.
    /// </summary>
    private Vector3 normalScale;

    /// <summary>
    /// Final zoom factor relative to normalScale. BackgroundMove clamps panning only for 4 and 8.
    /// </summary>
    private int scaleRate = 4;
    private float touchTime = 0;
    private bool touchMove = false;

    private Vector3 touchPos;

    private GameObject wall;
    private bool showWall = false;
    private bool hideWall = false;

    public AudioSource audioSource;
    public AudioClip sign_biger;

    // Use this for initialization
    void Start()
    {
        selfTran = transform;
        normalScale = selfTran.localScale;
        mainCamera = Camera.main;
        fightManager = mainCamera.GetComponent<FightManager>();
        sight = GameObject.FindGameObjectWithTag("Sight");
        moveButton = sight.transform.FindChild("moveController").FindChild("button").gameObject;
        wall = GameObject.FindGameObjectWithTag("Wall");
        sight.SetActive(false);

        touchPos = new Vector3(0, 0, 0);
    }

    public void SetScaleRate(int _scaleRate)
    {
        scaleRate = _scaleRate;
    }

    // Update is called once per frame
    void Update()
    {
        if (touchTime > 0)
        {
            touchTime -= Time.deltaTime;
        }
    }

    public void ShowBackgound()
    {
        if (isBiger)
        {
            ResetBackground();
        }
    }

    public void SetBackground()
    {
        if (touchTime <= 0)
        {
            // Added before the checks below, so a tap ignored for a drag or a wrong touch count
            // still starts the 0.2 s cool-down. Example: taps at 0 s and 0.1 s toggle once, and a
            // tap at about 0.25 s toggles again.
            touchTime += 0.2f;

            if (Application.platform == RuntimePlatform.Android)
            {
                // On Android, a tap counts only while exactly one finger is down.
                if (Input.touchCount == 1)
                {
                    if (touchMove)
                    {
                        return;
                    }

                    if (!isBiger)
                    {
                        BigerBackground();
                    }
                    else
                    {
                        ResetBackground();
                    }
                }

            }
            else
            {
                if (touchMove)
                {
                    return;
                }
                if (!isBiger)
                {
                    BigerBackground();
                }
                else
                {
                    ResetBackground();
                }

            }
        }
    }

    /// <summary>
    /// Undoes the zoom, also one still animating: clearing isBiger ends BigerAnimation.
    /// </summary>
    private void ResetBackground()
    {

        selfTran.localScale = normalScale;

        selfTran.position = new Vector3(0, 0, 0);

        sight.SetActive(false);

        isBiger = false;
    }

    private void BigerBackground()
    {
        if (canBiger)
        {
            // StartCoroutine runs BigerAnimation up to its first yield at once. isBiger is set
            // true below, before the coroutine first checks it after that yield, so the animation
            // is not cut short.
            StartCoroutine(BigerAnimation());

            sight.SetActive(true);

            isBiger = true;
        }
    }

    IEnumerator BigerAnimation()
    {
        audioSource.PlayOneShot(sign_biger);
        Vector3 pointPos = mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));

        // Ten equal steps grow the scale from s to s·scaleRate. Example: s = 1 and scaleRate 4
        // give steps of 0.3 and a final scale of 4.
        float scale = selfTran.localScale.x * (scaleRate - 1) / 10;

        for (int i = 0; i < 10; i++)
        {

            selfTran.localScale = new Vector3(selfTran.localScale.x + scale, selfTran.localScale.y + scale, 1);

            // Over ten steps, the background shifts by -pointPos·scaleRate. Example: pointPos.x =
            // 1 and scaleRate 4 move x by -0.4 per step, -4 in all.
            selfTran.position = new Vector3(selfTran.position.x - pointPos.x * scaleRate / 10,
                                        selfTran.position.y - pointPos.y * scaleRate / 10, 0);

            yield return new WaitForSeconds(0.002f);
            if (!isBiger)
            {
                yield break;
            }
        }

        // Reached only if all ten steps finish with isBiger still true.
        fightManager.ShowTargetInSmallMap();
    }

    public void BeginTouchMove()
    {
        touchMove = true;
        // Start point for TouchMove's first delta. TouchMove then replaces it after each move, so
        // every delta is relative to the previous pass.
        touchPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        StartCoroutine(TouchMove());
    }

    public void EndTouchMove()
    {
        touchMove = false;
        moveButton.transform.localPosition = new Vector3(0, 0, 0);
    }

    IEnumerator TouchMove()
    {
        while (touchMove)
        {

            float add_x = 0;
            float add_y = 0;
            Vector3 mousePos = new Vector3();
            if (Application.platform == RuntimePlatform.Android)
            {
                mousePos = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0);
            }
            else
            {
                mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
            }
            if ((mousePos.x - touchPos.x) != 0 || (mousePos.y - touchPos.y) != 0)
            {
                Vector3 localPos = moveButton.transform.localPosition;

                // The knob moves by the same screen-space delta as the pointer, converted through
                // uiCamera.
                Vector3 moveButtonPos = uiCamera.WorldToScreenPoint(moveButton.transform.position);
                float x = mousePos.x - touchPos.x + moveButtonPos.x;
                float y = mousePos.y - touchPos.y + moveButtonPos.y;

                Vector3 buttonNextPos = uiCamera.ScreenToWorldPoint(new Vector3(x, y, 0));
                buttonNextPos.z = 0;

                moveButton.transform.position = buttonNextPos;
                // Keeps the knob within 20 local units of its centre. A step that would leave that
                // radius is undone, but the background below still pans.
                if (Vector3.Distance(moveButton.transform.localPosition, new Vector3(0, 0, 0)) > 20)
                {
                    moveButton.transform.localPosition = localPos;
                }


                add_x = mousePos.x - touchPos.x;
                add_y = mousePos.y - touchPos.y;
                touchPos.x = mousePos.x;
                touchPos.y = mousePos.y;
                BackgroundMove(add_x, add_y);
            }

            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    private void BackgroundMove(float x, float y)
    {

        // The background moves against the pointer, scaled by frame time. Example: a delta of 10
        // with Time.deltaTime 0.02 shifts x by -0.08.
        float x1 = selfTran.position.x - x * Time.deltaTime * 0.4f;
        float y1 = selfTran.position.y - y * Time.deltaTime * 0.4f;
        // At scaleRate 4, the position is held within ±13.68 on x and ±7.28 on y. At 8 it is held
        // within ±28.8 and ±16. Any other rate is left unclamped.
        if (scaleRate == 4)
        {
            if (x1 < (-3.42f * scaleRate))
            {
                x1 = -3.42f * scaleRate;
            }
            if (x1 > (3.42f * scaleRate))
            {
                x1 = 3.42f * scaleRate;
            }
            if (y1 < (-1.82f * scaleRate))
            {
                y1 = -1.82f * scaleRate;
            }
            if (y1 > (1.82f * scaleRate))
            {
                y1 = 1.82f * scaleRate;
            }
        }

        if (scaleRate == 8)
        {
            if (x1 < (-3.6f * scaleRate))
            {
                x1 = -3.6f * scaleRate;
            }
            if (x1 > (3.6f * scaleRate))
            {
                x1 = 3.6f * scaleRate;
            }
            if (y1 < (-2.0f * scaleRate))
            {
                y1 = -2.0f * scaleRate;
            }
            if (y1 > (2.0f * scaleRate))
            {
                y1 = 2.0f * scaleRate;
            }
        }

        selfTran.position = new Vector3(x1, y1, selfTran.position.z);
        fightManager.MoveSignInSmallMap();
    }

    public void BackgroundMoveToPosition(float x, float y)
    {
        // Splits the offset into 20 equal steps 0.05 s apart, so the move takes about a second. It
        // is relative to the current position. Example: x = 4 gives steps of 0.2.
        float x1 = x / 20;
        float y1 = y / 20;
        StartCoroutine(BackgroundMoveToPositionAnim(x1, y1));
    }

    IEnumerator BackgroundMoveToPositionAnim(float x, float y)
    {
        for (int i = 0; i < 20; i++)
        {
            selfTran.position = new Vector3(selfTran.position.x + x, selfTran.position.y + y, 1);
            yield return new WaitForSeconds(0.05f);
        }
    }


    public void ShowWall()
    {

        // Zooming stays blocked while the wall is up or moving, and the same false is passed to
        // fightManager.UpdateCanDecHp.
        canBiger = false;
        fightManager.UpdateCanDecHp(canBiger);
        fightManager.UpdatePersonState(2);
        // Clearing hideWall makes a lowering in progress stop at its next pass.
        hideWall = false;
        showWall = true;
        StartCoroutine(ShowWallHandler());
    }

    IEnumerator ShowWallHandler()
    {
        // Rises at 6 units per second until y reaches -0.36.
        while (showWall && wall.transform.position.y < -0.36f)
        {
            wall.transform.position = new Vector3(wall.transform.position.x, wall.transform.position.y + Time.deltaTime * 6, 0);
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    public void HideWall()
    {
        if (showWall)
        {

            canBiger = false;
            fightManager.UpdateCanDecHp(canBiger);
            fightManager.UpdatePersonState(1);
            showWall = false;
            hideWall = true;
            StartCoroutine(HideWallHandler());
        }
    }

    IEnumerator HideWallHandler()
    {
        while (hideWall && wall.transform.position.y > -1.8)
        {
            wall.transform.position = new Vector3(wall.transform.position.x, wall.transform.position.y - Time.deltaTime * 6, 0);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        // If ShowWall interrupted the lowering, the wall is still above -1.8, so canBiger stays
        // false.
        if (wall.transform.position.y <= -1.8)
        {

            canBiger = true;
            fightManager.UpdateCanDecHp(canBiger);
        }
    }

}
