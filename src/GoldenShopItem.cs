/*
 * One row of the gold shop. InitGoldenShopItem reads four string fields for its id from
 * GoldenShopData and passes each to a setter. The setters pick the sprites, write the TextMesh
 * texts and keep the parsed counts. GoldenShopItemOnClick later uses those counts to spend jewels
 * for gold, so Init must run before a click.
 */
using UnityEngine;

public class GoldenShopItem : MonoBehaviour
{
    public tk2dSprite ShopType;  //商店物品类型（金币 or 钻石）
    public GameObject Num;  //能得到的东西 的  数量
    public tk2dSprite ChangeType;  //兑换类型   金币 or 钻石
    public GameObject NeedNum;   //兑换需要的点数

    [HideInInspector]
    public int GoldenId;//金币编号
	private int NumCount;//金币数量
	private int NeedNumCount;//所需要的“点”
	private string ChangeTypeStr;//兑换的类型
	private string ShopTypeStr;//物品类型
	
	/// <summary>
	/// 初始化金币Item
	/// </summary>
	/// <param name="goldenId">Golden identifier.</param>
	public void InitGoldenShopItem(int goldenId)
	{
		GoldenId = goldenId;
		
		SetShopType(GoldenShopData.Instance.GetShopType(GoldenId));
		SetNum(GoldenShopData.Instance.GetNum(GoldenId));
        SetChangeType(GoldenShopData.Instance.GetChangeType(GoldenId));
        SetNeedNum(GoldenShopData.Instance.GetNeedNum(GoldenId));
	}
	
	/// <summary>
	/// 设置商店物品名称
	/// </summary>
	/// <param name="type">Type.</param>
	public void SetShopType(string type)
	{
        ShopTypeStr = type;
	    // Only the exact string "Jewel" selects the jewel sprite. Any other value shows the golden
	    // one.
	    if (type.CompareTo("Jewel") == 0)
	    {
            ShopType.SetSprite("jewel");
	    }
        else
        {
            ShopType.SetSprite("golden");
	    }
	}
	
	/// <summary>
	/// 设置能得到的物品
	/// </summary>
	/// <param name="num">Number.</param>
	public void SetNum(string num)
	{
		// int.Parse throws on text that is not a whole number. The label shows the raw string with
		// a plus sign, for example "100" becomes "+100".
		NumCount = int.Parse(num);
        Num.GetComponent<TextMesh>().text = "+" + num;
        // The sorting order is reapplied after the text changes so the label keeps its draw order.
        Num.GetComponent<TextLayer>().ApplySortingOrder();
	}

    /// <summary>
    /// 设置兑换类型
    /// </summary>
    /// <param name="type">Type.</param>
    public void SetChangeType(string type)
    {
        ChangeTypeStr = type;
        if (type.CompareTo("Jewel") == 0)
        {
            ChangeType.SetSprite("jewel");
        }
        else
        {
            ChangeType.SetSprite("golden");
        }
    }
	
	/// <summary>
	/// 设置兑换需要点数
	/// </summary>
	/// <param name="num">Number.</param>
	public void SetNeedNum(string num)
	{
		NeedNumCount = int.Parse(num);
        NeedNum.GetComponent<TextMesh>().text = num;
        NeedNum.GetComponent<TextLayer>().ApplySortingOrder();
	}
	
	/// <summary>
	/// 金币商店物品点击
	/// </summary>
	private void GoldenShopItemOnClick()
	{
        // The check is strictly less-than, so a balance equal to the price is enough. For example,
        // 10 jewels against a price of 10 passes.
        if (PlayerData.Instance.GetJewel() < NeedNumCount)
        {
            PlayerData.Instance.NoEnoughCostNum(1);
			return;
		}
		
		// Jewels are deducted before the gold is added. The counts are the values parsed during
		// Init.
		PlayerData.Instance.ReduceJewel(NeedNumCount);
		PlayerData.Instance.AddGoldenByBuy(NumCount);
		
		// The event carries alternating label/value pairs, the amount bought and the jewels spent.
		CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Buy_Golden, new string[]{"数量",NumCount.ToString(),"花费",NeedNumCount.ToString()});
	}
}
