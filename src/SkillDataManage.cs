/*
 * Creates SkillItem rows under SkillItemContainer, one per five rows of the skill table, stacked
 * downward, and sizes the scroll area to fit them. Rows are named NewSkillItem0, NewSkillItem1 and
 * so on, and OnEnable and HideUpgradeTip find them by that name. Items report upgrades back
 * through UpdatePlayerSkillState, which saves the whole skill state array.
 */
using UnityEngine;

public class SkillDataManage : MonoBehaviour {

    /// <summary>
    /// skill实例
    /// </summary>
    public Transform SkillItemContainer;
    private Object SkillItemObj;
    private Transform SkillItemTransTemp;
    private SkillItem SkillItemTemp;

    /// <summary>
    /// 滚动容器
    /// </summary>
    public tk2dUIScrollableArea ScrollableArea;
    /// <summary>
    /// 技能标签和状态
    /// </summary>
    private int[] SkillState;

    /// <summary>
    /// 初始化
    /// </summary>
    private Vector3 FirstSkillItemPos = new Vector3(0f,275f,0);
    private float SkillItemHight = 135f;
    private int SkillVisualItemNum = 5;

    /// <summary>
    /// 玩家游戏关卡
    /// </summary>
    private int playerGameLevel;

    private UIControl UIControlScript;

    void OnEnable()
    {
        for (int i = 0; i < SkillItemContainer.childCount; i++)
        {
            SkillItemTemp = SkillItemContainer.FindChild("NewSkillItem" + i).GetComponent<SkillItem>();
            SkillItemTemp.SetUpgradeTip();
        }
    }
    
    /// <summary>
    /// 初始化技能数据和界面
    /// </summary>
    public void InitSkillData(UIControl uiControl)
    {
        UIControlScript = uiControl;
        SkillState = PlayerData.Instance.GetSkillState();
        playerGameLevel = PlayerData.Instance.GetGameLevel();

        if (SkillItemObj == null)
        {
            SkillItemObj = Resources.Load("UIScene/Skill/NewSkillItem");
        }

        // Example: 50 table rows give 10 items, so SkillState must hold at least 10 ids.
        int skillItemNum = SkillData.Instance.GetDataRow() / SkillVisualItemNum;

        for (int i = 0; i < skillItemNum; i++)
        {
            SkillItemTransTemp = ((GameObject)Instantiate(SkillItemObj)).transform;
            SkillItemTransTemp.parent = SkillItemContainer;
            SkillItemTransTemp.name = "NewSkillItem" + i;
            // Each row sits 135 below the one before: item 0 at y 275, item 3 at y -130.
            SkillItemTransTemp.localPosition = new Vector3(0.0f, FirstSkillItemPos.y - SkillItemHight * i, 0.0f);
            SkillItemTransTemp.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            SkillItemTemp = SkillItemTransTemp.GetComponent<SkillItem>();
            SkillItemTemp.InitSkillItem(SkillState[i], this);

        }

        // Only the part beyond five rows scrolls: 10 items give a content length of 5 × 135 = 675.
        ScrollableArea.ContentLength = (skillItemNum - SkillVisualItemNum) * SkillItemHight;

    }
    /// <summary>
    /// 升级技能后更新玩家技能数据
    /// </summary>
    /// <param name="newSkillId"></param>
    public void UpdatePlayerSkillState(int newSkillId)
    {
        
        // Total type numbering starts at 1, so type 1 is stored at index 0.
        SkillState[IDTool.GetTotalType(newSkillId)-1] = newSkillId;
        PlayerData.Instance.SetSkillState(SkillState);
    }

    /// <summary>
    /// 隐藏技能升级tips
    /// </summary>
    /// <param name="index"></param>
    public void HideUpgradeTip(int index)
    {
        // Hides the tip on every other row, so only the clicked row's tip can stay visible.
        for (int i = 0; i < SkillItemContainer.childCount; i++)
        {
            if(i == index)
                continue;

            SkillItemTemp = SkillItemContainer.FindChild("NewSkillItem" + i).GetComponent<SkillItem>();
            if (SkillItemTemp.UpgradeTip.gameObject.activeSelf)
            {
                SkillItemTemp.HideUpgradeTip();
            }
        }
    }

    

}
