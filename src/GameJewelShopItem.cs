/*
 * Drives one shop row. InitJewelShopItem reads the row's type, quantity and price from
 * JewelShopData by id and shows them. A click starts a payment through PayManage, and when the
 * callback reports "Success" the stored quantity is credited to PlayerData.
 */
using System;
using UnityEngine;

public class GameJewelShopItem : MonoBehaviour {
    public tk2dSprite ShopType;

    public GameObject Num;
    public GameObject CostNum;


    [HideInInspector]
    public int JewelId;
    [HideInInspector]
    public GameUIControl GameUIControlScript;
    private string ShopTypeStr;
    private int NumCount;
    private int CostNumCount;
    public void InitJewelShopItem(int jewelId)
    {
        this.JewelId = jewelId;
        SetShopType(JewelShopData.Instance.GetShopType(JewelId));
        SetNum(JewelShopData.Instance.GetNum(JewelId));
        SetCostNum(JewelShopData.Instance.GetCostNum(JewelId));
    }
    public void SetShopType(string type)
    {
        ShopTypeStr = type;
        // Any type other than "Jewel" shows the gold icon.
        if (type.CompareTo("Jewel") == 0)
        {
            ShopType.SetSprite("jewel");
        }
        else
        {
            ShopType.SetSprite("golden");
        }
    }
    public void SetNum(string num)
    {
        // The parsed quantity is kept for the purchase callback; int.Parse throws on text that is
        // not a whole number.
        NumCount = int.Parse(num);
        Num.GetComponent<TextMesh>().text = "x" + num;
        Num.GetComponent<TextLayer>().ApplySortingOrder();
    }
    public void SetCostNum(string num)
    {
        CostNumCount = int.Parse(num);
        CostNum.GetComponent<TextMesh>().text = "￥" + num;
        CostNum.GetComponent<TextLayer>().ApplySortingOrder();
        
    }
    void JewelShopItemOnClick()
    {
        // The wait indicator stays up until JewelBuyCallBack runs.
        GameUIControlScript.ShowWaitLoading();
        PayManage.Instance.Pay(JewelId, JewelBuyCallBack);
    }
    void JewelBuyCallBack(string result)
    {
        GameUIControlScript.HideWaitLoading();
        // Only the exact result "Success" credits jewels; any other result is only logged.
        if (result.CompareTo("Success")==0)
        {
            LogCat.Log("Success"+NumCount);

            PlayerData.Instance.AddJewelByBuy(NumCount);
        }
        else
        {
            LogCat.Log("Fail" + NumCount);

        }
    }
}
