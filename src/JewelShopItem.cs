/*
 * One jewel shop entry: InitJewelShopItem reads the type, quantity and price for a jewel id from
 * JewelShopData and shows them. A click shows a waiting overlay, starts a payment through
 * PayManage with JewelBuyCallBack and sends a purchase event. The callback credits jewels only
 * when the result is "Success". It sends a success or failure event and hides the overlay in
 * either case.
 */
using UnityEngine;

public class JewelShopItem : MonoBehaviour {
	public tk2dSprite ShopType;
	public GameObject Num;
	public GameObject CostNum;
	
	[HideInInspector]
	public int JewelId;
	[HideInInspector]
	public UIControl UIControlScript;
	
	private string ShopTypeStr;
	private int NumCount;
	private int CostNumCount;
	
	/// <summary>
	/// UIControlScript must be assigned before the item is clicked, because both the click and the
	/// callback use it.
	/// </summary>
	public void InitJewelShopItem(int jewelId)
	{
		JewelId = jewelId;
		SetShopType(JewelShopData.Instance.GetShopType(JewelId));
		SetNum(JewelShopData.Instance.GetNum(JewelId));
		SetCostNum(JewelShopData.Instance.GetCostNum(JewelId));
	}
	
	public void SetShopType(string type)
	{
		ShopTypeStr = type;
		if(type.CompareTo("Jewel")==0)
		{
			ShopType.SetSprite("jewel");
		}
		else
		{
			ShopType.SetSprite("golden");
		}
	}
	
	/// <summary>
	/// The quantity must parse as an integer; the parsed value is what gets credited and reported.
	/// </summary>
	public void SetNum(string num)
	{
		NumCount = int.Parse(num);
		Num.GetComponent<TextMesh>().text = "x"+num;
		Num.GetComponent<TextLayer>().ApplySortingOrder();
	}
	
	public void SetCostNum(string num)
	{
		CostNumCount = int.Parse(num);
		CostNum.GetComponent<TextMesh>().text = num;
		CostNum.GetComponent<TextLayer>().ApplySortingOrder();
	}
	
	private void JewelShopItemOnClick()
	{
		AudioManger.Instance.Play("ButtonClick");
		UIControlScript.ShowWaitLoading();
		// The purchase event is sent as soon as the payment starts, before its result is known.
		PayManage.Instance.Pay(JewelId,JewelBuyCallBack);
		CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Purchase_Jewel,
			new string[]{"数量",NumCount.ToString(),
			"花费",CostNumCount.ToString()});
	}
	
	private void JewelBuyCallBack(string result)
	{
		// Any result other than exactly "Success" is treated as a failure.
		if(result.CompareTo("Success")==0)
		{
			LogCat.Log("Success"+NumCount);
			// The player is credited NumCount, the quantity parsed in SetNum.
			PlayerData.Instance.AddJewelByBuy(NumCount);
			CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Pay_Success,
				new string[]{"数量",NumCount.ToString(),
				"花费",CostNumCount.ToString()});
		}
		else
		{
			LogCat.Log("Fail"+NumCount);
			CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Pay_Fail,
				new string[]{"数量",NumCount.ToString(),
				"花费",CostNumCount.ToString()});
		}
		UIControlScript.HideWaitLoading();
	}
}
