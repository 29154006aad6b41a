/*
 * Fills four child shop entries with fixed display values at startup: each child named goods_1 to
 * goods_4 gets its own GoodsModel, handed to its GoodsProperty, which writes the numbers into its
 * labels. GoodsModel only carries the four integers.
 */
using UnityEngine;

public class GoodsManager : MonoBehaviour {

	private Transform selfTran;
	private GameObject goods_1;
	private GameObject goods_2;
	private GameObject goods_3;
	private GameObject goods_4;

	// Use this for initialization
	void Start () {
		// selfTran doubles as the initialized flag, so Init runs at most once.
		if(selfTran==null){
			Init ();
		}
	}

	void Init(){
		selfTran = transform;
		goods_1=selfTran.FindChild("goods_1").gameObject;
		// Arguments are id, money, price and award, in GoodsModel's constructor order.
		goods_1.GetComponent<GoodsProperty> ().SetGoodsModel(new GoodsModel(1,100000,10,20000));
		
		goods_2=selfTran.FindChild("goods_2").gameObject;
		goods_2.GetComponent<GoodsProperty> ().SetGoodsModel(new GoodsModel(2,80000,8,10000));

		goods_3=selfTran.FindChild("goods_3").gameObject;
		goods_3.GetComponent<GoodsProperty> ().SetGoodsModel(new GoodsModel(3,40000,4,5000));

		goods_4=selfTran.FindChild("goods_4").gameObject;
		goods_4.GetComponent<GoodsProperty> ().SetGoodsModel(new GoodsModel(4,20000,2,0));

	}

	// Update is called once per frame
	void Update () {
	
	}

}

public class GoodsModel{
	public int id;
	public int money;
	public int price;
	public int award;
	public GoodsModel(int _id,int _moeny,int _price,int _award){
		this.id = _id;
		this.money = _moeny;
		this.price = _price;
		this.award = _award;
	}	
}
