/*
 * One slot of the package grid. SetPackage fills it from an id, and the slot then moves among
 * empty, normal, select-mode and chosen states. In normal mode a click opens a detail box through
 * PackageScript and subscribes the callbacks that fit the item type; closing the box removes them
 * and makes the manager rebuild every slot. In select mode a click toggles the choice and reports
 * the item's energy to the manager's running totals. SetPackage also writes PackageDataManage's
 * static counters, so the manager resets them before each refill.
 */
using UnityEngine;

public class PackageItem : MonoBehaviour 
{
    [HideInInspector]
    public PackageDataManage PackageScript;
    [HideInInspector]
    public int         EnergyNum;
    [HideInInspector]
    public bool        IsAlreadyEquip;
    [HideInInspector]
    public bool        IsEmpty = true;
    public  tk2dSprite Icon;
    public  GameObject EquipState;
    public  BoxCollider SelfCollider;
    public  GameObject SelectState;
    public  GameObject ChosenState;
    public  GameObject Chosen;
    public  EasyFontTextMesh EnergyNumText;
    public  tk2dTextMesh     ObjEnergyNum;
    public  Transform  Stars;
    public EasyFontTextMesh   LvText;
    public  EasyFontTextMesh   NameText;
    public  int        PackageId;
    public GameObject RedPoint;
    private bool       IsSelectState;
    private bool       IsSelected;
    private ObjectDetailBox objectDetail;
    /// <summary>
    /// An empty slot never counts as chosen, even if a choice flag is left over.
    /// </summary>
    public bool IsChosen
    {
        get
        {
            return !IsEmpty && IsSelected;
        }
    }
    
    public void SetPackage(int packageID, bool isAlreadyEquip)
    {
        PackageId      = packageID;
        IsAlreadyEquip = isAlreadyEquip;
        IsEmpty        = false;
        // The energy value comes from BaseData and is used both for the labels and for the amount
        // credited on conversion.
        EnergyNum      = BaseData.Instance.GetContainEnergy(PackageId);
        Icon.SetSprite(BaseData.Instance.GetPackageSprite(PackageId));
        EnergyNumText.Text = "x" + EnergyNum;
        SetStars(IDTool.GetStep(PackageId));
        // Package objects show their energy amount instead of a level and mark the manager's
        // HaveEnergyCard; other items show their level and may get a red point.
        if(IDTool.IsPackageObj(PackageId))
        {
            LvText.gameObject.SetActive(false);
            ObjEnergyNum.gameObject.SetActive(true);
            ObjEnergyNum.text = "X" + EnergyNum;
            SetRedPoint(false);
            PackageDataManage.HaveEnergyCard = true;
        }
        else
        {
            LvText.gameObject.SetActive(true);
            ObjEnergyNum.gameObject.SetActive(false);
            LvText.Text = "LV " + IDTool.GetStepLevel(PackageId) + "/" + IDTool.GetThisStepTopLevel(PackageId) ;
            // Each item with a red point adds one to RedPointCount, which the manager passes on as
            // the note count.
            if(PlayerData.Instance.IsHighter(PackageId))
            {
                SetRedPoint(true);
                PackageDataManage.RedPointCount++;
            }
            else
            {
                SetRedPoint(false);
            }
        }
        NameText.Text  = BaseData.Instance.GetBaseName(PackageId);
        EquipState.SetActive(IsAlreadyEquip);
        Icon.gameObject.SetActive(true);
    }

    private void SetRedPoint(bool IsShow)
    {
        RedPoint.SetActive(IsShow);
    }
    
