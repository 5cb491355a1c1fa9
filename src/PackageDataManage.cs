/*
 * Shows the player's packages in a paged, scrollable grid and runs the flow that turns chosen
 * packages into energy. InitPackageData creates one PackageItem per slot and the Grid that
 * ReFreshPackage, the paging methods and the select flow all index into. ReFreshPackage rebuilds
 * the slots from PlayerData. Scrolling snaps one page at a time by tweening a 0..1 scroll value.
 * Each PackageItem reports its choices back through ChoosePackageGetEnergy and
 * NotChoosePackageGetEnergy, and the total is spent through SureBox, whose confirmation calls
 * SureGetEnergy.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class PackageDataManage : MonoBehaviour 
{
    public  tk2dUIScrollableArea    ScrollableArea;
    public  Transform               PackageItemContainer;
    public  tk2dTextMesh            EnergyNum;
    public  PackageEnergySureBox    SureBox;
    public  UIBottomPartEffect      GetEnergyPart;
    public  UIBottomPartEffect      SurePart;
    public  UIBottomPartEffect      Back;
    public  tk2dSprite              GetEnergySprite;
    public  tk2dSprite              RedPointEnergy;
    public  GameObject              GetEnergyInfo;
    public  TextMesh                ChooseNum;
    public  TextMesh                GetEnergyCount;
    public  GameObject              Left;
    public  GameObject              Right;
    public  Transform               PagePoint;
    public  Transform               GetEnergyAnimation;
    /// <summary>
    /// HOTween animates this field by its name "EnergyCount", so renaming it breaks the counter
    /// animation in ChangeEnergy.
    /// </summary>
    [HideInInspector]
    public  int                     EnergyCount;

    private int                     PackageCount;
    private PackageItem[]           PackageItemArray;
    private int[]                   BaseSelectedState;
    private List<int>               PackageIdArray;
    /// <summary>
    /// Every item starts at this local position before Grid.ApplySortEffect lays the items out.
    /// </summary>
    private Vector3                 FirstItemPos = new Vector3(-225,160,0);
    private int                     EnergyAllCount;
    private int                     ChooseNumCount;
    private PackageWreckageDataManage PackageWreckageScript;
    private Grid                    grid;
    /// <summary>
    /// Shared with PackageItem.SetPackage, which sets it whenever a slot holds a package object;
    /// ReFreshPackage clears it first.
    /// </summary>
    public static bool              HaveEnergyCard;
    [HideInInspector]
    public static int               RedPointCount = 0;
    private float                   DownPosValue;
    private float                   ReleasePosValue;
    private bool                    IsChangeing;
    [HideInInspector]
    public float                    origValue;
    
    public void InitPackageData(PackageWreckageDataManage packageWreckageScript)
    {
        PackageWreckageScript = packageWreckageScript;
        EnergyNum.text = PlayerData.Instance.GetEnergy().ToString();

        BaseSelectedState = PlayerData.Instance.GetSelectedBaseIds();
        PackageIdArray    = PlayerData.Instance.GetPackageState();
        PackageCount      = PlayerData.Instance.GetPackageLimitNum();

        // There is one slot per unit of the player's package limit, whatever number of ids is
        // actually held.
        PackageItemArray = new PackageItem[PackageCount];
        Object temp = Resources.Load("UIScene/Package/PackageItem");
       
        for(int i = 0; i < PackageCount; i++)
        {
            Transform tempObj = ((GameObject)Instantiate(temp)).transform;
            tempObj.parent = PackageItemContainer;
            tempObj.name = "PackageItem" + i;
            tempObj.localPosition = FirstItemPos;
            PackageItemArray[i] = tempObj.GetComponent<PackageItem>();
            PackageItemArray[i].PackageScript = this;
        }
        grid = PackageItemContainer.GetComponent<Grid>();
        grid.ApplySortEffect();
        // Content only scrolls when there is more than one page; e.g. cellWidth 150,
        // EachPageItemWidthNum 3, PageCount 3 gives 150 * 3 * 2 = 900.
        if(PackageCount > grid.EachPageItemNum)
        {
            ScrollableArea.ContentLength = grid.cellWidth * (grid.EachPageItemWidthNum * (grid.PageCount -1));
        }
        else
        {
            ScrollableArea.ContentLength = 0;
        }
        // Init package
        ReFreshPackage();
    }

    private void OnEnable()
    {
        ScrollableArea.OnRelease += PackageOnRelease;
        ScrollableArea.OnDown += PackageOnDown;
        PlayerData.ChangeEnergy += ChangeEnergy;
        // Each time the panel opens, the energy label is synced and the slots are rebuilt if the
        // package list changed while it was hidden.
        CheckAndRefreshWreckage();
        GetEnergyPart.Show();
        Back.Show();
    }

    void OnDisable()
    {
        ScrollableArea.OnRelease -= PackageOnRelease;
        ScrollableArea.OnDown -= PackageOnDown;
        PlayerData.ChangeEnergy -= ChangeEnergy;
    }

    private void ChangeEnergy(int energyNum)
    {
        // The previous value is read back from the label text, so the label itself is the record
        // of what was last shown.
        EnergyCount = int.Parse(EnergyNum.text);
        if(EnergyCount < energyNum)
        {
            // Only a rise in energy plays the fly-out animation: each child restarts at zero and
            // moves to (-290, 859), staggered by 0.05 s per child, so the third child starts after
            // 0.1 s.
            for(int i = 0; i < GetEnergyAnimation.childCount; i++)
            {
                GetEnergyAnimation.GetChild(i).gameObject.SetActive(true);
                GetEnergyAnimation.GetChild(i).localPosition = Vector3.zero;
                HOTween.To(GetEnergyAnimation.GetChild(i),0.8f, new TweenParms().Prop("localPosition",new Vector3(-290,859)).Ease(EaseType.EaseOutQuint).Delay(i * 0.05f).OnComplete(GetEnergyAnimEnd,GetEnergyAnimation.GetChild(i).gameObject)); 
            }
            // The counter starts after 0.5 s, counts EnergyCount from the old value to the new
            // one, and ChangeEnergyNumAnim writes every step into the label.
            HOTween.To(this, 0.5f, new TweenParms().Prop("EnergyCount", energyNum).Delay(0.5f).OnUpdate(ChangeEnergyNumAnim));
        }
        else
        {
            // A drop or an unchanged value is shown at once, with no animation.
            EnergyNum.text = energyNum.ToString();
        }
    }

    private void ChangeEnergyNumAnim()
    {
        EnergyNum.text = EnergyCount.ToString();
    }

    private void GetEnergyAnimEnd(TweenEvent e)
    {
        ((GameObject)e.parms[0]).SetActive(false);
    }

    private void PackageOnDown(tk2dUIScrollableArea scrollableArea)
    {
        DownPosValue = scrollableArea.Value;
    }

    private void PackageOnRelease(tk2dUIScrollableArea scrollableArea)
    {
        ReleasePosValue = scrollableArea.Value;
        // A tap with no drag leaves the position alone.
        if(DownPosValue == ReleasePosValue)
            return;
       
        if(DownPosValue > ReleasePosValue)
        {
            // The page step is 1/(PageCount - 1) and the threshold is 1/(2*(PageCount + 1)); with
            // 3 pages the step is 0.5 and the threshold 0.125, so dragging from 0.5 to 0.3 snaps
            // to 0, while dragging from 0.5 to 0.45 snaps back to 0.5.
            if(DownPosValue - ReleasePosValue > (1.0f / (2 * (grid.PageCount + 1))))
            {
                ChangeToPos(DownPosValue - 1.0f/(grid.PageCount - 1));
            }
            else
            {
                ChangeToPos(DownPosValue);
            }
        }
        else
        {
            if(ReleasePosValue - DownPosValue > (1.0f / (2 * (grid.PageCount + 1))))
            {
                ChangeToPos(DownPosValue + 1.0f/(grid.PageCount - 1));
            }
            else
            {
                ChangeToPos(DownPosValue);
            }
        }
    }
    
    private void ChangeToPos(float value)
    {
        // The tween starts from the current scroll value, so a snap continues smoothly from where
        // the finger let go.
        origValue = ScrollableArea.Value;
        HOTween.To(this,0.2f, new TweenParms().Prop("origValue",value).OnUpdate(ChangeAnim).OnComplete(ChangeAnimEnd));
    }
    
    private void ChangeAnim()
    {
        ScrollableArea.Value = origValue;
    }
    
    /// <summary>
    /// Clears the lock that LeftBtn and RightBtn set, shows each arrow only when there is a page on
    /// that side, and moves the page marker 20 units per page.
    /// </summary>
    private void ChangeAnimEnd()
    {
        IsChangeing = false;
        Left.SetActive(ScrollableArea.Value > 0.01f);
        Right.SetActive(ScrollableArea.Value < 1);
        
        int pointDot = 0;
        if(ScrollableArea.Value < 0.01f)
        {
            pointDot = 0;   
        }
        else
        {
            // Finds the first page i whose offset i*step is within 0.01 of the value; with 3 pages
            // a value of 0.5 gives page 1 (x = 20), and a value of 1 gives page 2 (x = 40).
            for(int i = 1; i < grid.PageCount; i++)
            {
                if(ScrollableArea.Value - i*(1.0f/(grid.PageCount - 1)) < 0.01f)
                {
                    pointDot = i;
                    break;
                }
            }
        }
        PagePoint.localPosition = new Vector3(pointDot * 20 ,0);
    }

    /// <summary>
    /// Enters select mode for the filled slots only, and swaps the get-energy button for the
    /// confirm bar.
    /// </summary>
    private void GetEnergyOnClick()
    {
        for(int i = 0; i < PackageCount; i++)
        {
            if(PackageItemArray[i].IsEmpty)
                continue;
            PackageItemArray[i].EnableSelectState();
        }
        GetEnergyInfo.SetActive(true);
        GetEnergyPart.Hide();
        SurePart.Show();
        Back.Hide();
    }
    
    private void CancelGetEnergyOnClick()
    {
        for(int i = 0; i < PackageCount; i++)
        {
            if(PackageItemArray[i].IsEmpty)
                continue;
            PackageItemArray[i].DisableSelectState();
        }
        // Leaves select mode and zeroes both running totals and their labels, because
        // DisableSelectState on the items does not report the removed choices back.
        GetEnergyInfo.SetActive(false);
        GetEnergyCount.text = "0";
        ChooseNum.text = "0";
        ChooseNumCount = 0;
        EnergyAllCount = 0;
        SurePart.Hide();
        GetEnergyPart.Show();
        Back.Show();
    }
   
    private void SureGetEnergyOnClick()
    {
        // The confirm box opens only when the chosen items add up to some energy, and it calls
        // SureGetEnergy if the player confirms.
        if(EnergyAllCount != 0)
        {
            SureBox.Show(EnergyAllCount, SureGetEnergy);
        }
    }
    
    /// <summary>
    /// Called by PackageItem when a choice is undone; it keeps the energy total and the chosen
    /// count equal to the chosen items.
    /// </summary>
    public void NotChoosePackageGetEnergy(int energy)
    {
        EnergyAllCount -= energy;
        ChooseNumCount--;
        GetEnergyCount.text = EnergyAllCount.ToString();
        ChooseNum.text = ChooseNumCount.ToString();
    }
    
    public void ChoosePackageGetEnergy(int energy)
    {
        EnergyAllCount += energy;
        ChooseNumCount++;
        GetEnergyCount.text = EnergyAllCount.ToString();
        ChooseNum.text = ChooseNumCount.ToString();
    }

    public void LeftBtn()
    {
        // IsChangeing blocks a second arrow press until ChangeAnimEnd runs, so a page step cannot
        // start while another is still moving.
        if(IsChangeing)
            return;
        IsChangeing = true;
        ChangeToPos(ScrollableArea.Value - 1.0f/(grid.PageCount - 1));
    }
    
    public void RightBtn()
    {
        if(IsChangeing)
            return;
        IsChangeing = true;
        ChangeToPos(ScrollableArea.Value + 1.0f/(grid.PageCount - 1));
    }

    /// <summary>
    /// Returns to the first page with select mode off; it is called when the tab is left or the
    /// screen is closed.
    /// </summary>
    public void ResetState()
    {
        ScrollableArea.Value = 0;
        PagePoint.localPosition = Vector3.zero;
        CancelGetEnergyOnClick();
    }

    private void SureGetEnergy()
    {
        // Energy is credited before the items are cleared, and each chosen item removes its own id
        // from PlayerData in ChangeToEnergy, so the refresh that follows reads a list without
        // them.
        PlayerData.Instance.AddEnergy(EnergyAllCount);
        EnergyAllCount = 0;

        for(int i = 0; i < PackageCount; i++)
        {
            if(PackageItemArray[i].IsEmpty)
                continue;
            if(!PackageItemArray[i].IsChosen)
                continue;
            PackageItemArray[i].ChangeToEnergy();
        }
        ReFreshPackage();
        CancelGetEnergyOnClick();
    }

    public void ReFreshPackage()
    {
        // The static counters are reset here because SetPackage adds to them while the slots are
        // filled.
        RedPointCount = 0;
        HaveEnergyCard = false;
        PackageIdArray    = PlayerData.Instance.GetPackageState();
        BaseSelectedState = PlayerData.Instance.GetSelectedBaseIds();
        int j = 0;
        int k = 0;
        // Slots are filled in order: equipped base ids whose GetCurLevel is nonzero, then held
        // package ids, then empty slots. A zero-level base id is skipped without using a slot.
        // With 5 slots, bases [a, b(level 0), c] and packages [p], the result is a, c, p, empty,
        // empty. Ids beyond the slot count are not shown.
        for(int i = 0; i < PackageCount;)
        {
            if(j < BaseSelectedState.Length)
            {
                if(IDTool.GetCurLevel(BaseSelectedState[j])!=0)
                {
                    PackageItemArray[i].SetPackage(BaseSelectedState[j],true);
                    i++;
                }
                j++;
            }
            else if(PackageIdArray != null && k < PackageIdArray.Count)
            {
                PackageItemArray[i].SetPackage(PackageIdArray[k], false);
                k++;
                i++;
            }
            else
            {
                PackageItemArray[i].ChangeToEmptyState();
                i++;
            }
        }
        // With no held packages, the get-energy button is greyed out and its collider disabled;
        // otherwise the red point shows only if a package object is among them.
        if(PackageIdArray == null || PackageIdArray.Count == 0)
        {
            GetEnergySprite.color = new Color(0.5f,0.5f,0.5f,1);
            GetEnergySprite.transform.FindChild("GetEneryWord").GetComponent<tk2dSprite>().color = new Color(0.5f,0.5f,0.5f,1);
            GetEnergySprite.collider.enabled = false;
            RedPointEnergy.gameObject.SetActive(false);
        }
        else
        {
            GetEnergySprite.color = new Color(1,1,1,1);
            GetEnergySprite.transform.FindChild("GetEneryWord").GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
            GetEnergySprite.collider.enabled = true;
            if(HaveEnergyCard)
            {
                RedPointEnergy.gameObject.SetActive(true);
            } 
            else
            {
                RedPointEnergy.gameObject.SetActive(false);
            }
        }

        // Passes the number of upgradable items to the UI as the package note count.
        PackageWreckageScript.UIControlScript.ChangePackageNoteNum(RedPointCount);
    }
    
    private void CheckAndRefreshWreckage()
    {
        ChangeEnergy(PlayerData.Instance.GetEnergy());
        bool IsChanged = false;
        List<int> ChangedPackageIdArray = PlayerData.Instance.GetPackageState();
        BaseSelectedState = PlayerData.Instance.GetSelectedBaseIds();
        // Only the package id list is compared, by null state, then length, then each element in
        // order; any difference triggers a full refresh.
        if(ChangedPackageIdArray == null && PackageIdArray == null)
        {
            IsChanged = false;
        }
        else if(ChangedPackageIdArray == null && PackageIdArray != null || ChangedPackageIdArray != null && PackageIdArray ==null)
        {
            IsChanged = true;
            
        }
        else if(ChangedPackageIdArray.Count != PackageIdArray.Count)
        {
            IsChanged = true;
        }
        else
        {
            for(int i = 0; i < ChangedPackageIdArray.Count; i++)
            {
                if(ChangedPackageIdArray[i] != PackageIdArray[i])
                {
                    IsChanged = true;
                    break;
                }
            }
        }
        if(!IsChanged)
            return;
        PackageIdArray = ChangedPackageIdArray;
       
        ReFreshPackage();
    }
  
    public ObjectDetailBox ClickToShowDetail(ObjectDetailType type, int objId)
    {
        return PackageWreckageScript.ClickToShowDetail(type, objId);
    }
}
