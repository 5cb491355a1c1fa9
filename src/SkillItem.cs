/*
 * Shows one skill row and upgrades it when clicked. The level comes from the skill id, and an
 * upgrade increments SkillId and rebuilds the row through InitItemData, which reads the level,
 * text, icon, stars, cost and lock state from SkillData. At a step's top level the next upgrade
 * costs jewels and may be locked until a game level is passed; other upgrades cost gold. A locked
 * click shows a timed tip, and a paid click deducts the cost, upgrades the skill and reports to
 * SkillDataManage.
 */
using UnityEngine;

public class SkillItem : MonoBehaviour
{
    /// <summary>
    /// 技能图标
    /// </summary>
    public tk2dSprite SkillIcon;

    /// <summary>
    /// 升级时技能图标粒子
    /// 光效
    /// </summary>
    public ParticleSystem UpgradePS;

    /// <summary>
    /// 技能描述
    /// </summary>
    public GameObject SkillDescText;
    /// <summary>
    /// 技能名字
    /// </summary>
    public GameObject SkillNameText;
    /// <summary>
    /// 升级所需费用
    /// </summary>
    public tk2dSprite SkillUpgradeSprite;
    public tk2dSprite CostType;
    public GameObject Cost;

    /// <summary>
    /// 技能级数
    /// </summary>
    public GameObject SkillLevelText;
    /// <summary>
    /// 升级后改变技能效果
    /// </summary>
    public GameObject SkillUpgradeText;
    /// <summary>
    /// 技能级数进度条
    /// </summary>
    public Transform SkillLevelFront;
    public Transform SKillLevelBack;
    /// <summary>
    /// 满级按钮
    /// </summary>
    public GameObject MaxLevelObj;
    public GameObject UnMaxObj;
    /// <summary>
    /// 锁按钮
    /// </summary>
    public GameObject LockObj;
    /// <summary>
    /// 升级要求提示
    /// </summary>
    public Transform UpgradeTip;
    public GameObject UpgradeTipDesc;
    /// <summary>
    /// 技能id
    /// </summary>
    [HideInInspector]public int SkillId;
    /// <summary>
    /// Set by SetUpgradeCondition through SetCost and SetCostType, and read when the row is
    /// clicked.
    /// </summary>
    private string CostTypeStr;
    private int CostCount;
    private int MaxLevel;
    private int CurLevel;
    private float CurValue;
    /// <summary>
    /// True while the row is at a step's top level and the player has not passed beyond the
    /// required game level.
    /// </summary>
    private bool LockFlag;

    private SkillDataManage dataManage;

    public void InitSkillItem(int skillId, SkillDataManage skilldata)
    {
        SkillId = skillId;
        dataManage = skilldata;

        InitItemData();
    }

    private void InitItemData()
    {
        // The order matters: SetSkillDesc sets CurValue before SetSkillUpgradeValue subtracts it.
        CurLevel = IDTool.GetCurLevel(SkillId);
        MaxLevel = SkillData.Instance.GetSkillMaxLevel(SkillId);

        SetSkillName(SkillData.Instance.GetSkillName(SkillId));
        SetSkillDesc(SkillData.Instance.GetSkillDescription(SkillId));
        SetSkillIcon(SkillData.Instance.GetSkillSpriteName(SkillId));
        SetSkillLevel();
        SetUpgradeCondition();
        SetSkillUpgradeValue();
        SetUpgradeTip();
    }

