/*
 * Shows one shop entry's money, award and price by writing a GoodsModel's numbers into three
 * labels found under this object.
 */
using UnityEngine;

public class GoodsProperty : MonoBehaviour {

	private Transform selfTran;
	private GoodsModel goodsModel;
	private UILabel money;
	private UILabel award;
	private UILabel price;
	
	// Use this for initialization
	void Start () {
		if(selfTran==null){
			Init ();
		}
	}
	
	void Init(){
		selfTran = transform;
		money=selfTran.FindChild("money").GetComponent<UILabel>();
		award=selfTran.FindChild("award").FindChild("Label").GetComponent<UILabel>();
		price=selfTran.FindChild("price").FindChild("Label").GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetGoodsModel(GoodsModel _goodsModel){
		// A caller's Start can run before this object's Start, so labels are looked up here on
		// first use; selfTran stays null until Init has run.
		if ( selfTran == null) {
				Init ();
		}
		goodsModel = _goodsModel;
		money.text = goodsModel.money.ToString ();
		award.text = goodsModel.award.ToString ();
		price.text = goodsModel.price.ToString ();
	}
}
