/*
 * Builds the jewel shop list. It loads the JewelShopItem prefab through Resources once, then
 * creates one copy per JewelShopData row under JewelShopItemContainer. The copies are spaced
 * downward like the gold shop. Each item is initialised with its 1-based row number and then given
 * the caller's UIControl.
 */
using UnityEngine;

/// <summary>
/// 钻石购买数据管理
/// </summary>
public class JewelShopDataManage : MonoBehaviour
{
    public Transform JewelShopItemContainer;

    private Object JewelShopItemObj;
    //第一个钻石商店物品的位置
    private Vector3 FirstJewelShopItemPos = new Vector3(0, 265, 0);
    private Transform JewelShopItemTransTemp;
    private JewelShopItem JewelShopItemTemp;
    //不同的钻石商店物品的间距
    private float JewelShopItemHight = 135;

    /// <summary>
    /// 初始化钻石商店Item
    /// </summary>
    public void InitJewelShopData(UIControl uiControl)
    {
        if (JewelShopItemObj == null)
        {
            JewelShopItemObj = Resources.Load("UIScene/JewelShop/JewelShopItem");
        }

        int DataRow = JewelShopData.Instance.GetDataRow();
        // Row numbers run from 1 to DataRow and double as item ids. A row count of zero adds no
        // items.
        for (int i = 1; i <= DataRow; i++)
        {
            JewelShopItemTransTemp = (Transform)((GameObject)Instantiate(JewelShopItemObj)).transform;
            JewelShopItemTransTemp.parent = JewelShopItemContainer;
            JewelShopItemTransTemp.name = "JewelShopItem"+i;
            // The y offset shrinks by 135 per row. Row 1 is at 265, row 2 at 130 and row 4 at
            // -140.
            JewelShopItemTransTemp.localPosition = new Vector3(0, FirstJewelShopItemPos.y - JewelShopItemHight * (i - 1), 0);
            JewelShopItemTransTemp.localScale = new Vector3(1, 1, 1);
            JewelShopItemTemp = JewelShopItemTransTemp.GetComponent<JewelShopItem>();
            JewelShopItemTemp.InitJewelShopItem(i);
            // UIControlScript is assigned after InitJewelShopItem returns. Anything Init does
            // therefore runs before the item has its UIControl reference.
            JewelShopItemTemp.UIControlScript = uiControl;
        }
    }
}
