/*
 * Drives one upgrade panel for a base. It reads the selected base's stats from BaseData,
 * AttackerData, MiningData and the skill state, draws them as progress bars (green length for the
 * current level, blue for the next), shows the next level's cost, and spends resources when the
 * upgrade button is pressed. InitUpgradeInfo or ShowUpgradeInfo must run first: they fill
 * SameTypeBaseIds and SelectedBaseIds and call SetUpgradeInfoData, which sets the ShowBaseId,
 * WeaponType, CurLevel and MaxLevel that every Set* method reads. Each stat method also stores a
 * delta and a text position, which SetTextEffectPos and ShowTextEffect use for the floating signed
 * labels. The IsUpgrade flag, set only by a successful BaseUpgradeOnClick, switches the redraw
 * into upgrade mode: instant stars, no role or model change, and a scale-in and shake of the base
 * when the step changes.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// Expects its serialized references, upgradeDataManage and the data singletons it reads to be
/// ready before InitUpgradeInfo runs.
/// </summary>
public class UpgradeInfo : MonoBehaviour
{

    /// <summary>
    /// Overlay shown while the panel is locked; InitUpgradeInfo turns it on or off, and
    /// ShowUpgradeInfo turns it off again if it is active in the hierarchy.
    /// </summary>
    public GameObject LockBG;
    /// <summary>
    /// Hint shown when the edited base has level 0; JustShowOnceBuyTip limits it to the first such
    /// redraw per component instance, and the lock path in InitUpgradeInfo hides it.
    /// </summary>
    public GameObject BuyBaseTips;
    /// <summary>
    /// 中间的背景
    /// </summary>
    public Transform RoleBoard;
    /// <summary>
    /// 升级条件
    /// </summary>
    public Transform UpgradeCondition;
    /// <summary>
    /// 属性栏的背景
    /// </summary>
    public Transform AttributeBox;
    /// <summary>
    /// 属性栏以下的部分（包含大炮）
    /// </summary>
    public Transform BottomPart;
    //左上角
    public tk2dSprite Role;
    public tk2dSprite Model;
    /// <summary>
    /// Parent of the star objects; the first CurStep children are switched on, in child order.
    /// </summary>
    public Transform StarsFont;
    public TextMesh BaseName;
    public TextMesh MaxStepLevel;
    public GameObject LeftBtn;
    public GameObject RightBtn;
    /// <summary>
    /// Each bar gets a green length for the current value and a blue length for the next level's
    /// value, both as fractions of the step's top level passed through DataTool.GetPercentData.
    /// </summary>
    public ProgressBar BaseHPProgress;
    public Transform BaseHPText;
    /// <summary>
    /// One row shows power, volume or attack depending on WeaponType; SetRoleAndModel relabels it
    /// through FighterPowerNameText.
    /// </summary>
    public ProgressBar FighterPowerProgress;
    public Transform FighterPowerText;
    public Transform FighterPowerNameText;
    /// <summary>
    /// Second stat row: move speed for types 1 to 4, cooldown time for types 5 and 6.
    /// </summary>
    public ProgressBar FighterSpeedProgress;
    public Transform FighterSpeedText;
    public Transform FighterSpeedNameText;
    //右下角
    public GameObject ConditionNoMaxLevelPart;
    public GameObject ConditionMaxLevelPart;
    /// <summary>
    /// Cost layout used when the next level needs no weapon (cost weapon id 0), showing currency
    /// and energy only.
    /// </summary>
    public GameObject ShengjiPart;
    public tk2dTextMesh ShengjiGoldenNum;
    public tk2dTextMesh ShengjiEnergyNum;
    public tk2dSprite ShengjiCostType;
    /// <summary>
    /// Cost layout used when the next level also consumes weapons of id costweaponId, showing their
    /// package sprite and step stars.
    /// </summary>
    public GameObject ShengjiePart;
    public tk2dTextMesh ShengjieGoldenNum;
    public tk2dTextMesh ShengjieEnergyNum;
    public tk2dTextMesh ShengjieWeaponNum;
    public Transform ShengjieWeaponStars;
    public tk2dSprite ShengjieCostType;
    public tk2dSprite ShengjieCostWeapon;
    /// <summary>
    /// Cost of the next level (BaseId + 1), cached by SetUpgradeCondition and spent by
    /// BaseUpgradeOnClick; costType 0 means golden, any other value jewel.
    /// </summary>
    private int costweaponId = 0;
    private int costWeaponNum = 0;
    private int costEnergyNum = 0;
    private int costType = 0;
    private int costNum = 0;
    public tk2dSprite Base;
    /// <summary>
    /// Parent whose children are the turret head sprites placed by SetBaseHeads.
    /// </summary>
    public Transform Heads;
    public tk2dSprite Fighter;
    public tk2dSprite FighterHead;
    /// <summary>
    /// Button sprite switched among "goumai", "jinjie" and "shengji" by SetUpgradeText.
    /// </summary>
    public tk2dSprite UpgradeText;
    /// <summary>
    /// Toggled by whether BaseId's level has reached MaxLevel.
    /// </summary>
    public GameObject MaxLevelPart;
    public GameObject NoMaxLevelPart;
    /// <summary>
    /// Played for two seconds, after a 0.7 second delay, when an upgrade crosses into a new step.
    /// </summary>
    public ParticleSystem ParticleEffect;

    [HideInInspector]
    public int BaseId;
    [HideInInspector]
    public UpgradeDataManage upgradeDataManage;
    //解锁模块
    public LevelLockBoard LevelLock;

    /// <summary>
    /// Ids of bases of the same kind, browsed with the left and right buttons;
    /// SameTypeBaseShowIndex points at the shown one, and UpgradeSameTypeBaseId keeps the entry
    /// current after an upgrade.
    /// </summary>
    private int[] SameTypeBaseIds;
    /// <summary>
    /// Selected base id per slot; BaseIndex picks the slot this panel edits.
    /// </summary>
    private int[] SelectedBaseIds;
    private int BaseIndex;
    private int SameTypeBaseShowIndex;
    /// <summary>
    /// Id whose data is displayed: BaseId, or BaseId + 1 when BaseId's level is 0.
    /// </summary>
    private int ShowBaseId;
    /// <summary>
    /// Raw id strings from BaseData; an empty one means the base has no attacker or no mining unit,
    /// and SetUpgradeInfoData then hides the fighter sprites accordingly.
    /// </summary>
    private string BaseAttackerId;
    private string BaseMiningId;
    /// <summary>
    /// Numeric ids from IDTool used for stat lookups; each is refreshed only for the weapon types
    /// that use it.
    /// </summary>
    private int AttackerId;
    private int MiningId;
    /// <summary>
    /// Star count read by ShowStarAnimation on every iteration, stored before the coroutine starts.
    /// </summary>
    private int CurStep;
    /// <summary>
    /// Levels of ShowBaseId. CurLevel &gt;= MaxLevel stops the stat methods before they compute a
    /// next-step delta, and it hides the floating texts.
    /// </summary>
    private int CurLevel;
    private int MaxLevel;
    /// <summary>
    /// Selects the stat layout: 1 to 3 use attacker stats, 4 mining stats, 5 and 6 the base's own
    /// attack and cooldown.
    /// </summary>
    private int WeaponType;
    /// <summary>
    /// True only between a successful BaseUpgradeOnClick and the next ShowUpgradeInfo or left/right
    /// switch; it changes how stars, role sprites and the base sprite are redrawn.
    /// </summary>
    private bool IsUpgrade;
    /// <summary>
    /// Affordability flags that BaseUpgradeOnClick checks in this order before anything is spent;
    /// SetUpgradeCondition and ChangeGoldenJewel update them.
    /// </summary>
    private bool IsCostEnough = true;
    private bool IsEnergyEnough = true;
    private bool IsWeaponEnough = true;
    //文字加数值飘动效果
    public GameObject BaseHPEffectText;
    public GameObject FighterPowerEffectText;
    public GameObject FighterSpeedEffectText;
    /// <summary>
    /// Difference between the next and the current displayed value, shown by the floating texts;
    /// the cooldown delta is a float rounded to three decimals.
    /// </summary>
    private int addBaseHP;
    private int addFighterPower;
    private float addFighterSpeed;
    /// <summary>
    /// A floating text moves up for ShowTime seconds, and its colour fades during the second half.
    /// </summary>
    private float ShowTime = 1f;
    private float HalfShowTime = 0.5f;
    /// <summary>
    /// Resting positions of the floating texts, computed by GetTextEffectPos next to each bar's
    /// end.
    /// </summary>
    private Vector3 BaseHPPos;
    private Vector3 FighterPowerPos;
    private Vector3 FighterSpeedPos;

    /// <summary>
    /// Blocks BaseUpgradeOnClick while true.
    /// </summary>
    private bool IsLock = true;
    /// <summary>
    /// Once cleared this stays false, so SetUpgradeInfoData shows BuyBaseTips at most once per
    /// instance.
    /// </summary>
    private bool JustShowOnceBuyTip = true;

    /// <summary>
    /// Loads the slot at baseIndex: finds the position of its selected id in the same-type list,
    /// redraws everything and decides the lock. If the selected id is not in SameTypeBaseIds,
    /// SameTypeBaseShowIndex keeps its previous value.
    /// </summary>
    public void InitUpgradeInfo(int baseIndex)
    {
        BaseIndex = baseIndex;
        SameTypeBaseIds = PlayerData.Instance.GetSameTypeBaseId(BaseIndex);
        SelectedBaseIds = PlayerData.Instance.GetSelectedBaseIds();
        for (int i = 0; i < SameTypeBaseIds.Length; i++)
        {
            if (SameTypeBaseIds[i] == SelectedBaseIds[BaseIndex])
            {
                SameTypeBaseShowIndex = i;
                break;
            }
        }
        SetUpgradeInfoData(SelectedBaseIds[BaseIndex]);
        // Must follow SetUpgradeInfoData, which computes the deltas and positions that this
        // places.
        SetTextEffectPos();
        // The lock depends on the selected id at index 0, whatever BaseIndex is; a level of 0
        // there locks the panel and hides the buy tip.
        if (IDTool.GetCurLevel(SelectedBaseIds[0]) == 0)
        {
            IsLock = true;
            LockBG.SetActive(true);
            BuyBaseTips.SetActive(false);
        }
        else
        {
            IsLock = false;
            LockBG.SetActive(false);
        }
    }

    /// <summary>
    /// Re-runs InitUpgradeInfo for the last BaseIndex, so one earlier InitUpgradeInfo or
    /// ShowUpgradeInfo call is required.
    /// </summary>
    public void RefreshUpgradeInfo()
    {
        InitUpgradeInfo(BaseIndex);
    }

    /// <summary>
    /// Central redraw for one base id. It resolves which id to display, caches its levels and type,
    /// then fills the stats area, the cost area, the base sprites and the button text.
    /// SameTypeBaseIds must already be filled, because SetLeftRightBtn reads it.
    /// </summary>
    private void SetUpgradeInfoData(int baseId)
    {
        BaseId = baseId;
        ShowBaseId = BaseId;
        // A level 0 base shows the next id's data; for example id n at level 0 displays id n + 1,
        // and CurLevel and MaxLevel then refer to n + 1.
        if (IDTool.GetCurLevel(ShowBaseId) == 0)
        {
            ShowBaseId++;
            if (JustShowOnceBuyTip)
            {
                BuyBaseTips.SetActive(true);
                JustShowOnceBuyTip = false;
            }
        }
        else
        {
            BuyBaseTips.SetActive(false);
        }
        CurLevel = IDTool.GetCurLevel(ShowBaseId);
        MaxLevel = BaseData.Instance.GetMaxLevel(ShowBaseId);
        //BaseMiningId是需要采矿的武器的Id，BaseAttackerId是需要战斗的武器的Id
        BaseAttackerId = BaseData.Instance.GetAttackerId(ShowBaseId);
        BaseMiningId = BaseData.Instance.GetMiningId(ShowBaseId);
        WeaponType = IDTool.GetWeaponType(ShowBaseId);

        //设置左上角
        ResetStarLevel();
        SetStarLevel(IDTool.GetStep(ShowBaseId));
        SetRoleAndModel();
        SetLeftRightBtn();
        SetBaseName();
        SetMaxStepLevel();
        SetBaseHP();
        // Only these branches set AttackerId or MiningId; a type outside 1 to 6 leaves both stat
        // rows as they were.
        switch (WeaponType)
        {
            //战车、坦克、战机
            case 1:
            case 2:
            case 3:
                AttackerId = IDTool.GetAttackerId(ShowBaseId);
                SetFighterPower();
                SetFighterSpeed();
                break;
            //矿车
            case 4:
                MiningId = IDTool.GetMiningId(ShowBaseId);
                SetMiningVolume();
                SetMiningSpeed();
                break;
            //炮弹、激光
            case 5:
                SetCannonOrLaserPower();
                SetCDTime();
                break;
            case 6:
                SetCannonOrLaserPower();
                SetCDTime();
                break;
        }
        //设置右下角
        SetUpgradeCondition();
        //设置底座、基地
        SetBase(BaseData.Instance.GetBodySpriteName(ShowBaseId));
        SetBaseHeads(BaseData.Instance.GetGunPos(ShowBaseId), BaseData.Instance.GetHeadSpriteName(ShowBaseId));
        //仅有基地
        if (string.IsNullOrEmpty(BaseAttackerId) && string.IsNullOrEmpty(BaseMiningId))
        {
            Fighter.gameObject.SetActive(false);
            FighterHead.gameObject.SetActive(false);
        }
        else
        {
            // The id strings must hold integers, because int.Parse throws otherwise.
            if (!string.IsNullOrEmpty(BaseAttackerId))
            {
                SetFighter(AttackerData.Instance.GetAttackerBodySpriteName(int.Parse(BaseAttackerId)));
                SetFighterHead(AttackerData.Instance.GetAttackerHeadSpriteName(int.Parse(BaseAttackerId)));
            }
            if (!string.IsNullOrEmpty(BaseMiningId))
            {
                SetFighter(MiningData.Instance.GetMiningBodySpriteName(int.Parse(BaseMiningId)));
                SetFighterHead(MiningData.Instance.GetMiningHeadSpriteName(int.Parse(BaseMiningId)));
            }
        }

        int gameLevel = PlayerData.Instance.GetGameLevel();
        // Compares BaseId's own level with the MaxLevel read for ShowBaseId.
        if (IDTool.GetCurLevel(BaseId) >= MaxLevel)
        {
            MaxLevelPart.SetActive(true);
            NoMaxLevelPart.SetActive(false);
        }
        else
        {
            MaxLevelPart.SetActive(false);
            NoMaxLevelPart.SetActive(true);
            //goumai, jinjie or shengji
            if (IDTool.GetCurLevel(BaseId) == 0)
            {
                SetUpgradeText(false, false);
            }
            else if (IDTool.IsStepTopLevelId(BaseId))
            {
                //advanced
                SetUpgradeText(true, true);
            }
            else
            {
                //upgrade
                SetUpgradeText(true, false);
            }
        }
    }

    /// <summary>
    /// Opens the panel for a slot, clears the upgrade mode so stars animate again, and slides the
    /// four sections down into place.
    /// </summary>
    public void ShowUpgradeInfo(int baseIndex)
    {
        IsUpgrade = false;
        InitUpgradeInfo(baseIndex);
        // Clears a lock that InitUpgradeInfo set only when LockBG is active in the hierarchy; if
        // this object or a parent is inactive, activeInHierarchy is false and the lock stays.
        if (LockBG.activeInHierarchy)
        {
            IsLock = false;
            LockBG.SetActive(false);
        }

        // Resting positions are assigned first so that the From tweens below read them. Each
        // section starts 200 units above and eases back, arriving after 1, 1.3, 1.6 and 1.9
        // seconds.
        RoleBoard.localPosition = new Vector3(106f, 109f, 1f);
        AttributeBox.localPosition = new Vector3(106f, -90f, 1f);
        UpgradeCondition.localPosition = new Vector3(106f, -210f, 1f);
        BottomPart.localPosition = new Vector3(0f, 0f, 1f);
        HOTween.From(RoleBoard, 1f, new TweenParms().Prop("localPosition", new Vector3(106f, RoleBoard.localPosition.y + 200, 1f)).Ease(EaseType.EaseOutQuart));
        HOTween.From(AttributeBox, 1.3f, new TweenParms().Prop("localPosition", new Vector3(106f, AttributeBox.localPosition.y + 200, 1f)).Ease(EaseType.EaseOutQuart));
        HOTween.From(UpgradeCondition, 1.6f, new TweenParms().Prop("localPosition", new Vector3(106f, UpgradeCondition.localPosition.y + 200, 1f)).Ease(EaseType.EaseOutQuart));
        HOTween.From(BottomPart, 1.9f, new TweenParms().Prop("localPosition", new Vector3(0f, BottomPart.localPosition.y + 200, 1f)).Ease(EaseType.EaseOutQuart));
    }

    /// <summary>
    /// Deactivating the object also runs OnDisable, which unsubscribes from the currency event.
    /// </summary>
    public void HideUpgradeInfo()
    {
        gameObject.SetActive(false);
    }

    //1为战车，2为坦克，3为战机
    public void SetRoleAndModel()
    {
        if (IsUpgrade)
        {
            return;
        }
        switch (WeaponType)
        {
            //战车
            case 1:
                Role.SetSprite("car_actor");
                Model.SetSprite("car_model");
                Role.transform.localPosition = new Vector3(-80f, 3f);
                Model.transform.localPosition = new Vector3(55f, -31f);
                FighterPowerNameText.GetComponent<TextMesh>().text = "战车战力";
                FighterSpeedNameText.GetComponent<TextMesh>().text = "战车速度";
                break;
            //坦克
            case 2:
                Role.SetSprite("tank_actor");
                Model.SetSprite("tank_model");
                Role.transform.localPosition = new Vector3(-60f, -5f);
                Model.transform.localPosition = new Vector3(67f, -39f);
                FighterPowerNameText.GetComponent<TextMesh>().text = "坦克战力";
                FighterSpeedNameText.GetComponent<TextMesh>().text = "坦克速度";
                break;
            //战机
            case 3:
                Role.SetSprite("plane_actor");
                Model.SetSprite("plane_model");
                Role.transform.localPosition = new Vector3(-70f, -2f);
                Model.transform.localPosition = new Vector3(58f, -20f);
                FighterPowerNameText.GetComponent<TextMesh>().text = "战机战力";
                FighterSpeedNameText.GetComponent<TextMesh>().text = "战机速度";
                break;
            //矿车
            case 4:
                Role.SetSprite("minecar_actor");
                Model.SetSprite("minecar_model");
                Role.transform.localPosition = new Vector3(-85f, 1f);
                Model.transform.localPosition = new Vector3(58f, -46f);
                FighterPowerNameText.GetComponent<TextMesh>().text = "矿车容量";
                FighterSpeedNameText.GetComponent<TextMesh>().text = "矿车速度";
                break;
            //炮弹
            case 5:
                Role.SetSprite("cannon_actor");
                Model.SetSprite("cannon_model");
                Role.transform.localPosition = new Vector3(-95f, 2f);
                Model.transform.localPosition = new Vector3(40f, -31f);
                FighterPowerNameText.GetComponent<TextMesh>().text = "炮弹战力";
                FighterSpeedNameText.GetComponent<TextMesh>().text = "冷却时间";
                break;
            //激光
            case 6:
                Role.SetSprite("laser_actor");
                Model.SetSprite("laser_model");
                Role.transform.localPosition = new Vector3(-73f, 3f);
                Model.transform.localPosition = new Vector3(16f, -29f);
                FighterPowerNameText.GetComponent<TextMesh>().text = "激光战力";
                FighterSpeedNameText.GetComponent<TextMesh>().text = "冷却时间";
                break;
        }
    }

    /// <summary>
    /// Shows the arrows only where a neighbour exists. For example, with 3 ids and index 2, only
    /// the left arrow stays visible; with 1 id, both are hidden.
    /// </summary>
    public void SetLeftRightBtn()
    {
        if (SameTypeBaseIds.Length <= 1)
        {
            LeftBtn.SetActive(false);
            RightBtn.SetActive(false);
        }
        else
        {
            LeftBtn.SetActive(true);
            RightBtn.SetActive(true);
            if (SameTypeBaseShowIndex == 0)
            {
                LeftBtn.SetActive(false);
            }
            if (SameTypeBaseShowIndex + 1 >= SameTypeBaseIds.Length)
            {
                RightBtn.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Animates the stars one every 0.2 seconds when the object is active and not upgrading;
    /// otherwise, including during an upgrade, shows them all at once. The coroutine is started by
    /// name because StopCoroutine with a string, as ResetStarLevel uses, only stops coroutines
    /// started that way.
    /// </summary>
    public void SetStarLevel(int step)
    {
        CurStep = step;
        if (gameObject.activeInHierarchy && !IsUpgrade)
        {
            StartCoroutine("ShowStarAnimation");
        }
        else
        {
            // Stops at CurStep or at the last child, whichever comes first; for example, CurStep 7
            // with 5 children shows 5.
            for (int i = 0; i < StarsFont.childCount; i++)
            {
                if (i >= CurStep)
                {
                    break;
                }
                StarsFont.GetChild(i).gameObject.SetActive(true);
            }
        }
    }

    private void ResetStarLevel()
    {
        this.StopCoroutine("ShowStarAnimation");
        for (int i = 0; i < StarsFont.childCount; i++)
        {
            StarsFont.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reads CurStep on each step, so it stops early if CurStep is lowered while it runs.
    /// </summary>
    IEnumerator ShowStarAnimation()
    {
        for (int i = 0; i < StarsFont.childCount; i++)
        {
            if (i >= CurStep)
            {
                break;
            }
            StarsFont.GetChild(i).gameObject.SetActive(true);
            yield return new WaitForSeconds(0.2f);
        }
    }

    public void SetBaseName()
    {
        BaseName.text = BaseData.Instance.GetBaseName(ShowBaseId);
    }

    public void SetMaxStepLevel()
    {
        // Shows the top level of ShowBaseId's step.
        MaxStepLevel.text = IDTool.GetThisStepTopLevel(ShowBaseId).ToString();
    }

    /// <summary>
    /// Builds the HP row from current, next and step-top HP, each plus the flat skill bonus, using
    /// bar fractions relative to the top. Example: HP 500, next 550, top 1000 and bonus 100 give a
    /// green fraction of 600/1100 ≈ 0.545, a blue fraction of 650/1100 ≈ 0.591, and addBaseHP 50.
    /// </summary>
    public void SetBaseHP()
    {
        float curValue = BaseData.Instance.GetHP(ShowBaseId);
        float nextValue = BaseData.Instance.GetNextLevelHP(ShowBaseId);
        float maxValue = BaseData.Instance.GetStepTopLevelHP(ShowBaseId);
        float addPercent = AddSkillBaseHP();
        //加技能的值后，计算长度
        curValue += addPercent;
        nextValue += addPercent;
        maxValue += addPercent;

        float Progress = curValue / maxValue;
        float nextProgress = nextValue / maxValue;
        int showValue = (int)Mathf.Round(curValue);
        BaseHPText.GetComponent<TextMesh>().text = showValue.ToString();
        float greenLenth = DataTool.GetPercentData(ShowBaseId, Progress);
        BaseHPProgress.SetGreenBar(greenLenth);
        float blueLenth = DataTool.GetPercentData(ShowBaseId, nextProgress);
        BaseHPProgress.SetBlueBar(blueLenth);

        // At a step's top level, the delta is taken from ShowBaseId + 1 while the bars keep the
        // within-step values. At MaxLevel the method returns early, leaving the previous delta and
        // position, which SetTextEffectPos then hides.
        if (IDTool.IsStepTopLevelId(ShowBaseId))
        {
            if (CurLevel >= MaxLevel)
            {
                return;
            }
            nextValue = BaseData.Instance.GetHP(ShowBaseId + 1);
            nextValue += addPercent;
        }
        int showNextValue = (int)Mathf.Round(nextValue);
        addBaseHP = showNextValue - showValue;
        BaseHPPos = GetTextEffectPos(greenLenth, blueLenth, addBaseHP);
    }
    //基础技能-基础血量
    private float AddSkillBaseHP()
    {
        float addPercent = 0f;
        int[] onFightBase = PlayerData.Instance.GetSkillState();
        if (IDTool.GetCurLevel(onFightBase[7]) != 0)
        {
            addPercent = SkillData.Instance.GetAttriValue(onFightBase[7]);
        }
        return addPercent;
    }
    //战车-战力、坦克-速度、战机-战力、矿车-容量
    private float AddSkillAttribute(float value)
    {
        int[] onFightBase = PlayerData.Instance.GetSkillState();
        switch (WeaponType)
        {
            case 1:
                if (IDTool.GetCurLevel(onFightBase[0]) != 0)
                {
                    float mv = SkillData.Instance.GetAttriValue(onFightBase[0]);
                    value = value + mv;
                }
                break;
            case 2:
                if (IDTool.GetCurLevel(onFightBase[2]) != 0)
                {
                    float a = SkillData.Instance.GetAttriValue(onFightBase[2]);
                    value = value * (1f + a / 100f);
                }
                break;
            case 3:
                if (IDTool.GetCurLevel(onFightBase[1]) != 0)
                {
                    float mv = SkillData.Instance.GetAttriValue(onFightBase[1]);
                    value = value + mv;
                }
                break;
            case 4:
                if (IDTool.GetCurLevel(onFightBase[3]) != 0)
                {
                    float p = SkillData.Instance.GetAttriValue(onFightBase[3]);
                    value = value * (1f + p / 100f);
                }
                break;
            //炮弹-攻击
            case 5:
                if (IDTool.GetCurLevel(onFightBase[4]) != 0)
                {
                    float mv = SkillData.Instance.GetAttriValue(onFightBase[4]);
                    value = value + mv;
                }
                break;
        }
        return value;
    }

    /// <summary>
    /// Volume row for mining units: per-unit volume times the base's unit count, for current, next
    /// and step top, with the skill applied to all three before the ratios. Example: volume 40 × 3
    /// units = 120, and a skill value of 10 makes it 132.
    /// </summary>
    private void SetMiningVolume()
    {
        float curValue = MiningData.Instance.GetMineVol(MiningId) * BaseData.Instance.GetMiningNum(ShowBaseId);
        float nextValue = MiningData.Instance.GetNextLevelMineVol(MiningId) * BaseData.Instance.GetNextLevelMiningNum(ShowBaseId);
        float maxValue = MiningData.Instance.GetStepTopLevelMineVol(MiningId) * BaseData.Instance.GetStepTopLevelMiningNum(ShowBaseId);

        if (WeaponType == 4)
        {
            curValue = AddSkillAttribute(curValue);
            nextValue = AddSkillAttribute(nextValue);
            maxValue = AddSkillAttribute(maxValue);
        }

        float Progress = curValue / maxValue;
        float nextProgress = nextValue / maxValue;
        int showValue = (int)Mathf.Round(curValue);
        FighterPowerText.GetComponent<TextMesh>().text = showValue.ToString();
        float greenLenth = DataTool.GetPercentData(ShowBaseId, Progress);
        FighterPowerProgress.SetGreenBar(greenLenth);
        float blueLenth = DataTool.GetPercentData(ShowBaseId, nextProgress);
        FighterPowerProgress.SetBlueBar(blueLenth);

        if (IDTool.IsStepTopLevelId(ShowBaseId))
        {
            if (CurLevel >= MaxLevel)
            {
                return;
            }
            // Advancing a step reads the next mining id and the next base id together.
            nextValue = MiningData.Instance.GetMineVol(MiningId + 1) * BaseData.Instance.GetMiningNum(ShowBaseId + 1);
            if (WeaponType == 4)
            {
                nextValue = AddSkillAttribute(nextValue);
            }
        }
        int showNextValue = (int)Mathf.Round(nextValue);
        addFighterPower = showNextValue - showValue;
        FighterPowerPos = GetTextEffectPos(greenLenth, blueLenth, addFighterPower);
        // A zero or negative gain hides the blue bar.
        if (addFighterPower <= 0)
        {
            FighterPowerProgress.DisableBlueBar();
        }
    }

    /// <summary>
    /// Power row for types 5 and 6: (HP / 6 + attack) × rate × attacker count. For type 5 the rate
    /// is 1 / cooldown and the count comes from BaseData; for type 6 both stay 1. Type 5 example:
    /// HP 600, attack 50, cooldown 2 and 3 attackers give (100 + 50) × 0.5 × 3 = 225.
    /// </summary>
    private void SetCannonOrLaserPower()
    {
        float MyBaseHp = BaseData.Instance.GetHP(ShowBaseId);
        float MyBaseAttack = BaseData.Instance.GetAttack(ShowBaseId);
        float MyBaseCDTime = BaseData.Instance.GetCDTime(ShowBaseId);

        float nextMBH = BaseData.Instance.GetNextLevelHP(ShowBaseId);
        float nextMBA = BaseData.Instance.GetNextLevelAttack(ShowBaseId);
        float nextMBC = BaseData.Instance.GetNextLevelCDTime(ShowBaseId);

        float maxMBH = BaseData.Instance.GetStepTopLevelHP(ShowBaseId);
        float maxMBA = BaseData.Instance.GetStepTopLevelAttack(ShowBaseId);
        float maxMBC = BaseData.Instance.GetStepTopLevelCDTime(ShowBaseId);
        if (WeaponType == 5)
        {
            MyBaseAttack = AddSkillAttribute(MyBaseAttack);
            nextMBA = AddSkillAttribute(nextMBA);
            maxMBA = AddSkillAttribute(maxMBA);
        }
        float MyBaseNum = 1f;
        float nextMBN = 1f;
        float maxMBN = 1f;
        int attackerNum = 1;
        if (WeaponType == 5)
        {
            attackerNum = BaseData.Instance.GetAttackerNum(ShowBaseId);
            MyBaseNum = 1 / MyBaseCDTime;
            nextMBN = 1 / nextMBC;
            maxMBN = 1 / maxMBC;
        }
        float curValue = (MyBaseHp / 6f + MyBaseAttack) * MyBaseNum * attackerNum;
        float nextValue = (nextMBH / 6f + nextMBA) * nextMBN * attackerNum;
        float maxValue = (maxMBH / 6f + maxMBA) * maxMBN * attackerNum;
        float Progress = curValue / maxValue;
        float nextProgress = nextValue / maxValue;
        int showValue = (int)Mathf.Round(curValue);
        FighterPowerText.GetComponent<TextMesh>().text = showValue.ToString();
        float greenLenth = DataTool.GetPercentData(ShowBaseId, Progress);
        FighterPowerProgress.SetGreenBar(greenLenth);
        float blueLenth = DataTool.GetPercentData(ShowBaseId, nextProgress);
        FighterPowerProgress.SetBlueBar(blueLenth);

        if (IDTool.IsStepTopLevelId(ShowBaseId))
        {
            if (CurLevel >= MaxLevel)
            {
                return;
            }
            // Next-step values come from ShowBaseId + 1, including its attacker count and cooldown
            // rate for type 5.
            nextMBH = BaseData.Instance.GetHP(ShowBaseId + 1);
            nextMBA = BaseData.Instance.GetAttack(ShowBaseId + 1);
            nextMBC = BaseData.Instance.GetCDTime(ShowBaseId + 1);
            if (WeaponType == 5)
            {
                nextMBA = AddSkillAttribute(nextMBA);
            }
            if (WeaponType == 5)
            {
                attackerNum = BaseData.Instance.GetAttackerNum(ShowBaseId + 1);
                nextMBN = 1 / nextMBC;
            }
            nextValue = (nextMBH / 6f + nextMBA) * nextMBN * attackerNum;
        }
        int showNextValue = (int)Mathf.Round(nextValue);
        addFighterPower = showNextValue - showValue;
        FighterPowerPos = GetTextEffectPos(greenLenth, blueLenth, addFighterPower);
        if (addFighterPower <= 0)
        {
            FighterPowerProgress.DisableBlueBar();
        }
    }

    /// <summary>
    /// Power row for types 1 to 3: (HP / 6 + attack × wingGun) × (1 / attack speed value) ×
    /// attacker count, with unit stats taken from AttackerId and the count from ShowBaseId. Type 3
    /// example: HP 600, attack 40, speed value 2 and 3 attackers give (100 + 80) × 0.5 × 3 = 270.
    /// </summary>
    private void SetFighterPower()
    {
        float MyAttackerHp = AttackerData.Instance.GetHP(AttackerId);
        float MyAttackerAttack = AttackerData.Instance.GetAttack(AttackerId);
        float MyAttackerSpeed = AttackerData.Instance.GetAttackSpeed(AttackerId);
        int MyAttackerNum = BaseData.Instance.GetAttackerNum(ShowBaseId);

        float nextMAH = AttackerData.Instance.GetNextLevelHP(AttackerId);
        float nextMAA = AttackerData.Instance.GetNextLevelAttack(AttackerId);
        float nextMAS = AttackerData.Instance.GetNextLevelAttackSpeed(AttackerId);
        int nextMAN = BaseData.Instance.GetNextLevelAttackerNum(ShowBaseId);

        float maxMAH = AttackerData.Instance.GetStepTopLevelHP(AttackerId);
        float maxMAA = AttackerData.Instance.GetStepTopLevelAttack(AttackerId);
        float maxMAS = AttackerData.Instance.GetStepTopLevelAttackSpeed(AttackerId);
        int maxMAN = BaseData.Instance.GetStepTopLevelAttackerNum(ShowBaseId);

        if (WeaponType == 1 || WeaponType == 3)
        {
            MyAttackerAttack = AddSkillAttribute(MyAttackerAttack);
            nextMAA = AddSkillAttribute(nextMAA);
            maxMAA = AddSkillAttribute(maxMAA);
        }

        //因为飞机飞一次攻击也需要计算2次所以这里机翼+2面
        int wingGun = 1;
        if (WeaponType == 3)
        {
            wingGun = 2;
        }

        float curValue = ((MyAttackerHp / 6f + MyAttackerAttack * wingGun) * (1f / MyAttackerSpeed)) * MyAttackerNum;
        float nextValue = ((nextMAH / 6f + nextMAA * wingGun) * (1f / nextMAS)) * nextMAN;
        float maxValue = ((maxMAH / 6f + maxMAA * wingGun) * (1f / maxMAS)) * maxMAN;
        float Progress = curValue / maxValue;
        float nextProgress = nextValue / maxValue;
        int showValue = (int)Mathf.Round(curValue);
        FighterPowerText.GetComponent<TextMesh>().text = showValue.ToString();
        float greenLenth = DataTool.GetPercentData(ShowBaseId, Progress);
        FighterPowerProgress.SetGreenBar(greenLenth);
        float blueLenth = DataTool.GetPercentData(ShowBaseId, nextProgress);
        FighterPowerProgress.SetBlueBar(blueLenth);

        if (IDTool.IsStepTopLevelId(ShowBaseId))
        {
            if (CurLevel >= MaxLevel)
            {
                return;
            }
            // Next-step values use AttackerId + 1 and the attacker count of ShowBaseId + 1.
            nextMAH = AttackerData.Instance.GetHP(AttackerId + 1);
            nextMAA = AttackerData.Instance.GetAttack(AttackerId + 1);
            nextMAS = AttackerData.Instance.GetAttackSpeed(AttackerId + 1);
            nextMAN = BaseData.Instance.GetAttackerNum(ShowBaseId + 1);
            if (WeaponType == 1 || WeaponType == 3)
            {
                nextMAA = AddSkillAttribute(nextMAA);
            }
            nextValue = ((nextMAH / 6f + nextMAA * wingGun) * (1f / nextMAS)) * nextMAN;
        }
        int showNextValue = (int)Mathf.Round(nextValue);
        addFighterPower = showNextValue - showValue;
        FighterPowerPos = GetTextEffectPos(greenLenth, blueLenth, addFighterPower);
    }

    /// <summary>
    /// Speed row for mining units, without a skill bonus; it uses the same bar and delta scheme as
    /// the other rows.
    /// </summary>
    public void SetMiningSpeed()
    {
        float curValue = MiningData.Instance.GetMoveSpeed(MiningId);
        float nextValue = MiningData.Instance.GetNextLevelMoveSpeed(MiningId);
        float maxValue = MiningData.Instance.GetStepTopLevelMoveSpeed(MiningId);

        float Progress = curValue / maxValue;
        float nextProgress = nextValue / maxValue;
        int showValue = (int)Mathf.Round(curValue);
        FighterSpeedText.GetComponent<TextMesh>().text = showValue.ToString();
        float greenLenth = DataTool.GetPercentData(ShowBaseId, Progress);
        FighterSpeedProgress.SetGreenBar(greenLenth);
        float blueLenth = DataTool.GetPercentData(ShowBaseId, nextProgress);
        FighterSpeedProgress.SetBlueBar(blueLenth);

        if (IDTool.IsStepTopLevelId(ShowBaseId))
        {
            if (CurLevel >= MaxLevel)
            {
                return;
            }
            nextValue = MiningData.Instance.GetMoveSpeed(MiningId + 1);
        }
        int showNextValue = (int)Mathf.Round(nextValue);
        addFighterSpeed = showNextValue - showValue;
        FighterSpeedPos = GetTextEffectPos(greenLenth, blueLenth, addFighterSpeed);
        if (addFighterSpeed <= 0)
        {
            FighterSpeedProgress.DisableBlueBar();
        }
    }

    /// <summary>
    /// Move speed row for attacker types; only type 2 gets its skill, applied as a percentage to
    /// all three values.
    /// </summary>
    public void SetFighterSpeed()
    {
        float curValue = AttackerData.Instance.GetMoveSpeed(AttackerId);
        float nextValue = AttackerData.Instance.GetNextLevelMoveSpeed(AttackerId);
        float maxValue = AttackerData.Instance.GetStepTopLevelMoveSpeed(AttackerId);

        if (WeaponType == 2)
        {
            curValue = AddSkillAttribute(curValue);
            nextValue = AddSkillAttribute(nextValue);
            maxValue = AddSkillAttribute(maxValue);
        }

        float Progress = curValue / maxValue;
        float nextProgress = nextValue / maxValue;
        int showValue = (int)Mathf.Round(curValue);
        FighterSpeedText.GetComponent<TextMesh>().text = showValue.ToString();
        float greenLenth = DataTool.GetPercentData(ShowBaseId, Progress);
        FighterSpeedProgress.SetGreenBar(greenLenth);
        float blueLenth = DataTool.GetPercentData(ShowBaseId, nextProgress);
        FighterSpeedProgress.SetBlueBar(blueLenth);

        if (IDTool.IsStepTopLevelId(ShowBaseId))
        {
            if (CurLevel >= MaxLevel)
            {
                return;
            }
            nextValue = AttackerData.Instance.GetMoveSpeed(AttackerId + 1);
            if (WeaponType == 2)
            {
                nextValue = AddSkillAttribute(nextValue);
            }
        }
        int showNextValue = (int)Mathf.Round(nextValue);
        addFighterSpeed = showNextValue - showValue;
        FighterSpeedPos = GetTextEffectPos(greenLenth, blueLenth, addFighterSpeed);
        if (addFighterSpeed <= 0)
        {
            FighterSpeedProgress.DisableBlueBar();
        }
    }

    /// <summary>
    /// Cooldown row for types 5 and 6. Lower is better, so the ratios are inverted as top /
    /// current. Example: current 2, next 1.8 and top 1.5 give 0.75 green, about 0.833 blue, and a
    /// delta of -0.2, shown as "-0.2".
    /// </summary>
    private void SetCDTime()
    {
        float curValue = BaseData.Instance.GetCDTime(ShowBaseId);
        float nextValue = BaseData.Instance.GetNextLevelCDTime(ShowBaseId);
        float maxValue = BaseData.Instance.GetStepTopLevelCDTime(ShowBaseId);

        float Progress = maxValue / curValue;
        float nextProgress = maxValue / nextValue;
        // Shown to three decimals through Round.
        float showValue = Round(curValue);
        FighterSpeedText.GetComponent<TextMesh>().text = showValue.ToString();
        float greenLenth = DataTool.GetPercentData(ShowBaseId, Progress);
        FighterSpeedProgress.SetGreenBar(greenLenth);
        float blueLenth = DataTool.GetPercentData(ShowBaseId, nextProgress);
        FighterSpeedProgress.SetBlueBar(blueLenth);

        if (IDTool.IsStepTopLevelId(ShowBaseId))
        {
            if (CurLevel >= MaxLevel)
            {
                return;
            }
            nextValue = BaseData.Instance.GetCDTime(ShowBaseId + 1);
        }
        float showNextValue = Round(nextValue);
        addFighterSpeed = Round(nextValue - curValue);
        FighterSpeedPos = GetTextEffectPos(greenLenth, blueLenth, addFighterSpeed);
        // Only an exact zero hides the blue bar, since a falling cooldown gives a negative delta.
        if (addFighterSpeed == 0f)
        {
            FighterSpeedProgress.DisableBlueBar();
        }
    }

    #region 
    /// <summary>
    /// Rounds to three decimals: 1.23456 becomes 1234.56, then 1235, then 1.235.
    /// </summary>
    private float Round(float value)
    {
        return Mathf.RoundToInt(value * 1000f) / 1000f;
    }
    #endregion

    /// <summary>
    /// Swaps the base sprite and shrinks it so its width is at most 90; for example, a sprite 120
    /// wide gets scale 0.75. Returns early when the name is unchanged, which also skips the upgrade
    /// animation.
    /// </summary>
    public void SetBase(string baseSpriteName)
    {
        //资源名称相同则不需要更改
        if (string.Compare(baseSpriteName, Base.CurrentSprite.name) == 0)
        {
            return;
        }
        
        // Stops a running base tween and the particles before the swap, so a new animation starts
        // from the resting state.
        HOTween.Kill(Base.transform);
        StopParticleEffect();

        Base.SetSprite(baseSpriteName);
        float xSize = Base.GetBounds().size.x;
        if (xSize > 90f)
        {
            Base.transform.localScale = new Vector3(90f / xSize, 90f / xSize, 1f);
        }

        // Animates only during an upgrade that moves into a new step (ShowBaseId and ShowBaseId -
        // 1 in different steps), and only while active, since Unity cannot start a coroutine on an
        // inactive object.
        if (IsUpgrade && IDTool.GetStep(ShowBaseId) != IDTool.GetStep(ShowBaseId - 1))
        {
            if (gameObject.activeInHierarchy)
            {
                // The From tween starts at z -5 and scale 1.3, eases in to the current values,
                // then calls ShakeBase.
                HOTween.From(Base.transform, 1f, new TweenParms().Prop("localPosition", new Vector3(Base.transform.localPosition.x, Base.transform.localPosition.y, -5f)).Prop("localScale", new Vector3(1.3f, 1.3f, 1f)).Ease(EaseType.EaseInQuart).OnComplete(ShakeBase));
                StartCoroutine(ShowParticleEffect());
            }
        }
        
    }

    /// <summary>
    /// Shows the particles 0.7 seconds in, runs them for 2 seconds, then hides them again.
    /// </summary>
    IEnumerator ShowParticleEffect()
    {
        yield return new WaitForSeconds(0.7f);
        ParticleEffect.gameObject.SetActive(true);
        ParticleEffect.Play();
        yield return new WaitForSeconds(2f);
        StopParticleEffect();
    }

    private void StopParticleEffect()
    {
        ParticleEffect.gameObject.SetActive(false);
        ParticleEffect.Stop();
    }

    private void ShakeBase()
    {
        // Requires a Shake component on the base object.
        Base.transform.GetComponent<Shake>().Play(1f, 3f);
    }

    /// <summary>
    /// Hides every head, then shows one per position with the given sprite; a null or empty list,
    /// or an empty sprite name, leaves all of them hidden. Heads needs at least as many children as
    /// there are positions.
    /// </summary>
    public void SetBaseHeads(Vector3[] baseHeads, string baseHeadSprite)
    {
        for (int i = 0; i < Heads.childCount; i++)
        {
            Heads.GetChild(i).gameObject.SetActive(false);
        }
        if (baseHeads == null || baseHeads.Length == 0 || string.IsNullOrEmpty(baseHeadSprite))
        {
            return;
        }
        for (int i = 0; i < baseHeads.Length; i++)
        {
            Heads.GetChild(i).localPosition = baseHeads[i];
            Heads.GetChild(i).GetComponent<tk2dSprite>().SetSprite(baseHeadSprite);
            Heads.GetChild(i).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// An empty name hides the sprite instead of setting it.
    /// </summary>
    public void SetFighter(string fighterSpriteName)
    {
        if (string.IsNullOrEmpty(fighterSpriteName))
        {
            Fighter.gameObject.SetActive(false);
            return;
        }
        Fighter.SetSprite(fighterSpriteName);
        Fighter.gameObject.SetActive(true);
    }

    /// <summary>
    /// An empty name hides the head instead of setting it.
    /// </summary>
    public void SetFighterHead(string fighterHeadSpriteName)
    {
        if (string.IsNullOrEmpty(fighterHeadSpriteName))
        {
            FighterHead.gameObject.SetActive(false);
            return;
        }
        FighterHead.gameObject.SetActive(true);
        FighterHead.SetSprite(fighterHeadSpriteName);
    }

    /// <summary>
    /// hasBuy false takes precedence over isStepTopLevel.
    /// </summary>
    public void SetUpgradeText(bool hasBuy, bool isStepTopLevel)
    {
        if (!hasBuy)
        {
            this.UpgradeText.SetSprite("goumai");
            return;
        }
        if (isStepTopLevel)
        {
            this.UpgradeText.SetSprite("jinjie");
            return;
        }
        this.UpgradeText.SetSprite("shengji");
    }

    /// <summary>
    /// Subscribes to the static currency event, then recomputes the HP row, one stat row chosen by
    /// WeaponType, and the cost area, using the ids last set by SetUpgradeInfoData. Type 2
    /// refreshes its speed row, types 1, 3, 4 and 5 their first row, and type 6 has no case.
    /// </summary>
    void OnEnable()
    {
        PlayerData.ChangeGoldenJewel += this.ChangeGoldenJewel;
        SetBaseHP();
        switch (WeaponType)
        {
            case 1:
                SetFighterPower();
                break;
            case 2:
                SetFighterSpeed();
                break;
            case 3:
                SetFighterPower();
                break;
            case 4:
                SetMiningVolume();
                break;
            case 5:
                SetCannonOrLaserPower();
                break;
        }
        SetUpgradeCondition();
    }

    /// <summary>
    /// Pairs with OnEnable, so the static event does not keep calling this component while it is
    /// disabled or after it is destroyed.
    /// </summary>
    void OnDisable()
    {
        PlayerData.ChangeGoldenJewel -= this.ChangeGoldenJewel;
    }

    /// <summary>
    /// Handler receiving the new golden and jewel totals. It re-checks only the currency cost
    /// against the total matching costType, colouring both layouts' price text white when
    /// affordable and grey otherwise; the energy and weapon flags are left unchanged.
    /// </summary>
    private void ChangeGoldenJewel(int goldenNum, int jewelNum)
    {
        if (this.costType == 0)
        {
            if (this.costNum <= goldenNum)
            {
                this.IsCostEnough = true;
                this.ShengjieGoldenNum.color = new Color(1f, 1f, 1f);
                this.ShengjiGoldenNum.color = new Color(1f, 1f, 1f);
                return;
            }
            this.IsCostEnough = false;
            this.ShengjieGoldenNum.color = new Color(0.5f, 0.5f, 0.5f);
            this.ShengjiGoldenNum.color = new Color(0.5f, 0.5f, 0.5f);
            return;
        }
        else
        {
            if (this.costNum <= jewelNum)
            {
                this.IsCostEnough = true;
                this.ShengjieGoldenNum.color = new Color(1f, 1f, 1f);
                this.ShengjiGoldenNum.color = new Color(1f, 1f, 1f);
                return;
            }
            this.IsCostEnough = false;
            this.ShengjieGoldenNum.color = new Color(0.5f, 0.5f, 0.5f);
            this.ShengjiGoldenNum.color = new Color(0.5f, 0.5f, 0.5f);
            return;
        }
    }

    /// <summary>
    /// Fills the cost area from the cost entry of BaseId + 1 and sets the three affordability
    /// flags. At MaxLevel it only shows the max part, leaving the flags and cached costs as they
    /// were.
    /// </summary>
    private void SetUpgradeCondition()
    {
        if (IDTool.GetCurLevel(BaseId) >= MaxLevel)
        {
            ConditionMaxLevelPart.SetActive(true);
            ConditionNoMaxLevelPart.SetActive(false);
            return;
        }
        ConditionMaxLevelPart.SetActive(false);
        ConditionNoMaxLevelPart.SetActive(true);
        this.costweaponId = BaseData.Instance.GetCostWeaponType(BaseId + 1);
        this.costWeaponNum = BaseData.Instance.GetCostWeaponNum(BaseId + 1);
        this.costEnergyNum = BaseData.Instance.GetCostEnergyNum(BaseId + 1);
        this.costType = BaseData.Instance.GetCostType(BaseId + 1);
        this.costNum = BaseData.Instance.GetCostNum(BaseId + 1);
        // A nonzero cost weapon id selects the layout that includes a weapon cost.
        if (this.costweaponId != 0)
        {
            this.ShengjiPart.SetActive(false);
            this.ShengjiePart.SetActive(true);
            if (this.costType == 0)
            {
                this.ShengjieCostType.SetSprite("golden");
                if (this.costNum <= PlayerData.Instance.GetGolden())
                {
                    this.IsCostEnough = true;
                    this.ShengjieGoldenNum.color = new Color(1f, 1f, 1f);
                }
                else
                {
                    this.IsCostEnough = false;
                    this.ShengjieGoldenNum.color = new Color(0.5f, 0.5f, 0.5f);
                }
            }
            else
            {
                this.ShengjieCostType.SetSprite("jewel");
                if (this.costNum <= PlayerData.Instance.GetJewel())
                {
                    this.IsCostEnough = true;
                    this.ShengjieGoldenNum.color = new Color(1f, 1f, 1f);
                }
                else
                {
                    this.IsCostEnough = false;
                    this.ShengjieGoldenNum.color = new Color(0.5f, 0.5f, 0.5f);
                }
            }
            this.ShengjieGoldenNum.text = "X" + this.costNum;
            this.ShengjieEnergyNum.text = "X" + this.costEnergyNum;
            this.ShengjieWeaponNum.text = "X" + this.costWeaponNum;
            if (this.costEnergyNum <= PlayerData.Instance.GetEnergy())
            {
                this.IsEnergyEnough = true;
                this.ShengjieEnergyNum.color = new Color(1f, 1f, 1f);
            }
            else
            {
                this.IsEnergyEnough = false;
                this.ShengjieEnergyNum.color = new Color(0.5f, 0.5f, 0.5f);
            }
            // Reads the weapon count through GetSameStepPackageObjNum with the same id, flag and
            // BaseId that ReduceSameStepPackageObj later receives when spending.
            if (this.costWeaponNum <= PlayerData.Instance.GetSameStepPackageObjNum(this.costweaponId, true, BaseId))
            {
                this.IsWeaponEnough = true;
                this.ShengjieWeaponNum.color = new Color(1f, 1f, 1f);
            }
            else
            {
                this.IsWeaponEnough = false;
                this.ShengjieWeaponNum.color = new Color(0.5f, 0.5f, 0.5f);
            }
            this.ShengjieCostWeapon.SetSprite(BaseData.Instance.GetPackageSprite(this.costweaponId));
            int step = IDTool.GetStep(this.costweaponId);
            // Star children must be named Star0, Star1 and so on; the first "step" of them are
            // shown.
            for (int i = 0; i < this.ShengjieWeaponStars.childCount; i++)
            {
                if (i < step)
                {
                    this.ShengjieWeaponStars.FindChild("Star" + i).gameObject.SetActive(true);
                }
                else
                {
                    this.ShengjieWeaponStars.FindChild("Star" + i).gameObject.SetActive(false);
                }
            }
            return;
        }
        this.ShengjiPart.SetActive(true);
        this.ShengjiePart.SetActive(false);
        // This layout has no weapon cost, so the flag is forced true.
        this.IsWeaponEnough = true;
        if (this.costType == 0)
        {
            this.ShengjiCostType.SetSprite("golden");
            if (this.costNum <= PlayerData.Instance.GetGolden())
            {
                this.IsCostEnough = true;
                this.ShengjiGoldenNum.color = new Color(1f, 1f, 1f);
            }
            else
            {
                this.IsCostEnough = false;
                this.ShengjiGoldenNum.color = new Color(0.5f, 0.5f, 0.5f);
            }
        }
        else
        {
            this.ShengjiCostType.SetSprite("jewel");
            if (this.costNum <= PlayerData.Instance.GetJewel())
            {
                this.IsCostEnough = true;
                this.ShengjiGoldenNum.color = new Color(1f, 1f, 1f);
            }
            else
            {
                this.IsCostEnough = false;
                this.ShengjiGoldenNum.color = new Color(0.5f, 0.5f, 0.5f);
            }
        }
        this.ShengjiGoldenNum.text = "X" + this.costNum;
        this.ShengjiEnergyNum.text = "X" + this.costEnergyNum;
        if (this.costEnergyNum <= PlayerData.Instance.GetEnergy())
        {
            this.IsEnergyEnough = true;
            this.ShengjiEnergyNum.color = new Color(1f, 1f, 1f);
            return;
        }
        this.IsEnergyEnough = false;
        this.ShengjiEnergyNum.color = new Color(0.5f, 0.5f, 0.5f);
    }

    /// <summary>
    /// Plays the floating texts from their current positions and schedules their reset.
    /// CancelInvoke drops a reset still pending from an earlier click, so it cannot snap the texts
    /// back mid-animation; the new reset fires 0.05 seconds after the animation ends.
    /// </summary>
    private void ShowTextEffect()
    {
        CancelInvoke("SetTextEffectPos");
        SetTextEffectPos();
        ShowTextEffectItem(BaseHPEffectText);
        ShowTextEffectItem(FighterPowerEffectText);
        ShowTextEffectItem(FighterSpeedEffectText);
        //把Text重置在进度条设置好的位置
        Invoke("SetTextEffectPos", ShowTime + 0.05f);
    }

    /// <summary>
    /// Kills old tweens on the object and both text meshes so a repeated call restarts cleanly,
    /// then moves it up 40 units over ShowTime and fades the text and its child to transparent
    /// during the second half.
    /// </summary>
    private void ShowTextEffectItem(GameObject o)
    {
        HOTween.Kill(o.transform);
        HOTween.Kill(o.GetComponent<TextMesh>());
        HOTween.Kill(o.transform.GetChild(0).GetComponent<TextMesh>());
        Vector3 pos = o.transform.localPosition + new Vector3(0f, 40f, 0f);
        HOTween.To(o.transform, ShowTime, new TweenParms().Prop("localPosition", pos));
        HOTween.To(o.GetComponent<TextMesh>(), HalfShowTime, new TweenParms().Prop("color", new Color(0.1569f, 0.9765f, 0.4353f, 0f)).Delay(HalfShowTime));
        HOTween.To(o.transform.GetChild(0).GetComponent<TextMesh>(), HalfShowTime, new TweenParms().Prop("color", new Color(0f, 0f, 0f, 0f)).Delay(HalfShowTime));
    }

    /// <summary>
    /// At MaxLevel the texts are hidden. Otherwise each one gets its opaque colours, signed text
    /// and computed position back, using the values from the last stat pass, so this must run after
    /// SetUpgradeInfoData.
    /// </summary>
    private void SetTextEffectPos()
    {
        if (CurLevel >= MaxLevel)
        {
            BaseHPEffectText.SetActive(false);
            FighterPowerEffectText.SetActive(false);
            FighterSpeedEffectText.SetActive(false);
            return;
        }
        BaseHPEffectText.SetActive(true);
        FighterPowerEffectText.SetActive(true);
        FighterSpeedEffectText.SetActive(true);
        SetTextPosItem(BaseHPEffectText, this.addBaseHP, this.BaseHPPos);
        SetTextPosItem(FighterPowerEffectText, this.addFighterPower, this.FighterPowerPos);
        SetTextPosItem(FighterSpeedEffectText, this.addFighterSpeed, this.FighterSpeedPos);
    }

    /// <summary>
    /// Restores the colours that the fade tweens changed. The plus sign is added by hand because
    /// ToString prints only a minus: 50 becomes "+50" and -0.2 becomes "-0.2".
    /// </summary>
    private void SetTextPosItem(GameObject o, float addValue, Vector3 pos)
    {
        o.GetComponent<TextMesh>().color = new Color(0.1569f, 0.9765f, 0.4353f, 1f);
        o.transform.GetChild(0).GetComponent<TextMesh>().color = new Color(0f, 0f, 0f, 1f);
        if (addValue < 0f)
        { 
            o.GetComponent<TextMesh>().text = "-" + Mathf.Abs(addValue).ToString();
        }
        else
        {
            o.GetComponent<TextMesh>().text = "+" + addValue.ToString();
        }
        // Re-applied after the text changes so the TextLayer and TextShadow components match the
        // new text.
        o.GetComponent<TextLayer>().ApplyWordEffect();
        o.GetComponent<TextShadow>().ApplyTextShadow();
        o.transform.localPosition = pos;
    }

    //nextProgress >= 1的时候，为整个条长，aprice是进度条的长度
    private Vector3 GetTextEffectPos(float Progress, float nextProgress, float addValue)
    {
        if (nextProgress < 1f)
        {
            float aprice;
            float px;
            //绿色进度条的首尾位置为BaseHPProgress.GreenBarFrom和BaseHPProgress.GreenBarTo
            if (addValue == 0f)
            {
                aprice = BaseHPProgress.GreenBarTo - BaseHPProgress.GreenBarFrom;
                px = aprice * Progress + BaseHPProgress.GreenBarFrom;
                return new Vector3(GetMaxPosX(92f + px, addValue), 32f, 0f);
            }
            aprice = BaseHPProgress.BlueBarTo - BaseHPProgress.BlueBarFrom;
            px = aprice * nextProgress + BaseHPProgress.BlueBarFrom;
            return new Vector3(GetMaxPosX(105f + px, addValue), 32f, 0f);

        }
        return new Vector3(110f, 32f, 0f);
    }

    //防止x不断变大挂到外边去
    private float GetMaxPosX(float x, float value)
    {
        int length = Mathf.Abs(value).ToString().Length;
        if (length >= 4)
        {
            if (x > 141f)
            {
                return 125f;
            }
            return x;
        }
        else if (length >= 3)
        {
            if (x > 141f)
            {
                return 141f;
            }
            return x;
        }
        else if (length >= 2)
        {
            if (x > 153f)
            {
                return 153f;
            }
            return x;
        }
        else
        {
            if (x > 166f)
            {
                return 166f;
            }
            return x;
        }
    }
    #region
    //事件监听

    public void BaseUpgradeOnClick()
    {
        if (IsLock)
        {
            return;
        }
        if (CurLevel >= MaxLevel)
        {
            return;
        }
        AudioManger.Instance.Play("ButtonClick");
        //Seclet if turned up to new level
        if (IDTool.IsStepTopLevelId(BaseId))
        {
            int lockStep = IDTool.CanAdvanced(BaseId);
            if (lockStep != 0)
            {
                LevelLock.Show(lockStep, new Vector3(75f, -290f, 0f));
                return;
            }
        }
        if (!IsCostEnough)
        {
            UpgradeNeedTips.Instance.Show(costType == 0 ? UpgradeNeedTips.NeedType.Golden : UpgradeNeedTips.NeedType.Jewel);
            return;
        }
        if (!IsEnergyEnough)
        {
            UpgradeNeedTips.Instance.Show(UpgradeNeedTips.NeedType.Energy);
            return;
        }
        if (!IsWeaponEnough)
        {
            UpgradeNeedTips.Instance.Show(UpgradeNeedTips.NeedType.Weapon);
            return;
        }
        // The currency is re-read directly before spending, since the cached flag may be older
        // than the current total.
        if (costType == 0)
        {
            if (PlayerData.Instance.GetGolden() < costNum)
            {
                PlayerData.Instance.NoEnoughCostNum(0);
                return;
            }
            PlayerData.Instance.ReduceGolden(costNum);
        }
        else
        {
            if (PlayerData.Instance.GetJewel() < costNum)
            {
                PlayerData.Instance.NoEnoughCostNum(1);
                return;
            }
            PlayerData.Instance.ReduceJewel(costNum);
        }
        // Energy is spent on the strength of IsEnergyEnough; weapons only when the cost names one.
        PlayerData.Instance.ReduceEnergy(costEnergyNum);
        if (costweaponId != 0)
        {
            PlayerData.Instance.ReduceSameStepPackageObj(costweaponId, costWeaponNum, true, BaseId);
        }
        // A level 0 base shows no floating text. ShowTextEffect runs before the redraw, so the
        // texts animate with the old deltas and positions, and its delayed reset then places the
        // new ones.
        if (IDTool.GetCurLevel(BaseId) != 0)
        {
            ShowTextEffect();
        }
        //Upgrade success
        IsUpgrade = true;
        upgradeDataManage.UpgradeBase(BaseId);
        UpgradeSameTypeBaseId(BaseId);
        SetUpgradeInfoData(BaseId + 1);
        AchievementCheck();
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Upgrade_Base, new string[] { "升级到", this.BaseId.ToString() });
    }

    /// <summary>
    /// Replaces the first match with id + 1, so browsing left and right returns the upgraded id
    /// rather than the old one.
    /// </summary>
    private void UpgradeSameTypeBaseId(int oldBaseId)
    {
        for (int i = 0; i < SameTypeBaseIds.Length; i++)
        {
            if (SameTypeBaseIds[i] == oldBaseId)
            {
                SameTypeBaseIds[i] = oldBaseId + 1;
                break;
            }
        }
    }

    private void AchievementCheck()
    {
        NewAchievementCheckManage.Instance.Check(NewAchievementType.UpgradeWeaponCount, 1f);
    }

    /// <summary>
    /// Shows the previous same-type base and makes it this slot's selection through
    /// ChangeSelectedBase(old, new). It relies on SetLeftRightBtn hiding this button at index 0 to
    /// keep the index in range.
    /// </summary>
    private void LeftBtnOnClick()
    {
        AudioManger.Instance.Play("ButtonClick");
        SameTypeBaseShowIndex -= 1;
        IsUpgrade = false;
        upgradeDataManage.ChangeSelectedBase(BaseId, SameTypeBaseIds[SameTypeBaseShowIndex]);
        SetUpgradeInfoData(SameTypeBaseIds[SameTypeBaseShowIndex]);
        SetTextEffectPos();

        RoleBoard.localPosition = new Vector3(106f, 109f, 1f);
        AttributeBox.localPosition = new Vector3(106f, -90f, 1f);
        UpgradeCondition.localPosition = new Vector3(106f, -210f, 1f);
        BottomPart.localPosition = new Vector3(0f, 0f, 1f);
        // Each section starts 200 units to the left and eases back, arriving after 1 to 1.9
        // seconds.
        HOTween.From(RoleBoard, 1f, new TweenParms().Prop("localPosition", new Vector3(this.RoleBoard.localPosition.x - 200f, 109f, 1f)).Ease(EaseType.EaseOutQuart));
        HOTween.From(AttributeBox, 1.3f, new TweenParms().Prop("localPosition", new Vector3(this.AttributeBox.localPosition.x - 200f, -90f, 1f)).Ease(EaseType.EaseOutQuart));
        HOTween.From(UpgradeCondition, 1.6f, new TweenParms().Prop("localPosition", new Vector3(this.UpgradeCondition.localPosition.x - 200f, -210f, 1f)).Ease(EaseType.EaseOutQuart));
        HOTween.From(BottomPart, 1.9f, new TweenParms().Prop("localPosition", new Vector3(this.BottomPart.localPosition.x - 200f, 0f, 1f)).Ease(EaseType.EaseOutQuart));
    }

    /// <summary>
    /// Mirror of LeftBtnOnClick: it moves to the next id and relies on SetLeftRightBtn hiding this
    /// button on the last index.
    /// </summary>
    private void RightBtnOnClick()
    {
        AudioManger.Instance.Play("ButtonClick");
        SameTypeBaseShowIndex += 1;
        IsUpgrade = false;
        upgradeDataManage.ChangeSelectedBase(BaseId, SameTypeBaseIds[SameTypeBaseShowIndex]);
        SetUpgradeInfoData(SameTypeBaseIds[SameTypeBaseShowIndex]);
        SetTextEffectPos();

        RoleBoard.localPosition = new Vector3(106f, 109f, 1f);
        AttributeBox.localPosition = new Vector3(106f, -90f, 1f);
        UpgradeCondition.localPosition = new Vector3(106f, -210f, 1f);
        BottomPart.localPosition = new Vector3(0f, 0f, 1f);
        // Each section starts 200 units to the right and eases back into place.
        HOTween.From(RoleBoard, 1f, new TweenParms().Prop("localPosition", new Vector3(this.RoleBoard.localPosition.x + 200f, 109f, 1f)).Ease(EaseType.EaseOutQuart));
        HOTween.From(AttributeBox, 1.3f, new TweenParms().Prop("localPosition", new Vector3(this.AttributeBox.localPosition.x + 200f, -90f, 1f)).Ease(EaseType.EaseOutQuart));
        HOTween.From(UpgradeCondition, 1.6f, new TweenParms().Prop("localPosition", new Vector3(this.UpgradeCondition.localPosition.x + 200f, -210f, 1f)).Ease(EaseType.EaseOutQuart));
        HOTween.From(BottomPart, 1.9f, new TweenParms().Prop("localPosition", new Vector3(this.BottomPart.localPosition.x + 200f, 0f, 1f)).Ease(EaseType.EaseOutQuart));
    }
    #endregion
}
