/*
 * Animates a UILabel from the amount it shows to the player's current money. A rise plays a sound
 * and counts up step by step in a coroutine, while a fall is shown at once. Start must have
 * fetched the label before AddMoney is called.
 */
using UnityEngine;
using System.Collections;

public class AddMoneyAnim : MonoBehaviour {
	
	public AudioSource audioSource;
	public AudioClip money_sound;
	private UILabel money_label ;
	// Use this for initialization
	void Start () {
        money_label = this.transform.GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void AddMoney(){
        StartCoroutine(AddAnim());
	}
	
	IEnumerator AddAnim(){
        // The label text must parse as a long or long.Parse throws; when the amount is unchanged,
        // neither branch runs and nothing happens.
        long last_money = long.Parse(money_label.text);//原来的钱数
        long add_money = Player.GetInstance().money - last_money;//增长的钱数
		if(add_money < 0){
			money_label.text = Player.GetInstance().money.ToString();
			yield return new WaitForSeconds(0.1f);
		}if(add_money > 0){
            audioSource.PlayOneShot(money_sound);
            // Above 15 the rise is split into 15 steps, and multiplying before dividing makes step
            // 15 land exactly on the total: 100 to 400 shows 120, 140, … 400, 0.06 s apart. Up to
            // 15, it counts one unit per step.
            if (add_money > 15)
            {
                for (int i = 1; i <= 15; i++)
                {
                    money_label.text = (last_money + i * add_money / 15).ToString();
                    yield return new WaitForSeconds(0.06f);
                }
            }
            else
            {
                for (int i = 1; i <= add_money; i++)
                {
                    money_label.text = (last_money + i).ToString();
                    yield return new WaitForSeconds(0.06f);
                }
            }
		}
	}
}
