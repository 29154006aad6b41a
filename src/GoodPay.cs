/*
 * Lets UI callbacks start purchases: each method asks the PayHandler on the main camera to begin
 * one, passing its own fixed code and this object.
 */
using UnityEngine;

public class GoodPay : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// The PayHandler is looked up again on every call; it is not cached.
    /// </summary>
    public void PayGoods_1()
    {
        Camera.main.GetComponent<PayHandler>().CallActivity(6, this.gameObject);
    }

    public void PayGoods_2()
    {
        Camera.main.GetComponent<PayHandler>().CallActivity(5, this.gameObject);
    }

    public void PayGoods_3()
    {
        Camera.main.GetComponent<PayHandler>().CallActivity(4, this.gameObject);
    }

    public void PayGoods_4()
    {
        Camera.main.GetComponent<PayHandler>().CallActivity(3, this.gameObject);
    }

    public void PayGoods_xsqg()
    {
        Camera.main.GetComponent<PayHandler>().CallActivity(7, this.gameObject);
    }
}
