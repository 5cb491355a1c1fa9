/*
 * Drives a detail panel that shows one item: a wreckage piece, a stored object, a stored weapon or
 * an equipped weapon. It can also upgrade that item and play a short floating-number effect. Show
 * stores the id and type, then calls HideButtonByType to set which widgets are visible, then
 * SetInfo to fill them; it then slides the box in from the right. SetInfo fills the shared texts
 * and picks the type-specific panel: upgrade costs, wreckage conversion, or the HP, attack and
 * speed bars built by the Set* stat methods. SetUpgradeCondition stores cost fields and the
 * Is*Enough flags, which UpgradeOnClick later checks and spends. The stat methods store each row's
 * increase and label position, and SetTextEffectPos and ShowTextEffect read those values. Hide
 * runs HideCallBack, slides the box out, and then deactivates the object.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// Kind of item the panel shows; it selects the buttons, the title sprite and the data source.
/// Wreckage ids are mapped through WreckageData to a base id, while the other three kinds use their
/// id directly as the base id.
/// </summary>
public enum ObjectDetailType
{
    Wreckage,
    PackageObj,
    PackageWeapon,
    AlreadyEquip
}

/// <summary>
/// All public fields are scene references. The object is activated by Show and deactivated by
/// HideAnimEnd once the hide tween finishes.
/// </summary>
public class ObjectDetailBox : MonoBehaviour 
{
    public Transform Box;

    public tk2dSprite TitleText;
    public tk2dSprite Icon;
    public tk2dSprite UpgradeText;

    public TextMesh Name;
    public TextMesh LV;
    public TextMesh HasNum;
    public TextMesh Desc;
    public TextMesh GetPlace;
    public TextMesh EnergyNum;

    public Transform CurStars;

    public GameObject EquipBtn;
    public GameObject GetEnergyBtn;
    public GameObject UpgradeBtn;

    public GameObject AlreadyEquip;
    public GameObject AttributeObj;
    public GameObject MaxLevelBtn;
    public GameObject UpgradeCondition;
    public GameObject ConditionNoMaxLevelPart;
    public GameObject ConditionMaxLevelPart;
    public GameObject ShengjiPart;
    public tk2dTextMesh ShengjiGoldenNum;
    public tk2dTextMesh ShengjiEnergyNum;
    public tk2dSprite ShengjiCostType;
    public GameObject ShengjiePart;
    public tk2dTextMesh ShengjieGoldenNum;
    public tk2dTextMesh ShengjieEnergyNum;
    public tk2dTextMesh ShengjieWeaponNum;
    public Transform ShengjieWeaponStars;
    public tk2dSprite ShengjieCostType;
    public tk2dSprite ShengjieCostWeapon;

    public GameObject HPText;
    public ProgressBar HPProgress;

    public GameObject AttackText;
    public GameObject AttackNameText;
    public ProgressBar AttackProgress;

    public GameObject MoveSpeedText;
    public GameObject MoveSpeedNameText;
    public ProgressBar MoveSpeedProgress;

    public EasyFontTextMesh HPEffectText;
    public EasyFontTextMesh AttackEffectText;
    public EasyFontTextMesh MoveSpeedEffectText;

    /// <summary>
    /// Costs of the next upgrade, read from the entry at ObjectId + 1 by SetUpgradeCondition and
    /// spent by UpgradeOnClick. A costweaponId of 0 means no items are consumed. A costType of 0
    /// means golden and any other value means jewel.
    /// </summary>
    private int costweaponId;
    private int costWeaponNum;
    private int costEnergyNum;
    private int costType;
    private int costNum;

    /// <summary>
    /// Set only in SetUpgradeCondition's below-max branch, so they keep the last values written
    /// there. UpgradeOnClick tests them in the order cost, energy, weapon and shows a tip for the
    /// first one that is false.
    /// </summary>
    private bool IsCostEnough = true;
    private bool IsEnergyEnough = true;
    private bool IsWeaponEnough = true;

    public GameObject WreckageCondition;
    public tk2dSprite WreckageIcon;
    public tk2dSprite WreckageToBaseIcon;
    public Transform WreckageStars;
    public Transform WreckageToBaseStars;
    public tk2dTextMesh WreckageTargetNum;

    public LevelLockBoard LevelLock;

    private UIControl UIControlScript;

    /// <summary>
    /// For Wreckage this is the wreckage id; for the other kinds it is the base id. UpgradeOnClick
    /// adds 1 to it after a purchase, matching the ObjectId + 1 lookups used for next-level costs.
    /// </summary>
    private int ObjectId;
    private ObjectDetailType ObjectType;

    /// <summary>
    /// Filled by SetInfo. CurLevel &gt;= MaxLevel hides the upgrade button, makes every stat setter
    /// return before computing its increase, and hides the floating texts.
    /// </summary>
    private int CurLevel;
    private int MaxLevel;
    
    /// <summary>
    /// Result of IDTool.GetWeaponType(BaseId). Values 1–6 pick the stat path in SetPropertyData and
    /// the skill slot in AddSkillAttribute.
    /// </summary>
    private int WeaponType;

    /// <summary>
    /// BaseId keys every BaseData lookup for the stat bars. AttackerId is derived from it for types
    /// 1–3, and MiningId for type 4.
    /// </summary>
    private int BaseId;
    private int AttackerId;
    private int MiningId;

    /// <summary>
    /// Rounded difference between the next level's value and the current displayed value for each
    /// row. addFighterPower and addFighterSpeed are shared by the fighter, mining and cannon paths,
    /// so they hold whatever the last setter that ran wrote.
    /// </summary>
    private int addBaseHP;
    private int addFighterPower;
    private float addFighterSpeed;

    /// <summary>
    /// Local positions of the three floating texts, produced by GetTextEffectPos next to the end of
    /// the matching progress bar.
    /// </summary>
    private Vector3 BaseHPPos;
    private Vector3 FighterPowerPos;
    private Vector3 FighterSpeedPos;

    /// <summary>
    /// ShowTime is how long a floating text rises. HalfShowTime is both the fade delay and the fade
    /// length, so the fade ends together with the rise.
    /// </summary>
    private float ShowTime = 1f;
    private float HalfShowTime = 0.5f;

    /// <summary>
    /// Listeners are optional; each click handler checks its event for null before raising it.
    /// </summary>
    public delegate void ClickCallBackHandler();
    public event ClickCallBackHandler BackOnClickCallBack;
    public event ClickCallBackHandler GetEnergyOnClickCallBack;
    public event ClickCallBackHandler UpgradeOnClickCallBack;
    public event ClickCallBackHandler EquipOnClickCallBack;
    public event ClickCallBackHandler HideCallBack;

    /// <summary>
    /// ObjectType must be set before HideButtonByType, which reads it. SetInfo must run after
    /// HideButtonByType, because SetInfo and SetUpgradeCondition override UpgradeBtn for max-level
    /// and PackageObj items.
    /// </summary>
    public void Show(ObjectDetailType type,int objId)
    {
        ObjectId = objId;
        ObjectType = type;

        // Cached on first Show; HideAnimEnd depends on it being set.
        if (UIControlScript == null)
        {
            UIControlScript = GameObject.FindObjectOfType<UIControl>();
        }

        HideButtonByType();
        SetInfo();

         // Wreckage skips SetPropertyData, so the increase and position fields would hold values
         // from an earlier item; the effect texts are therefore not repositioned.
         if (ObjectType != ObjectDetailType.Wreckage)
        {
            SetTextEffectPos();
        }

        gameObject.SetActive(true);
        // Sets the resting position first, then HOTween.From animates from x = 1000 back to it
        // over 0.4 s, so the box slides in from the right.
        Box.localPosition = new Vector3(0, -50);
        HOTween.From(Box, 0.4f, new TweenParms().Prop("localPosition", new Vector3(1000, -50, 0)).Ease(EaseType.EaseInOutBack));
    }

    /// <summary>
    /// Two passes. The first fills name, icon, level, description, stars and count. The second
    /// fills the type-specific condition panel. The stat bars come last because they need BaseId,
    /// CurLevel and MaxLevel from the first pass.
    /// </summary>
    private void SetInfo()
    {
        switch (ObjectType)
        {
            case ObjectDetailType.PackageObj:
            case ObjectDetailType.PackageWeapon:
            case ObjectDetailType.AlreadyEquip:
                {
                    BaseId = ObjectId;
                    CurLevel = IDTool.GetCurLevel(ObjectId);
                    MaxLevel = BaseData.Instance.GetMaxLevel(ObjectId);

                    // cur is the level inside the current step and max is that step's top level,
                    // shown as "LV.cur/max". When they are equal the next upgrade crosses a step,
                    // so the button shows "jinjie"; otherwise it shows "shengji". For example, 5/5
                    // gives "jinjie" and 3/5 gives "shengji".
                    int cur = IDTool.GetStepLevel(ObjectId);
                    int max = IDTool.GetThisStepTopLevel(ObjectId);

                    if (CurLevel >= MaxLevel)
                    {
                        UpgradeBtn.SetActive(false);
                    }
                    else
                    {
                        UpgradeBtn.SetActive(true);
                        if (cur == max)
                        {
                            UpgradeText.SetSprite("jinjie");
                        }
                        else
                        {
                            UpgradeText.SetSprite("shengji");
                        }
                    }

                    Icon.SetSprite(BaseData.Instance.GetPackageSprite(ObjectId));
                    EnergyNum.text = "x" + BaseData.Instance.GetContainEnergy(ObjectId);
                    Name.text = BaseData.Instance.GetBaseName(ObjectId);
                    LV.text = "LV." + cur + "/" + max;
                    Desc.text = BaseData.Instance.GetPackageDesc(ObjectId);
                    // ApplyWordEffect is called after the text is assigned so the effect runs on
                    // the new description.
                    Desc.GetComponent<TextLayer>().ApplyWordEffect();
                    GetPlace.text = BaseData.Instance.GetGetPlace(ObjectId);
                    SetStar(IDTool.GetStep(ObjectId));
                    // Only wreckage shows an owned count; package items hide it.
                    HasNum.gameObject.SetActive(false); 
                    break;
                }
            case ObjectDetailType.Wreckage:
                {
                    // Name and icon come from the wreckage record, while level, description,
                    // source place and stars come from the base item it converts into.
                    int id = WreckageData.Instance.GetBaseId(ObjectId);
                    BaseId = id;
                    CurLevel = IDTool.GetCurLevel(id);
                    MaxLevel = BaseData.Instance.GetMaxLevel(id);

                    Icon.SetSprite(WreckageData.Instance.GetWreckageSprite(ObjectId));
                    Name.text = WreckageData.Instance.GetWreckageName(ObjectId);
                    LV.text = "LV." + IDTool.GetStepLevel(id) + "/" + IDTool.GetThisStepTopLevel(id);
                    Desc.text = BaseData.Instance.GetPackageDesc(id);
                    Desc.GetComponent<TextLayer>().ApplyWordEffect();
                    GetPlace.text = BaseData.Instance.GetGetPlace(id);
                    // Number of this wreckage the player owns, read from PlayerData.
                    HasNum.text = PlayerData.Instance.GetWreckageObjNum(ObjectId).ToString();
                    SetStar(IDTool.GetStep(id));
                    HasNum.gameObject.SetActive(true); 
                    break;
                }
        }

        // PackageObj switches off UpgradeBtn here, even if the first pass switched it on below max
        // level, so stored objects never show an upgrade button.
        switch (ObjectType)
        {
            case ObjectDetailType.AlreadyEquip: SetUpgradeCondition(); break;
            case ObjectDetailType.PackageObj: UpgradeBtn.SetActive(false); break;
            case ObjectDetailType.PackageWeapon: SetUpgradeCondition(); break;
            case ObjectDetailType.Wreckage: SetWreckageCondition(); break;
        }

        // Wreckage has no attribute bars, so SetPropertyData is skipped and the bar fields keep
        // their earlier state.
        if (ObjectType != ObjectDetailType.Wreckage)
        {
           SetPropertyData();
        }
    }

    /// <summary>
    /// Lights the first `step` children of CurStars and switches off the rest. With 5 children and
    /// step 3, children 0–2 are on and 3–4 are off. A step of 0 or less lights none, and a step
    /// above the child count lights all.
    /// </summary>
    private void SetStar(int step)
    {
        for (int i = 0; i < CurStars.childCount; i++)
        {
            if (i < step)
            {
                CurStars.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                CurStars.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Resets every optional widget to a baseline before enabling the ones for the current type.
    /// Because of this, a type change such as EquipOnClick leaves no buttons from the previous type
    /// showing.
    /// </summary>
    private void HideButtonByType()
    {
        LV.gameObject.SetActive(true);
        AttributeObj.SetActive(true);

        UpgradeCondition.SetActive(false);
        WreckageCondition.SetActive(false);
        EnergyNum.gameObject.SetActive(false);
        AlreadyEquip.SetActive(false);
        EquipBtn.SetActive(false);
        GetEnergyBtn.SetActive(false);
        UpgradeBtn.SetActive(false);

        switch (ObjectType)
        {
            case ObjectDetailType.AlreadyEquip:
                {
                    UpgradeBtn.SetActive(true);
                    AlreadyEquip.SetActive(true);
                    UpgradeCondition.SetActive(true);
                    // Title sprite names are atlas keys used exactly as given.
                    TitleText.SetSprite("wuqi_title"); 
                    break;
                }
            case ObjectDetailType.PackageObj:
                {
                    GetEnergyBtn.SetActive(true);
                    EnergyNum.gameObject.SetActive(true);
                    AttributeObj.SetActive(false);
                    LV.gameObject.SetActive(false);
                    TitleText.SetSprite("nengliang_title"); 
                    break;
                }
            case ObjectDetailType.PackageWeapon:
                {
                    EquipBtn.SetActive(true);
                    UpgradeBtn.SetActive(true);
                    GetEnergyBtn.SetActive(true);
                    EnergyNum.gameObject.SetActive(true);
                    UpgradeCondition.SetActive(true);
                    TitleText.SetSprite("wuqi_title"); 
                    break;
                }
            case ObjectDetailType.Wreckage:
                {
                    UpgradeCondition.SetActive(true);
                    WreckageCondition.SetActive(true);
                    // Both cost layouts are hidden for wreckage; the conversion rows in
                    // WreckageCondition are shown instead.
                    ConditionMaxLevelPart.SetActive(false);
                    ConditionNoMaxLevelPart.SetActive(false);
                    TitleText.SetSprite("canhai_title"); 
                    break;
                }
        }
    }

    /// <summary>
    /// Relies on MaxLevel set earlier in SetInfo. At max level it shows the max-level part and
    /// button. Otherwise it loads the next entry's costs and shows one of two layouts: ShengjiePart
    /// when items are consumed, or ShengjiPart when only currency and energy are needed.
    /// </summary>
    private void SetUpgradeCondition()
    {
        if (IDTool.GetCurLevel(ObjectId) >= MaxLevel)
        {
            ConditionMaxLevelPart.SetActive(true);
            ConditionNoMaxLevelPart.SetActive(false);
            UpgradeBtn.SetActive(false);
            MaxLevelBtn.SetActive(true);
        }
        else
        {
            ConditionMaxLevelPart.SetActive(false);
            ConditionNoMaxLevelPart.SetActive(true);
            UpgradeBtn.SetActive(true);
            MaxLevelBtn.SetActive(false);

            // ObjectId + 1 is the entry for the level being upgraded to, so the costs shown are
            // the price of reaching it.
            costweaponId = BaseData.Instance.GetCostWeaponType(ObjectId + 1);
            costWeaponNum = BaseData.Instance.GetCostWeaponNum(ObjectId + 1);
            costEnergyNum = BaseData.Instance.GetCostEnergyNum(ObjectId + 1);
            costType = BaseData.Instance.GetCostType(ObjectId + 1);
            costNum = BaseData.Instance.GetCostNum(ObjectId + 1);

            if (costweaponId != 0)
            {
                ShengjiPart.SetActive(false);
                ShengjiePart.SetActive(true);

                // Each cost is compared with the player's live balance. White text means
                // affordable; 0.5 grey means short, and the matching flag is cleared.
                if (costType == 0)
                {
                    ShengjieCostType.SetSprite("golden");
                    if (costNum <= PlayerData.Instance.GetGolden())
                    {
                        IsCostEnough = true;
                        ShengjieGoldenNum.color = new Color(1, 1, 1);
                    }
                    else
                    {
                        IsCostEnough = false;
                        ShengjieGoldenNum.color = new Color(0.5f, 0.5f, 0.5f);
                    }
                }
                else
                {
                    ShengjieCostType.SetSprite("jewel");
                    if (costNum <= PlayerData.Instance.GetJewel())
                    {
                        IsCostEnough = true;
                        ShengjieGoldenNum.color = new Color(1, 1, 1);
                    }
                    else
                    {
                        IsCostEnough = false;
                        ShengjieGoldenNum.color = new Color(0.5f, 0.5f, 0.5f);
                    }
                }

                // Amounts are prefixed with "X" in both layouts.
                ShengjieGoldenNum.text = "X" + costNum;
                ShengjieEnergyNum.text = "X" + costEnergyNum;
                ShengjieWeaponNum.text = "X" + costWeaponNum;

                if (costEnergyNum <= PlayerData.Instance.GetEnergy())
                {
                    IsEnergyEnough = true;
                    ShengjieEnergyNum.color = new Color(1, 1, 1);
                }
                else
                {
                    IsEnergyEnough = false;
                    ShengjieEnergyNum.color = new Color(0.5f, 0.5f, 0.5f);
                }

                // PlayerData counts owned items at the same step as costweaponId. The equipped
                // case passes true, and both cases pass ObjectId, so the counting rule lives in
                // PlayerData.
                int num = 0;
                if (ObjectType == ObjectDetailType.AlreadyEquip)
                {
                   num = PlayerData.Instance.GetSameStepPackageObjNum(costweaponId, true, ObjectId);
                }
                else
                {
                   num = PlayerData.Instance.GetSameStepPackageObjNum(costweaponId, false, ObjectId);
                }

                if (costWeaponNum <= num)
                {
                    IsWeaponEnough = true;
                    ShengjieWeaponNum.color = new Color(1, 1, 1);
                }
                else
                {
                    IsWeaponEnough = false;
                    ShengjieWeaponNum.color = new Color(0.5f, 0.5f, 0.5f);
                }

                ShengjieCostWeapon.SetSprite(BaseData.Instance.GetPackageSprite(costweaponId));

                // Same lighting rule as SetStar, applied to the required item's star row and using
                // that item's step.
                int step = IDTool.GetStep(costweaponId);
                for (int i = 0; i < ShengjieWeaponStars.childCount; i++)
                {
                    if (i < step)
                    {
                        ShengjieWeaponStars.GetChild(i).gameObject.SetActive(true);
                    }
                    else
                    {
                        ShengjieWeaponStars.GetChild(i).gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                ShengjiPart.SetActive(true);
                ShengjiePart.SetActive(false);

                // No items are consumed, so the weapon flag is forced true; a false value left by
                // an earlier item cannot block this upgrade.
                IsWeaponEnough = true;

                if (costType == 0)
                {
                    ShengjiCostType.SetSprite("golden");
                    if (costNum <= PlayerData.Instance.GetGolden())
                    {
                        IsCostEnough = true;
                        ShengjiGoldenNum.color = new Color(1, 1, 1);
                    }
                    else
                    {
                        IsCostEnough = false;
                        ShengjiGoldenNum.color = new Color(0.5f, 0.5f, 0.5f);
                    }
                }
                else
                {
                    ShengjiCostType.SetSprite("jewel");
                    if (costNum <= PlayerData.Instance.GetJewel())
                    {
                        IsCostEnough = true;
                        ShengjiGoldenNum.color = new Color(1, 1, 1);
                    }
                    else
                    {
                        IsCostEnough = false;
                        ShengjiGoldenNum.color = new Color(0.5f, 0.5f, 0.5f);
                    }
                }

                ShengjiGoldenNum.text = "X" + costNum;
                ShengjiEnergyNum.text = "X" + costEnergyNum;

                if (costEnergyNum <= PlayerData.Instance.GetEnergy())
                {
                    IsEnergyEnough = true;
                    ShengjiEnergyNum.color = new Color(1, 1, 1);
                }
                else
                {
                    IsEnergyEnough = false;
                    ShengjiEnergyNum.color = new Color(0.5f, 0.5f, 0.5f);
                }
            }
        }
    }

    /// <summary>
    /// Shows the wreckage icon and the icon of the base item it converts to, lights both star rows
    /// to the base item's step, and shows how many pieces are needed.
    /// </summary>
    private void SetWreckageCondition()
    {
        int baseId = WreckageData.Instance.GetBaseId(ObjectId);
        int step = IDTool.GetStep(baseId);

        WreckageIcon.SetSprite(WreckageData.Instance.GetWreckageSprite(ObjectId));
        WreckageToBaseIcon.SetSprite(BaseData.Instance.GetPackageSprite(baseId));

        for (int i = 0; i < WreckageStars.childCount; i++)
        {
            if (i < step)
            {
                WreckageStars.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                WreckageStars.GetChild(i).gameObject.SetActive(false);
            }

            // The loop is bounded by WreckageStars.childCount but indexes WreckageToBaseStars with
            // the same i, so the second row needs at least as many children.
            if (i < step)
            {
                WreckageToBaseStars.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                WreckageToBaseStars.GetChild(i).gameObject.SetActive(false);
            }
        }

        WreckageTargetNum.text = "X" + WreckageData.Instance.GetTargetNum(ObjectId);
    }

    /// <summary>
    /// The HP row is always filled from the base item. Types 1–3 then use attacker data, type 4
    /// uses mining data, and types 5–6 use the base item's own attack and cooldown. Any other
    /// WeaponType leaves the attack and speed rows and their increase fields unchanged.
    /// </summary>
    private void SetPropertyData()
    {
        SetBaseHP();

        WeaponType = IDTool.GetWeaponType(BaseId);
        switch (WeaponType)
        {
            case 1:// 战车
                {
                    AttackNameText.GetComponent<TextMesh>().text = "战车战力";
                    MoveSpeedNameText.GetComponent<TextMesh>().text = "战车速度";

                    AttackerId = IDTool.GetAttackerId(BaseId);
                    SetFighterPower();
                    SetFighterSpeed();
                    break;
                }
            case 2:// 坦克
                {
                    AttackNameText.GetComponent<TextMesh>().text = "坦克战力";
                    MoveSpeedNameText.GetComponent<TextMesh>().text = "坦克速度";

                    AttackerId = IDTool.GetAttackerId(BaseId);
                    SetFighterPower();
                    SetFighterSpeed();
                    break;
                }
            case 3:// 飞机
                {
                    AttackNameText.GetComponent<TextMesh>().text = "战机战力";
                    MoveSpeedNameText.GetComponent<TextMesh>().text = "战机速度";
                    AttackerId = IDTool.GetAttackerId(BaseId);
                    SetFighterPower();
                    SetFighterSpeed();
                    break;
                }
            case 4:// 矿车
                {
                    AttackNameText.GetComponent<TextMesh>().text = "矿车容量";
                    MoveSpeedNameText.GetComponent<TextMesh>().text = "矿车速度";

                    MiningId = IDTool.GetMiningId(BaseId);
                    SetMiningVolume();
                    SetMiningSpeed();
                    break;
                }
            case 5:// 火炮
                {
                    AttackNameText.GetComponent<TextMesh>().text = "炮弹战力";
                    MoveSpeedNameText.GetComponent<TextMesh>().text = "冷却时间";

                    SetCannonOrLaserPower();
                    SetCDTime();
                    break;
                }
            case 6:// 光炮
                {
                    AttackNameText.GetComponent<TextMesh>().text = "激光战力";
                    MoveSpeedNameText.GetComponent<TextMesh>().text = "冷却时间";

                    SetCannonOrLaserPower();
                    SetCDTime();
                    break;
                }
        }
    }

    /// <summary>
    /// Slot 7 of the skill state holds a skill id. If that skill's level is not 0, its attribute
    /// value is added as a flat bonus; otherwise the bonus is 0.
    /// </summary>
    private float AddSkillBaseHP()
    {
        float addvalue = 0f;
        int[] skillState = PlayerData.Instance.GetSkillState();
        
        if (IDTool.GetCurLevel(skillState[7])!=0)
        {
            addvalue = SkillData.Instance.GetAttriValue(skillState[7]); 
        }

        return addvalue;
    }

    /// <summary>
    /// Picks the skill slot by WeaponType. Type 1 uses slot 0 as a flat add, type 3 slot 1 flat,
    /// type 5 slot 4 flat, type 2 slot 2 as a percent, and type 4 slot 3 as a percent. For example,
    /// type 2 with value 200 and attribute 10 gives 200 × 1.1 = 220. Type 6 and unknown types are
    /// returned unchanged.
    /// </summary>
    private float AddSkillAttribute(float value)
    {
        int[] skillState = PlayerData.Instance.GetSkillState();
        switch (WeaponType)
        {
            case 1:  if (IDTool.GetCurLevel(skillState[0]) != 0)
                     {
                         float addvalue = SkillData.Instance.GetAttriValue(skillState[0]);
                         value += addvalue;
                     }
                     break;
            case 2: if (IDTool.GetCurLevel(skillState[2]) != 0)
                     {
                         float addvalue = SkillData.Instance.GetAttriValue(skillState[2]);
                         value *= (1f + addvalue / 100f);
                     }
                    break;
            case 3:  if (IDTool.GetCurLevel(skillState[1]) != 0)
                     {
                         float addvalue = SkillData.Instance.GetAttriValue(skillState[1]);
                         value += addvalue;
                     }
                    break;
            case 4:  if (IDTool.GetCurLevel(skillState[3]) != 0)
                     {
                         float addvalue = SkillData.Instance.GetAttriValue(skillState[3]);
                         value *= (1f + addvalue / 100f);
                     }
                     break;
            case 5: if (IDTool.GetCurLevel(skillState[4]) != 0)
                     {
                         float addvalue = SkillData.Instance.GetAttriValue(skillState[4]);
                         value += addvalue;
                     }
                     break;
        }
        return value;
    }

    /// <summary>
    /// Reads current, next and step-top HP and adds the same skill bonus to all three. The green
    /// bar shows cur/top and the blue bar next/top, after DataTool.GetPercentData maps each ratio.
    /// For example, 800, 900 and 1000 give ratios 0.8 and 0.9.
    /// </summary>
    public void SetBaseHP()
    {
        float curPower = BaseData.Instance.GetHP(BaseId);
        float nextPower = BaseData.Instance.GetNextLevelHP(BaseId);
        float toplimitPower = BaseData.Instance.GetStepTopLevelHP(BaseId);

        float addSkillValue = AddSkillBaseHP();
        curPower += addSkillValue;
        nextPower += addSkillValue;
        toplimitPower += addSkillValue;

        float currentPowerPercent = curPower / toplimitPower;
        float nextPowerPercent = nextPower / toplimitPower;

        int curPowerValue = (int)Mathf.Round(curPower);
        HPText.GetComponent<TextMesh>().text = curPowerValue.ToString();

        float currentPercentValue = DataTool.GetPercentData(BaseId, currentPowerPercent);
        HPProgress.SetGreenBar(currentPercentValue);
        float nextPercentValue = DataTool.GetPercentData(BaseId, nextPowerPercent);
        HPProgress.SetBlueBar(nextPercentValue);

        // At a step's top level the bars keep the step-top ratios, but the "+N" uses the first
        // level of the next step (BaseId + 1). At max level the method returns before the increase
        // is set; SetTextEffectPos hides the texts in that case.
        if (IDTool.IsStepTopLevelId(BaseId))
        {
            if (CurLevel >= MaxLevel)
            {
                return;
            }
            else
            {
                nextPower = BaseData.Instance.GetHP(BaseId + 1);
                nextPower += addSkillValue;
            }
        }

        // The increase is a difference of rounded values. For example, 800.4 and 900.6 round to
        // 800 and 901, giving +101.
        int nextPowerValue = (int)Mathf.Round(nextPower);
        addBaseHP = nextPowerValue - curPowerValue;
        BaseHPPos = GetTextEffectPos(currentPercentValue, nextPercentValue, addBaseHP);
    }

    /// <summary>
    /// Power = (HP / 6 + attack × multiple) × (1 / attack interval) × unit count. For example, HP
    /// 600, attack 50, interval 2 and 3 units give (100 + 50) × 0.5 × 3 = 225. With type 3's
    /// multiple of 2 the result is 300. The skill bonus for types 1 and 3 applies to attack only.
    /// </summary>
    private void SetFighterPower()
    {
        float curFighterHpum = AttackerData.Instance.GetHP(AttackerId);
        float curPower = AttackerData.Instance.GetAttack(AttackerId);
        float curCDTime = AttackerData.Instance.GetAttackSpeed(AttackerId);
        int curPowerNum = BaseData.Instance.GetAttackerNum(BaseId);

        float nextFighterHpum = AttackerData.Instance.GetNextLevelHP(AttackerId);
        float nextPower = AttackerData.Instance.GetNextLevelAttack(AttackerId);
        float nextCDTime = AttackerData.Instance.GetNextLevelAttackSpeed(AttackerId);
        int nextPowerNum = BaseData.Instance.GetNextLevelAttackerNum(BaseId);

        float toplimitFighterHpum = AttackerData.Instance.GetStepTopLevelHP(AttackerId);
        float toplimitPower = AttackerData.Instance.GetStepTopLevelAttack(AttackerId);
        float toplimitCDTime = AttackerData.Instance.GetStepTopLevelAttackSpeed(AttackerId);
        int toplimitPowerNum = BaseData.Instance.GetStepTopLevelAttackerNum(BaseId);

        if (WeaponType == 1 || WeaponType == 3)
        {
            curPower = AddSkillAttribute(curPower);
            nextPower = AddSkillAttribute(nextPower);
            toplimitPower = AddSkillAttribute(toplimitPower);
        }

        int multiple = 1;
        if (WeaponType == 3)
        {
            multiple = 2;
        }

        // All three values use the same formula so the current/top and next/top ratios compare
        // like with like.
        float currentPower = (curFighterHpum / 6f + curPower * multiple) * (1f / curCDTime) * curPowerNum;
        float nextPowerValue = (nextFighterHpum / 6f + nextPower * multiple) * (1f / nextCDTime) * nextPowerNum; ;
        float toplimitPowerValue = (toplimitFighterHpum / 6f + toplimitPower * multiple) * (1f / toplimitCDTime) * toplimitPowerNum;

        float currentPowerPercent = currentPower / toplimitPowerValue;
        float nextPowerPercent = nextPowerValue / toplimitPowerValue;

        int curPowerValue = (int)Mathf.Round(currentPower);
        AttackText.GetComponent<TextMesh>().text = curPowerValue.ToString();

        float currentPercentValue = DataTool.GetPercentData(BaseId, currentPowerPercent);
        AttackProgress.SetGreenBar(currentPercentValue);
        float nextPercentValue = DataTool.GetPercentData(BaseId, nextPowerPercent);
        AttackProgress.SetBlueBar(nextPercentValue);

        // Crossing to the next step reads the first level of the following attacker and base
        // entries (AttackerId + 1, BaseId + 1) and re-applies the attack skill bonus.
        if (IDTool.IsStepTopLevelId(BaseId))
        {
            if (CurLevel >= MaxLevel)
            {
                return;
            }
            else
            {
                nextFighterHpum = AttackerData.Instance.GetHP(AttackerId+1);
                nextPower = AttackerData.Instance.GetAttack(AttackerId + 1);
                nextCDTime = AttackerData.Instance.GetAttackSpeed(AttackerId + 1);
                nextPowerNum = BaseData.Instance.GetAttackerNum(BaseId + 1);
                if (WeaponType == 1 || WeaponType == 3)
                {
                    nextPower = AddSkillAttribute(nextPower);
                }
                nextPowerValue = (nextFighterHpum / 6f + nextPower * multiple) * (1f / nextCDTime) * nextPowerNum;
            }
        }

        int nextPowerValuenum = (int)Mathf.Round(nextPowerValue);
        addFighterPower = nextPowerValuenum - curPowerValue;
        FighterPowerPos = GetTextEffectPos(currentPercentValue,nextPercentValue,addFighterPower);
    }

    /// <summary>
    /// The move speed skill bonus applies only to type 2, as a percent. If the rounded increase is
    /// 0 or less, the blue preview bar is disabled; at max level the method returns before reaching
    /// that check.
    /// </summary>
    public void SetFighterSpeed()
    {
        float curMoveSpeed = AttackerData.Instance.GetMoveSpeed(AttackerId);
        float nextMoveSpeed = AttackerData.Instance.GetNextLevelMoveSpeed(AttackerId);
        float toplimitMoveSpeed = AttackerData.Instance.GetStepTopLevelMoveSpeed(AttackerId);

        if (WeaponType == 2)
        {
            curMoveSpeed = AddSkillAttribute(curMoveSpeed);
            nextMoveSpeed = AddSkillAttribute(nextMoveSpeed);
            toplimitMoveSpeed = AddSkillAttribute(toplimitMoveSpeed);
        }

        float currentSpeedPercent = curMoveSpeed / toplimitMoveSpeed;
        float nextSpeedPercent = nextMoveSpeed / toplimitMoveSpeed;

        int curSpeedValue = (int)Mathf.Round(curMoveSpeed);
        MoveSpeedText.GetComponent<TextMesh>().text = curSpeedValue.ToString();

        float currentPercentValue = DataTool.GetPercentData(BaseId, currentSpeedPercent);
        MoveSpeedProgress.SetGreenBar(currentPercentValue);
        float nextPercentValue = DataTool.GetPercentData(BaseId, nextSpeedPercent);
        MoveSpeedProgress.SetBlueBar(nextPercentValue);

        if (IDTool.IsStepTopLevelId(BaseId))
        {
            if (CurLevel >= MaxLevel)
            {
                return;
            }
            else
            {
                nextMoveSpeed = AttackerData.Instance.GetMoveSpeed(AttackerId + 1);
                if (WeaponType == 2)
                {
                    nextMoveSpeed = AddSkillAttribute(nextMoveSpeed);
                }
            }
        }

        int nextMoveSpeedValue = (int)Mathf.Round(nextMoveSpeed);
        addFighterSpeed = nextMoveSpeedValue - curSpeedValue;
        FighterSpeedPos = GetTextEffectPos(currentPercentValue, nextPercentValue, addFighterSpeed);

        if (addFighterSpeed <= 0)
        {
            MoveSpeedProgress.DisableBlueBar();
        }
    }

    /// <summary>
    /// Capacity = per-vehicle volume × vehicle count, with skill slot 3 as a percent. The result is
    /// written to the attack row (AttackText, AttackProgress) and to addFighterPower, which replace
    /// the labels set in SetPropertyData.
    /// </summary>
    private void SetMiningVolume()
    {
        float curPower = MiningData.Instance.GetMineVol(MiningId) * BaseData.Instance.GetMiningNum(BaseId);
        float nextPower = MiningData.Instance.GetNextLevelMineVol(MiningId) * BaseData.Instance.GetNextLevelMiningNum(BaseId);
        float toplimitPower = MiningData.Instance.GetStepTopLevelMineVol(MiningId) * BaseData.Instance.GetStepTopLevelMiningNum(BaseId);

        if (WeaponType == 4)
        {
            curPower = AddSkillAttribute(curPower);
            nextPower = AddSkillAttribute(nextPower);
            toplimitPower = AddSkillAttribute(toplimitPower);
        }

        float currentPowerPercent = curPower / toplimitPower;
        float nextPowerPercent = nextPower / toplimitPower;

        int curPowerValue = (int)Mathf.Round(curPower);
        AttackText.GetComponent<TextMesh>().text = curPowerValue.ToString();

        float currentPercentValue = DataTool.GetPercentData(BaseId, currentPowerPercent);
        AttackProgress.SetGreenBar(currentPercentValue);
        float nextPercentValue = DataTool.GetPercentData(BaseId, nextPowerPercent);
        AttackProgress.SetBlueBar(nextPercentValue);

        if (IDTool.IsStepTopLevelId(BaseId))
        {
            if (CurLevel >= MaxLevel)
            {
                return;
            }
            else
            {
                // Both factors of the next step's first level are read with the ids incremented by
                // one.
                nextPower = MiningData.Instance.GetMineVol(MiningId + 1) * BaseData.Instance.GetMiningNum(BaseId + 1);
                if (WeaponType == 4)
                {
                    nextPower = AddSkillAttribute(nextPower);
                }
            }
        }

        int nextPowerValue = (int)Mathf.Round(nextPower);
        addFighterPower = nextPowerValue - curPowerValue;
        FighterPowerPos = GetTextEffectPos(currentPercentValue, nextPercentValue, addFighterPower);

        if (addFighterPower <= 0)
        {
            AttackProgress.DisableBlueBar();
        }
    }

    /// <summary>
    /// Mining speed gets no skill bonus. Otherwise it follows the same current/next/top pattern as
    /// SetFighterSpeed on the speed row.
    /// </summary>
    public void SetMiningSpeed()
    {
        float curMoveSpeed = MiningData.Instance.GetMoveSpeed(MiningId);
        float nextMoveSpeed = MiningData.Instance.GetNextLevelMoveSpeed(MiningId);
        float toplimitMoveSpeed = MiningData.Instance.GetStepTopLevelMoveSpeed(MiningId);

        float currentSpeedPercent = curMoveSpeed / toplimitMoveSpeed;
        float nextSpeedPercent = nextMoveSpeed / toplimitMoveSpeed;

        int curSpeedValue = (int)Mathf.Round(curMoveSpeed);
        MoveSpeedText.GetComponent<TextMesh>().text = curSpeedValue.ToString();

        float currentPercentValue = DataTool.GetPercentData(BaseId, currentSpeedPercent);
        MoveSpeedProgress.SetGreenBar(currentPercentValue);
        float nextPercentValue = DataTool.GetPercentData(BaseId, nextSpeedPercent);
        MoveSpeedProgress.SetBlueBar(nextPercentValue);

        if (IDTool.IsStepTopLevelId(BaseId))
        {
            if (CurLevel >= MaxLevel)
            {
                return;
            }
            else
            {
                nextMoveSpeed = MiningData.Instance.GetMoveSpeed(MiningId + 1);
            }
        }

        int nextMoveSpeedValue = (int)Mathf.Round(nextMoveSpeed);
        addFighterSpeed = nextMoveSpeedValue - curSpeedValue;
        FighterSpeedPos = GetTextEffectPos(currentPercentValue, nextPercentValue, addFighterSpeed);

        if (addFighterSpeed <= 0)
        {
            MoveSpeedProgress.DisableBlueBar();
        }
    }

    /// <summary>
    /// Same power formula as the fighter path but with no multiple. Only type 5 gets the interval
    /// factor, unit count and skill bonus. Type 6 uses HP / 6 + attack with factor 1 and one unit,
    /// so HP 1200 and attack 80 give 280.
    /// </summary>
    private void SetCannonOrLaserPower()
    {
        float curFighterHpum = BaseData.Instance.GetHP(BaseId);
        float curPower = BaseData.Instance.GetAttack(BaseId);
        float curCDTime = BaseData.Instance.GetCDTime(BaseId);

        float nextFighterHpum = BaseData.Instance.GetNextLevelHP(BaseId);
        float nextPower = BaseData.Instance.GetNextLevelAttack(BaseId);
        float nextCDTime = BaseData.Instance.GetNextLevelCDTime(BaseId);

        float toplimitFighterHpum = BaseData.Instance.GetStepTopLevelHP(BaseId);
        float toplimitPower = BaseData.Instance.GetStepTopLevelAttack(BaseId);
        float toplimitCDTime = BaseData.Instance.GetStepTopLevelCDTime(BaseId);

        if (WeaponType == 5)
        {
            curPower = AddSkillAttribute(curPower);
            nextPower = AddSkillAttribute(nextPower);
            toplimitPower = AddSkillAttribute(toplimitPower);
        }

        float multiple0 = 1;
        float multiple1 = 1;
        float multiple2 = 1;
        int powernum = 1;
        // The 1/cooldown factors default to 1, so type 6 ignores cooldown in its power value.
        if (WeaponType == 5)
        {
            powernum = BaseData.Instance.GetAttackerNum(BaseId);
            multiple0 = 1f / curCDTime;
            multiple1 = 1f / nextCDTime;
            multiple2 = 1f / toplimitCDTime;
        }

        float currentPower = (curFighterHpum / 6f + curPower) * multiple0 * powernum;
        float nextPowerValue = (nextFighterHpum / 6f + nextPower) * multiple1 * powernum;
        float toplimitPowerValue = (toplimitFighterHpum / 6f + toplimitPower) * multiple2 * powernum;

        float currentPowerPercent = currentPower / toplimitPowerValue;
        float nextPowerPercent = nextPowerValue / toplimitPowerValue;

        int curPowerValue = (int)Mathf.Round(currentPower);
        AttackText.GetComponent<TextMesh>().text = curPowerValue.ToString();

        float currentPercentValue = DataTool.GetPercentData(BaseId, currentPowerPercent);
        AttackProgress.SetGreenBar(currentPercentValue);
        float nextPercentValue = DataTool.GetPercentData(BaseId, nextPowerPercent);
        AttackProgress.SetBlueBar(nextPercentValue);

        if (IDTool.IsStepTopLevelId(BaseId))
        {
            if (CurLevel >= MaxLevel)
            {
                return;
            }
            else
            {
                nextFighterHpum = BaseData.Instance.GetHP(BaseId + 1);
                nextPower = BaseData.Instance.GetAttack(BaseId + 1);
                nextCDTime = BaseData.Instance.GetCDTime(BaseId + 1);
                if (WeaponType == 5)
                {
                    nextPower = AddSkillAttribute(nextPower);
                }
                // For type 5 the next step's unit count and cooldown factor are reloaded, so the
                // "+N" matches the power formula used above.
                if (WeaponType == 5)
                {
                    powernum = BaseData.Instance.GetAttackerNum(BaseId+1);
                    multiple1 = 1f / nextCDTime;
                }
                nextPowerValue = (nextFighterHpum / 6f + nextPower) * multiple1 * powernum;
            }
        }

        int nextPowerValuenum = (int)Mathf.Round(nextPowerValue);
        addFighterPower = nextPowerValuenum - curPowerValue;
        FighterPowerPos = GetTextEffectPos(currentPercentValue, nextPercentValue, addFighterPower);
    }

    /// <summary>
    /// Cooldown is better when lower, so the ratios are inverted to top / value. For example,
    /// current 2.0, next 1.8 and top 1.5 give 0.75 and about 0.833, so the bar still grows with
    /// each upgrade.
    /// </summary>
    private void SetCDTime()
    {
        float curCDTime = BaseData.Instance.GetCDTime(BaseId);
        float nextCDTime = BaseData.Instance.GetNextLevelCDTime(BaseId);
        float toplimitCDTime = BaseData.Instance.GetStepTopLevelCDTime(BaseId);

        float currentCDTimePercent = toplimitCDTime / curCDTime;
        float nextCDTimePercent =   toplimitCDTime / nextCDTime;

        float curTime = Round(curCDTime);
        MoveSpeedText.GetComponent<TextMesh>().text = curTime.ToString();

        float currentPercentValue = DataTool.GetPercentData(BaseId, currentCDTimePercent);
        MoveSpeedProgress.SetGreenBar(currentPercentValue);
        float nextPercentValue = DataTool.GetPercentData(BaseId, nextCDTimePercent);
        MoveSpeedProgress.SetBlueBar(nextPercentValue);

        if (IDTool.IsStepTopLevelId(BaseId))
        {
            if (CurLevel >= MaxLevel)
            {
                return;
            }
            else
            {
                nextCDTime = BaseData.Instance.GetCDTime(BaseId + 1);
            }
        }

        float nextCDTimeValue = Round(nextCDTime);
        // The change is usually negative. For example, 1.8 − 2.0 gives −0.2, which SetTextPosItem
        // shows as "-0.2". The blue bar is disabled only when the rounded change is exactly 0.
        addFighterSpeed = Round(nextCDTime - curCDTime);
        FighterSpeedPos = GetTextEffectPos(currentPercentValue, nextPercentValue, addFighterSpeed);

        if (addFighterSpeed == 0f)
        {
            MoveSpeedProgress.DisableBlueBar();
        }
    }

    /// <summary>
    /// Rounds to three decimals. For example, 1.23456 becomes 1234.56, rounds to 1235, and returns
    /// 1.235.
    /// </summary>
    private float Round(float value)
    {
        float a = value * 1000;
        int newvalue = Mathf.RoundToInt(a);
        return (float)newvalue/1000;
    }

    /// <summary>
    /// In UpgradeOnClick this runs before SetInfo, so the texts show the increase just bought. The
    /// delayed SetTextEffectPos call, 0.05 s after the rise ends, resets them using the values
    /// SetInfo computed for the new level. Invoke and CancelInvoke use the method name as a string,
    /// so renaming SetTextEffectPos breaks them silently.
    /// </summary>
    private void ShowTextEffect()
    {
        CancelInvoke("SetTextEffectPos");
        SetTextEffectPos();
        ShowTextEffectItem(HPEffectText);
        ShowTextEffectItem(AttackEffectText);
        ShowTextEffectItem(MoveSpeedEffectText);
        Invoke("SetTextEffectPos",ShowTime+0.05f);
    }

    private void ShowTextEffectItem(EasyFontTextMesh e)
    {
        // Killing running tweens first lets repeated upgrades restart the animation cleanly
        // instead of stacking moves.
        HOTween.Kill(e.transform);
        HOTween.Kill(e);

        // The text rises 40 units over ShowTime. In the second half its top, bottom and shadow
        // colours fade to alpha 0 while keeping their RGB values.
        Vector3 v = e.transform.localPosition + new Vector3(0, 40,0);
        HOTween.To(e.transform, ShowTime, new TweenParms().Prop("localPosition",v));
        HOTween.To(e, HalfShowTime, new TweenParms().Prop("FontColorTop", new Color(40f / 255f, 249f / 255f, 111f / 255f, 0)).Delay(HalfShowTime));
        HOTween.To(e, HalfShowTime, new TweenParms().Prop("FontColorBottom", new Color(40f / 255f, 249f / 255f, 111f / 255f, 0)).Delay(HalfShowTime));
        HOTween.To(e, HalfShowTime, new TweenParms().Prop("ShadowColor", new Color(0f / 255f, 0f / 255f, 0f / 255f, 0)).Delay(HalfShowTime));
    }

    /// <summary>
    /// Above max level, each text is restored to full opacity and gets its signed value and stored
    /// position. This also undoes the fade left by ShowTextEffectItem.
    /// </summary>
    private void SetTextEffectPos()
    {
        if (CurLevel >= MaxLevel)
        {
            HPEffectText.gameObject.SetActive(false);
            AttackEffectText.gameObject.SetActive(false);
            MoveSpeedEffectText.gameObject.SetActive(false);
        }
        else
        {
            HPEffectText.gameObject.SetActive(true);
            AttackEffectText.gameObject.SetActive(true);
            MoveSpeedEffectText.gameObject.SetActive(true);
           
            SetTextPosItem(HPEffectText, addBaseHP, BaseHPPos);
            SetTextPosItem(AttackEffectText, addFighterPower, FighterPowerPos);
            SetTextPosItem(MoveSpeedEffectText, addFighterSpeed, FighterSpeedPos);
        }
    }
     
    private void SetTextPosItem(EasyFontTextMesh e,float addValue, Vector3 pos)
    {
        e.FontColorTop = new Color(40f / 255f, 249f / 255f, 111f / 255f,1);
        e.FontColorBottom = new Color(40f / 255f, 249f / 255f, 111f / 255f, 1);
        e.ShadowColor = new Color(0f / 255f, 0f / 255f, 0f / 255f, 1);

        // Negative values are written as "-" plus the absolute value, so −0.2 becomes "-0.2".
        // Anything else gets "+", so 0 shows as "+0".
        if (addValue < 0)
        {
            e.Text = "-" + Mathf.Abs(addValue);
        }
        else
        {
            e.Text = "+" + addValue;
        }

        e.transform.localPosition = pos;
    }

    /// <summary>
    /// All three rows use HPProgress's bar extents, so the rows must share the same bar geometry. A
    /// full next bar (1 or more) uses the fixed x 273. With no change, the text sits 255 past the
    /// green bar's end. Otherwise it sits 268 past the blue bar's end: for example, BlueBarFrom 0,
    /// BlueBarTo 100 and next 0.5 give 318. GetMaxPosX then clamps the result.
    /// </summary>
    private Vector3 GetTextEffectPos(float Progress,float nextProgress,float addValue)
    {
        if (nextProgress < 1)
        {
            if (addValue == 0f)
            {
                float height = HPProgress.GreenBarTo - HPProgress.GreenBarFrom;
                float xx = height * Progress + HPProgress.GreenBarFrom;
                return new Vector3(GetMaxPosX(255 + xx,addValue), 0);
            }
            else
            {
                float height = HPProgress.BlueBarTo - HPProgress.BlueBarFrom;
                float xx = height * nextProgress + HPProgress.BlueBarFrom;
                return new Vector3(GetMaxPosX(268 + xx,addValue), 0);
            }
        }
        else
        {
            return new Vector3(273,0);
        }
    }

    /// <summary>
    /// 防止数字过长而超出边框
    /// </summary>
    private float GetMaxPosX(float x,float value)
    {
        // Width is estimated from the character count of |value|, so "0.2" counts as 3. Longer
        // numbers get a lower cap: 4 or more characters cap at 288, 3 at 304, 2 at 316, 1 at 329.
        // For example, x 318 with value 123 returns 304.
        int position = Mathf.Abs(value).ToString().Length;
        if (position >= 4)
        {
            if (x > 304)
            {
                return 288;
            }
            return x;
        }
        else if (position >= 3)
        {
            if (x > 304)
            {
                return 304;
            }
            return x;
        }
        else if (position >= 2)
        {
            if (x > 316)
            {
                return 316;
            }
            return x;
        }
        else
        {
            if (x > 329)
            {
                return 329;
            }
            return x;
        }
    }

    #region 按钮回调

    /// <summary>
    /// Plays the click sound and raises the listener before the hide tween starts, so listeners run
    /// while the panel is still visible.
    /// </summary>
    public void BackOnClick()
    {
        AudioManger.Instance.ButtonClick();
        if (BackOnClickCallBack!=null)
        {
            BackOnClickCallBack();
        }
        Hide();
    }

    /// <summary>
    /// Same sequence as BackOnClick, using the energy listener.
    /// </summary>
    private void GetEnergyOnClick()
    {
        AudioManger.Instance.ButtonClick();
        if (GetEnergyOnClickCallBack != null)
        {
            GetEnergyOnClickCallBack();
        }
        Hide();
    }

    /// <summary>
    /// Switches the panel to the equipped state and rebuilds only the buttons; SetInfo is not
    /// called, so texts, costs and bars stay as shown. Later upgrade spending will pass true as the
    /// equipped flag to PlayerData.
    /// </summary>
    public void EquipOnClick()
    {
        AudioManger.Instance.ButtonClick();
        ObjectType = ObjectDetailType.AlreadyEquip;
        if (EquipOnClickCallBack != null)
        {
            EquipOnClickCallBack();
        }
        HideButtonByType();
    }

    /// <summary>
    /// If the item is at a step top and IDTool.CanAdvanced returns non-zero, that code is shown on
    /// LevelLock instead of upgrading. Otherwise the flags are checked, the currency is checked
    /// again against the live balance, and currency, energy and any required items are spent.
    /// ObjectId then moves to the next level, the listener is raised, the effect plays, and SetInfo
    /// redraws for the new level.
    /// </summary>
    private void UpgradeOnClick()
    {
        AudioManger.Instance.ButtonClick();

        if (IDTool.IsStepTopLevelId(BaseId)&& IDTool.CanAdvanced(BaseId) != 0)
        {   
            LevelLock.Show(IDTool.CanAdvanced(BaseId), LevelLock.transform.localPosition);
        }
        else
        {
            if (!IsCostEnough)
            {
                // The tip names the currency type from costType, using the same 0 = golden rule as
                // SetUpgradeCondition.
                UpgradeNeedTips.Instance.Show(costType == 0 ? UpgradeNeedTips.NeedType.Golden : UpgradeNeedTips.NeedType.Jewel);
            } 
            else if (!IsEnergyEnough)
            {
                UpgradeNeedTips.Instance.Show(UpgradeNeedTips.NeedType.Energy);
            }
            else if (!IsWeaponEnough)
            {
                UpgradeNeedTips.Instance.Show(UpgradeNeedTips.NeedType.Weapon);
            }
            else
            {
                if (costType == 0)
                {
                    // The balance is read again here because it may have changed since
                    // SetUpgradeCondition set IsCostEnough; a shortfall returns before anything is
                    // spent.
                    if (PlayerData.Instance.GetGolden() < costNum)
                    {
                        PlayerData.Instance.NoEnoughCostNum(0);
                        return;
                    }
                    else
                    {
                        PlayerData.Instance.ReduceGolden(costNum); 
                    }
                }
                else
                {
                    if (PlayerData.Instance.GetJewel() < costNum)
                    {
                        PlayerData.Instance.NoEnoughCostNum(1);
                        return;
                    }
                    else
                    {
                        PlayerData.Instance.ReduceJewel(costNum);
                    }
                }
                // Energy is spent without a second balance check; only the IsEnergyEnough flag
                // guards it.
                PlayerData.Instance.ReduceEnergy(costEnergyNum);

                if (costweaponId != 0)
                {
                    if (ObjectType==ObjectDetailType.AlreadyEquip)
                    {
                        PlayerData.Instance.ReduceSameStepPackageObj(costweaponId, costWeaponNum, true, ObjectId);
                    }
                    else
                    {
                        PlayerData.Instance.ReduceSameStepPackageObj(costweaponId, costWeaponNum, false, ObjectId);
                    }                   
                }

                // Must happen before SetInfo so the redraw, and the next cost lookup at ObjectId +
                // 1, target the new level.
                ObjectId += 1;
                if (UpgradeOnClickCallBack != null)
                {
                    UpgradeOnClickCallBack();
                }

                // Order matters: ShowTextEffect reads the increase computed for the old level
                // before SetInfo overwrites it.
                ShowTextEffect();
                SetInfo();
            }
        }
    }

    /// <summary>
    /// HideCallBack runs before the slide-out. The box eases to x = 1000 over 0.3 s, and
    /// HideAnimEnd runs when the tween completes.
    /// </summary>
    private void Hide()
    {
        if (HideCallBack!=null)
        {
            HideCallBack();
        }

        HOTween.To(Box, 0.3f, new TweenParms().Prop("localPosition", new Vector3(1000, -50, 0)).Ease(EaseType.EaseInOutBack).OnComplete(HideAnimEnd));
    }

    private void HideAnimEnd()
    {
        // Restores the Defaut event layer on the UIControl cached in Show, then deactivates the
        // panel; Show reactivates it next time.
        UIControlScript.SetEventLayer(UIControl.EventLayer.Defaut);
        gameObject.SetActive(false);
    }

    #endregion
}