    /// <summary>
    /// Shows the first step stars and hides the rest; with step 2 and five children, children 0 and
    /// 1 are shown.
    /// </summary>
    private void SetStars(int step)
    {
        for(int i = 0; i < Stars.childCount; i++)
        {
            if(i < step)
            {
                Stars.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                Stars.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
   
    public void ChangeToEmptyState()
    {
        // Already-empty slots return early, so calling this on every unused slot during a refresh
        // is cheap.
        if(IsEmpty)
            return;
        IsEmpty             = true;
        IsSelected          = false;
        IsSelectState       = false;
        IsAlreadyEquip      = false;
        SelectState.SetActive(false);
        SelfCollider.enabled= true;
        Icon.gameObject.SetActive(false);
        SetRedPoint(false);
        PackageId           = 0;
        EnergyNum           = 0;
    }

    /// <summary>
    /// Equipped items enter select mode but get no choose marker, and PackageItemChooseOnClick
    /// ignores them, so equipped bases cannot be turned into energy.
    /// </summary>
    public void EnableSelectState()
    {
        if(IsEmpty || IsSelectState)
            return;
        IsSelectState         = true;
        SelfCollider.enabled  = false;
        SelectState.SetActive(true);
        EquipState.SetActive(false);
        if(IsAlreadyEquip)
        {
            ChosenState.SetActive(false);
        }
        else
        {
            ChosenState.SetActive(true);
        }
    }
    
    public void DisableSelectState()
    {
        if(IsEmpty || !IsSelectState)
            return;
        // The choice is cleared without calling NotChoosePackageGetEnergy; the manager zeroes its
        // totals itself when it leaves select mode.
        IsSelected            = false;
        IsSelectState         = false;
        SelfCollider.enabled  = true;
        ChosenState.SetActive(false);
        SelectState.SetActive(false);
        Chosen.SetActive(false);
        EquipState.SetActive(IsAlreadyEquip); 
    }
    
    /// <summary>
    /// PackageId is kept until the end because RemovePackageObj needs it after the slot has been
    /// marked empty.
    /// </summary>
    public void ChangeToEnergy()
    {
        IsEmpty             = true;
        IsSelected          = false;
        IsSelectState       = false;
        SelfCollider.enabled= true;
        SelectState.SetActive(false);
        Chosen.SetActive(false);
        Icon.gameObject.SetActive(false);
        EnergyNum           = 0;
        PlayerData.Instance.RemovePackageObj(PackageId);
    }
  
    public void PackageItemOnClick()
    {
        if(IsEmpty || IsSelectState)
            return;
        // The detail type decides which callbacks are subscribed: equipped items only upgrade,
        // package objects only convert to energy, and the other items can convert, upgrade or
        // equip.
        if(IsAlreadyEquip)
        {
            objectDetail = PackageScript.ClickToShowDetail(ObjectDetailType.AlreadyEquip, PackageId);
            objectDetail.UpgradeOnClickCallBack += UpgradeOnClickCallBack;
        }
        else if(IDTool.IsPackageObj(PackageId)) 
        {
            objectDetail = PackageScript.ClickToShowDetail(ObjectDetailType.PackageObj, PackageId);
            objectDetail.GetEnergyOnClickCallBack += GetEnergyOnClickCallBack;
        }
        else
        {
            objectDetail = PackageScript.ClickToShowDetail(ObjectDetailType.PackageWeapon, PackageId);
            objectDetail.GetEnergyOnClickCallBack += GetEnergyOnClickCallBack;
            objectDetail.UpgradeOnClickCallBack += UpgradeOnClickCallBack;
            objectDetail.EquipOnClickCallBack += EquipOnClickCallBack;
        }
        objectDetail.HideCallBack += HideCallBack;
    }
    
    private void PackageItemChooseOnClick()
    {
        if(IsAlreadyEquip || IsEmpty || !IsSelectState)
            return;
        // Toggles the choice and reports the same EnergyNum both ways, so the manager's total
        // returns to where it was after two clicks.
        IsSelected = !IsSelected;
        Chosen.SetActive(IsSelected);
        if(IsSelected)
        {
            PackageScript.ChoosePackageGetEnergy(EnergyNum);
        }
        else
        {
            PackageScript.NotChoosePackageGetEnergy(EnergyNum);
        }
    }
   
    private void HideCallBack()
    {
        // All four handlers are removed whatever was subscribed; removing a handler that was never
        // added does nothing in C#.
        objectDetail.HideCallBack -= HideCallBack;
        objectDetail.GetEnergyOnClickCallBack -= GetEnergyOnClickCallBack;
        objectDetail.UpgradeOnClickCallBack -= UpgradeOnClickCallBack;
        objectDetail.EquipOnClickCallBack -= EquipOnClickCallBack;
        // The manager rebuilds every slot from PlayerData, so whatever the callbacks changed shows
        // up after the box closes.
        PackageScript.ReFreshPackage();
    }
    
    private void GetEnergyOnClickCallBack()
    {
        PlayerData.Instance.AddEnergy(EnergyNum);
        ChangeToEnergy();
    }
    
    private void EquipOnClickCallBack()
    {
        IsAlreadyEquip = true;
        // SetSelectedBaseId gives back the id that was replaced, with -1 meaning none; that old id
        // takes this package's place in the package list.
        int oldId = PlayerData.Instance.SetSelectedBaseId(PackageId);
        if(oldId != -1)
        {
            PlayerData.Instance.ChangePackageObj(PackageId, oldId);
        }
    }
    
    private void UpgradeOnClickCallBack()
    {
        if(IsAlreadyEquip)
        {
            // The upgraded id is PackageId + 1; it is written to the equipped record or the
            // package record depending on where the item lives, and then the local id follows it.
            PlayerData.Instance.SetSelectedBaseId(PackageId, PackageId + 1);
        }
        else
        {
            PlayerData.Instance.ChangePackageObj(PackageId, PackageId + 1);
        }
        PackageId++;
        NewAchievementCheckManage.Instance.Check(NewAchievementType.UpgradeWeaponCount, 1);
    }
}
