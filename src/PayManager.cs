/*
 * Holds the fixed catalogue of eight purchasable goods and answers lookups by goods id, including
 * building the order string passed to the payment call. The table is filled in the private
 * constructor, so it is only populated once GetInstance has run. Every accessor is an instance
 * method, which forces that order.
 */
using UnityEngine;

public class PayManager {

	private static PayManager instance;

	/// <summary>
	/// Indexed by goods_id - 1, so valid ids run 1 to 8; any other id throws
	/// IndexOutOfRangeException.
	/// </summary>
	private static PayInformation[] payInfos = new PayInformation[8];

	private static string app_name;

	private static string app_id;

	private static string app_key;

	private class PayInformation{
		public string paycode;
		public string order_id;
		public string goods_name;
		public string goods_price;
		public string goods_desc;
		//物品的类型，1:钞票，2：物品，3：特权礼包，4：vip卡
		public int pay_type;
		//物品的数量
		public int num;
		public PayInformation(string _paycode,string _order_id,string _goods_name,string _goods_price,string _goods_desc,int _pay_type,int _num){
			paycode = _paycode;
			order_id = _order_id;
			goods_name = _goods_name;
			goods_price = _goods_price;
			goods_desc = _goods_desc;
			pay_type = _pay_type;
			num = _num;
		}
	}

	private PayManager(){
		app_name = "绝命狙击";
		app_id = "YOUR_APP_ID";
		app_key = "YOUR_APP_KEY";
		// Arguments are paycode, order id, name, price, description, pay type and quantity; the
		// type 4 and type 2 entries carry quantity 0.
		payInfos [0] = new PayInformation ("1", "YOUR_ORDER_ID_01", "特惠礼包", "1", "限时特惠礼包，获得5000钞票。",3,5000);
		payInfos [1] = new PayInformation ("2", "YOUR_ORDER_ID_02", "VIP尊享", "600", "登陆奖励双倍领取、任务奖励+50%、呼叫支援X1、医疗包X3", 4, 0);
		payInfos [2] = new PayInformation ("3", "YOUR_ORDER_ID_03", "钞票20000", "200", "钞票20000", 1, 20000);
		payInfos [3] = new PayInformation ("4", "YOUR_ORDER_ID_04", "钞票45000", "400", "钞票45000", 1, 45000);
		payInfos [4] = new PayInformation ("5", "YOUR_ORDER_ID_05", "钞票90000", "800", "钞票90000", 1, 90000);
		payInfos [5] = new PayInformation ("6", "YOUR_ORDER_ID_06", "钞票120000", "1000", "钞票120000", 1, 120000);
		payInfos [6] = new PayInformation ("7", "YOUR_ORDER_ID_07", "钞票300000", "2000", "钞票300000", 1, 300000);
		payInfos [7] = new PayInformation ("8", "YOUR_ORDER_ID_08", "复活", "200", "任务失败时可继续任务并增加30秒任务时间，血量全满", 2, 0);
	}

	public static PayManager GetInstance(){
		if(instance ==null){
			instance = new PayManager();
		} 
		return instance;
	}

	public string InitOrder(int goods_id){
		PayInformation payInformation =payInfos [goods_id - 1];
		// Values are joined as-is with no encoding; for goods_id 1 the result starts
		// "paycode1=1&appid=1&uid=0&channel=0&goodsName=", followed by the name, price and
		// description.
		string paycode = "paycode1="+payInformation.paycode+"&";
		paycode+="appid="+1+"&uid="+0+"&";
		paycode+="channel="+0+"&";
		paycode=paycode+"goodsName="+payInformation.goods_name+"&";
		paycode=paycode+"goodsPrice="+payInformation.goods_price+"&";
		paycode=paycode+"goodsDesc="+payInformation.goods_desc;
		return paycode;
	}

	public int GetNum(int goods_id){
		return payInfos [goods_id - 1].num;
	}

	public int GetPayType(int goods_id){
		return payInfos [goods_id - 1].pay_type;
	}
	public int GetPrice(int goods_id){
		// Price is stored as text and parsed on each call; goods_id 2 yields 600.
		return int.Parse(payInfos [goods_id - 1].goods_price);
	}
}
