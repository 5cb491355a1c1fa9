/*
 * Builds the gold shop list. It loads the GoldenShopItem prefab through Resources once and reuses
 * it. It then creates one copy per row reported by GoldenShopData under GoldenShopItemContainer,
 * stacked downward. Each copy gets its 1-based row number, which GoldenShopItem uses to read its
 * own data.
 */
using UnityEngine;

/// <summary>
/// 金币/宝石商店数据管理
/// </summary>
public class GoldenShopDataManage : MonoBehaviour
{
    public Transform GoldenShopItemContainer;

    private Object GoldenShopItemObj;
    //第一个金币商店物品的位置
    private Vector3 FirstGoldenShopItemPos = new Vector3(0, 265, 0);
    private Transform GoldenShopItemTransTemp;
    private GoldenShopItem GoldenShopItemTemp;
    //不同的金币商店物品的间距
    private float GoldenShopItemHight = 135;

    /// <summary>
    /// 初始化金币商店Item
    /// </summary>
    public void InitGoldenShopData()
    {
        if (GoldenShopItemObj == null)
        {
            GoldenShopItemObj = Resources.Load("UIScene/GoldenShop/GoldenShopItem");
        }

        int DataRow = GoldenShopData.Instance.GetDataRow();
        // Indices start at 1 because each i is passed on as the item id. Zero rows creates
        // nothing.
        for (int i = 1; i <= DataRow; i++)
        {
            GoldenShopItemTransTemp = (Transform)((GameObject)Instantiate(GoldenShopItemObj)).transform;
            GoldenShopItemTransTemp.parent = GoldenShopItemContainer;
            GoldenShopItemTransTemp.name = "GoldenShopItem"+i;
            // Each row sits GoldenShopItemHight below the previous one. With 265 and 135, i=1
            // gives y=265, i=2 gives 130 and i=3 gives -5.
            GoldenShopItemTransTemp.localPosition = new Vector3(0, FirstGoldenShopItemPos.y - GoldenShopItemHight * (i - 1), 0);
            // The scale is set to 1 after parenting, so the copy keeps unit scale inside the
            // container.
            GoldenShopItemTransTemp.localScale = new Vector3(1, 1, 1);
            GoldenShopItemTemp = GoldenShopItemTransTemp.GetComponent<GoldenShopItem>();
            GoldenShopItemTemp.InitGoldenShopItem(i);
        }
    }
}
