/*
 * Switches shop tabs: each Show method activates one of the arms, tool and defence panels and
 * hides the other two. Start hides ty_gift when the vip level is 1 or 3.
 */
using UnityEngine;

public class BodyChangeHandler : MonoBehaviour {

	public GameObject arms_info;
	public GameObject tool_info;
	public GameObject defense_info;
    public GameObject ty_gift;

	// Use this for initialization
	void Start () {
        if (Player.GetInstance().vip_level == 1 || Player.GetInstance().vip_level == 3)
        {
            ty_gift.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void ShowArmsInfo(){
		tool_info.SetActive(false);
		defense_info.SetActive(false);
		arms_info.SetActive(true);
	}
	public void ShowToolInfo(){
		arms_info.SetActive(false);
		defense_info.SetActive(false);
		tool_info.SetActive(true);
	}
	public void ShowDefenseInfo(){
		tool_info.SetActive(false);
		arms_info.SetActive(false);
		defense_info.SetActive(true);
	}
}