    public void SetSkillUpgradeValue()
    {
        // Shows the gain to the next id's value, with a percent sign when GetSkillType is true;
        // e.g. a current value of 10 and a next value of 15 show +5.
        float upgradevalue = SkillData.Instance.GetAttriValue(SkillId+1) - CurValue;
        if (SkillData.Instance.GetSkillType(SkillId))
        {
            SkillUpgradeText.GetComponent<TextMesh>().text = "下一级+" + upgradevalue + "%";
        }
        else
        {
            SkillUpgradeText.GetComponent<TextMesh>().text = "下一级+" + upgradevalue;
        }
        SkillUpgradeText.GetComponent<TextLayer>().ApplyWordEffect();
    }
    public void SetSkillIcon(string spriteName)
    {
        SkillIcon.SetSprite(spriteName);
    }
    public void SetSkillDesc(string desc)
    {
        // At level 0 the shown value is 0, not the attribute of the current id.
        if (CurLevel == 0)
        {
            CurValue = 0.0f;
        }
        else {
            CurValue = SkillData.Instance.GetAttriValue(SkillId);
        }

        if (SkillData.Instance.GetSkillType(SkillId))
        {
            SkillDescText.GetComponent<TextMesh>().text = desc + " +" + CurValue + "%";
        }
        else
        {
            SkillDescText.GetComponent<TextMesh>().text = desc + " +" + CurValue;
        }
        SkillDescText.GetComponent<TextLayer>().ApplyWordEffect();
    }

    //金币钻石类型
    public void SetCostType(string  type)
    {
        CostTypeStr = type;
        if (type.CompareTo("Jewel") == 0)
        {
            CostType.SetSprite("jewel");
        }
        else {
            // Any type other than Jewel shows the gold sprite.
            CostType.SetSprite("golden");
        }
    }
    //费用
    public void SetCost(string cost)
    {
        // The cost must be an integer string; it is kept for the affordability check in
        // SkillItemUpdateOnClick.
        CostCount = int.Parse(cost);
        Cost.GetComponent<tk2dTextMesh>().text = cost;
    }
    public void SetSkillName(string name)
    {
        SkillNameText.GetComponent<TextMesh>().text = name;
        SkillNameText.GetComponent<TextLayer>().ApplyWordEffect();
    }

    /// <summary>
    /// 检查是否达到升级要求
    /// </summary>
    public void SetUpgradeTip()
    {
        // Locks only when the next upgrade is the jewel one at a step's top level and the player's
        // game level is at most the required one.
        if (IDTool.IsStepTopLevelId(SkillId) && PlayerData.Instance.GetGameLevel() <= SkillData.Instance.GetUpgradeLevel(SkillId))
        {
            LockFlag = true;
        }
        else
        {
            LockFlag = false;
        }
        LockObj.SetActive(LockFlag);
    }

