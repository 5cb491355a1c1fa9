/*
 * Builds the jewel shop list. InitJewelShopData loads the item prefab once, then creates one row
 * for each data row of JewelShopData. It stacks the rows under JewelShopItemContainer and gives
 * each row its 1-based id and the GameUIControl it reports to. While the shop object is enabled,
 * the Android back-key flag on PublicSceneObject is cleared, and it is set again when the object
 * is disabled.
 */
using UnityEngine;

public class GameJewelShopDataManage : MonoBehaviour {



    public Transform JewelShopItemContainer;
    private Object JewelShopItemObj;


    private Transform JewelShopItemTransTemp;
    private GameJewelShopItem JewelShopItemTemp;

    private Vector3 FirstJewelShopItemPos = new Vector3(0f, 265f, 0f);


    private float JewelShopItemHight = 135f;
    public void InitJewelShopData(GameUIControl gameUIControl)
    {
        if (JewelShopItemObj == null)
        {
            JewelShopItemObj = Resources.Load("FightScene/UI/JewelShopItem");
        }
        int jewelShopItemCount = JewelShopData.Instance.GetDataRow();
        for (int i = 1; i <= jewelShopItemCount; i++)
        {
            JewelShopItemTransTemp = ((GameObject)Instantiate(JewelShopItemObj)).transform;
            JewelShopItemTransTemp.parent = JewelShopItemContainer;
            JewelShopItemTransTemp.name = "JewelShopItem" + i;
            // Rows run downward from y = 265 in steps of 135, so row 1 sits at 265 and row 3 at
            // 265 - 135 * 2 = -5.
            JewelShopItemTransTemp.localPosition = new Vector3(0f, FirstJewelShopItemPos.y - JewelShopItemHight * (i - 1), 0f);
            JewelShopItemTransTemp.localScale = new Vector3(1f, 1f, 1f);
            JewelShopItemTemp = JewelShopItemTransTemp.GetComponent<GameJewelShopItem>();
            JewelShopItemTemp.InitJewelShopItem(i);
            JewelShopItemTemp.GameUIControlScript = gameUIControl;
        }

    }
    /// <summary>
    /// 关闭价格表
    /// </summary>
    void CloseJewelShop()
    {
        AudioManger.Instance.Play("ButtonClick");

        GameControl.Instance.HideJewelShop();
    }

    void OnEnable()
    {
        PublicSceneObject.IsReceiveAndroidBackKeyEvent = false;
    }
    void OnDisable()
    {
        PublicSceneObject.IsReceiveAndroidBackKeyEvent = true;

    }
}
