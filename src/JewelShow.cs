/*
 * Each time the object is enabled, it copies the player's gold and jewel counts from PlayerData
 * into two labels; nothing in this class refreshes them while it stays enabled.
 */
using UnityEngine;

public class JewelShow : MonoBehaviour {

    public tk2dTextMesh JewelCount;
    public tk2dTextMesh GoldenCount;

    void OnEnable()
    {
        ChangeMoneyBoxInfo(PlayerData.Instance.GetGolden(), PlayerData.Instance.GetJewel());
    }
    /// <summary>
    /// 改变货币显示信息
    /// </summary>
    /// <param name="goldenNum">现有金币数量</param>
    /// <param name="jewelNum">现有钻石数量</param>
    void ChangeMoneyBoxInfo(int goldenNum, int jewelNum)
    {

        JewelCount.text = jewelNum + "";
        GoldenCount.text = goldenNum + "";

    }
}