    public void SetSkillLevel()
    {
        // Pads the level to two digits: level 7 shows LV07 and level 12 shows LV12.
        if (CurLevel < 10)
        {
            SkillLevelText.GetComponent<TextMesh>().text = "LV0" + CurLevel;
        }
        else
        {
            SkillLevelText.GetComponent<TextMesh>().text = "LV" + CurLevel;

        }
        SkillLevelText.GetComponent<TextLayer>().ApplyWordEffect();

        int step;
        if (CurLevel == 0)
        {
            step = 0;
        }
        else
        {
            step = IDTool.GetStep(SkillId);
        }
        // SkillLevelFront needs at least five children; the first step of them are lit, and none
        // at level 0.
        for (int i = 0; i < 5; i++)
        {
            if (i < step)
            {
                SkillLevelFront.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                SkillLevelFront.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    private void SetUpgradeCondition()
    {
        if (CurLevel < MaxLevel)
        {
            //钻石升级
            if (IDTool.IsStepTopLevelId(SkillId))
            {
                // The jewel cost is read for the current id, while the gold cost below is read for
                // the next id, SkillId + 1.
                SetCost(SkillData.Instance.GetJewelCount(SkillId).ToString());
                SetCostType("Jewel");//钻石类型

                SkillUpgradeSprite.SetSprite("skill_uplevel_text");
            }
            else
            {//金币升级
                SetCost(SkillData.Instance.GetGoldenCount(SkillId + 1).ToString());
                SetCostType("Golden");//金币类型

                SkillUpgradeSprite.SetSprite("skill_upgrade_text");
            }

            SetSkillLevelUnMax();
        }
        else
        {//满级
            SetSkillLevelMax();
        }
    }

    public void SetSkillLevelMax()
    {
        MaxLevelObj.SetActive(true);
        // Disables the button tween on the parent when the skill is maxed; SetSkillLevelUnMax
        // turns it back on.
        MaxLevelObj.transform.parent.GetComponent<tk2dUITweenItem>().enabled = false;
        UnMaxObj.SetActive(false);
    }

    public void SetSkillLevelUnMax()
    {
        MaxLevelObj.SetActive(false);
        MaxLevelObj.transform.parent.GetComponent<tk2dUITweenItem>().enabled = true;
        UnMaxObj.SetActive(true);
    }

    /// <summary>
    /// 升级技能
    /// </summary>
    private void UpgradeSkillItem()
    {
        if (CurLevel >= MaxLevel)
            return;

        //钻石升级技能光效
        if (CurLevel == 0 || IDTool.IsStepTopLevelId(SkillId))
        {
            // The particle effect plays for the first unlock and for jewel upgrades.
            UpgradePS.Play();
        }

        // The next level is the next id; InitItemData rebuilds every field from it, and the new id
        // is then saved through dataManage.
        SkillId++;
        InitItemData();

        dataManage.UpdatePlayerSkillState( SkillId);
    }

    public void ShowUpgradeTip()
    {
        // Kills any running show or hide tween so a repeated click restarts the animation from
        // full scale.
        Holoville.HOTween.HOTween.Kill(UpgradeTip);
        UpgradeTipDesc.GetComponent<TextMesh>().text = "通关第"+SkillData.Instance .GetUpgradeLevel(SkillId)+"关后解锁";
        UpgradeTipDesc.GetComponent<TextLayer>().ApplyWordEffect();
        UpgradeTip.gameObject.SetActive(true);
        UpgradeTip.localScale = Vector3.one;
        // Grows the tip from zero to its scale of 1 over half a second.
        Holoville.HOTween.HOTween.From(UpgradeTip, 0.5f, new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.zero).Ease(Holoville.HOTween.EaseType.Linear).OnComplete(ShowUpgradeTipCallBack));
    }
    public void ShowUpgradeTipCallBack()
    {
        // Keeps the tip up for three seconds, shrinks it over half a second, then deactivates it.
        Holoville.HOTween.HOTween.To(UpgradeTip, 0.5f, new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.zero).Ease(Holoville.HOTween.EaseType.Linear).Delay(3f).OnComplete(HideUpgradeTipCallBack));
    }
    public void HideUpgradeTip()
    {
        Holoville.HOTween.HOTween.Kill(UpgradeTip);
        Holoville.HOTween.HOTween.To(UpgradeTip, 0.1f, new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.zero).Ease(Holoville.HOTween.EaseType.Linear).OnComplete(HideUpgradeTipCallBack));
    }
    private void HideUpgradeTipCallBack()
    {
        UpgradeTip.gameObject.SetActive(false);
    }

    public void SkillItemUpdateOnClick()
    {
        if (CurLevel >= MaxLevel)
        {
            AudioManger.Instance.Play("ClickError");
            return;
        }

        AudioManger.Instance.Play("ButtonClick");

        if (LockFlag)
        {
            // Takes the row index from the name suffix, e.g. NewSkillItem3 gives 3, so this row's
            // own tip is left alone.
            int index = int.Parse(transform.name.Substring("NewSkillItem".Length));
            dataManage.HideUpgradeTip(index);
            ShowUpgradeTip();
        }
        else
        {
            if (CostTypeStr.CompareTo("Jewel") == 0)
            {
                if (PlayerData.Instance.GetJewel() < CostCount)
                {
                    // Passes 1 for missing jewels; the gold branch below passes 0.
                    PlayerData.Instance.NoEnoughCostNum(1);
                    return;
                }

                PlayerData.Instance.ReduceJewel(CostCount);
                UpgradeSkillItem();
            }
            else
            {
                if (PlayerData.Instance.GetGolden() < CostCount)
                {
                    PlayerData.Instance.NoEnoughCostNum(0);
                    return;
                }
                PlayerData.Instance.ReduceGolden(CostCount);
                UpgradeSkillItem();
            }
            //解锁成就检查
            NewAchievementCheckManage.Instance.Check(NewAchievementType.UpgradeSkill, 1.0f);

            // Runs after UpgradeSkillItem, so the reported id is the upgraded one.
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Upgrade_Skill, "技能ID" ,SkillId.ToString());
        }
    
    } 
}
