/*
 * Switches between the package and wreckage panels and routes the shared controls to whichever
 * panel is active. InitPackageWreckageData finds both panel managers on the same GameObject and
 * passes this controller to each, so they can reach UIControlScript and ClickToShowDetail. A tab
 * switch resets the panel being left, slides the two panels past each other, moves the tab
 * highlight and enables only the other tab's collider. ChangeAnimEnd then deactivates the panel
 * that slid out. The arrow buttons go to the active panel according to PackageState.
 */
using UnityEngine;
using Holoville.HOTween;

public class PackageWreckageDataManage : MonoBehaviour {
    
    public UIControl UIControlScript;
    public enum PackageStateType
    {
        Package,
        Wreckage
    }

    public PackageStateType PackageState;
    
    public Transform Package;
    public Transform Wreckage;
    public GameObject LeftBtn;
    public GameObject RightBtn;
    public Transform ChooseLight;
    public GameObject ToPackage;
    public GameObject ToWreckage;

    private PackageDataManage PackageScript;
    private WreckageDataManage WreckageScript;
    
    public void InitPackageWreckageData(UIControl uiControl)
    {
        UIControlScript = uiControl;
        // Both managers must be on this GameObject; each init receives this controller so that it
        // can call back into it.
        PackageScript = GetComponent<PackageDataManage>() as PackageDataManage;
        WreckageScript = GetComponent<WreckageDataManage>() as WreckageDataManage;
        PackageScript.InitPackageData(this);
        WreckageScript.InitWreckageData(this);
    }

    private void ChangeToPackageOnClick()
    {
        AudioManger.Instance.ButtonClick();
        // PackageState is set before the tweens start because ChangeAnimEnd reads it to decide
        // which panel to deactivate.
        PackageState = PackageStateType.Package;
        WreckageScript.ResetState();
        Package.gameObject.SetActive(true);
        HOTween.To(Package,0.5f, new TweenParms().Prop("localPosition",Vector3.zero).Ease(EaseType.EaseInOutBack));
        HOTween.To(Wreckage,0.5f, new TweenParms().Prop("localPosition",new Vector3(1000,0,0)).Ease(EaseType.EaseInOutBack).OnComplete(ChangeAnimEnd));
        LeftBtn.SetActive(false);
        RightBtn.SetActive(true);
        // The highlight sits at x = -145 under the package tab and at x = 145 under the wreckage
        // tab.
        ChooseLight.localPosition = new Vector3(-145,395);
        // The active tab's collider is disabled so it cannot be clicked again; only the other tab
        // stays clickable.
        ToPackage.collider.enabled = false;
        ToWreckage.collider.enabled = true;
    }
    
    private void ChangeToWreckageOnClick()
    {
        AudioManger.Instance.ButtonClick();
        PackageState = PackageStateType.Wreckage;
        PackageScript.ResetState();
        Wreckage.gameObject.SetActive(true);
        HOTween.To(Wreckage,0.5f, new TweenParms().Prop("localPosition",Vector3.zero).Ease(EaseType.EaseInOutBack));
        HOTween.To(Package,0.5f, new TweenParms().Prop("localPosition",new Vector3(1000,0,0)).Ease(EaseType.EaseInOutBack).OnComplete(ChangeAnimEnd));
        LeftBtn.SetActive(false);
        RightBtn.SetActive(true);
        ChooseLight.localPosition = new Vector3(145,395);
        ToPackage.collider.enabled = true;
        ToWreckage.collider.enabled = false;
    }

    /// <summary>
    /// Runs when the outgoing panel's tween completes, and deactivates the panel that is not named
    /// by PackageState at that moment.
    /// </summary>
    private void ChangeAnimEnd()
    {
        if(PackageState == PackageStateType.Package)
        {
            Wreckage.gameObject.SetActive(false);
        }
        else
        {
            Package.gameObject.SetActive(false);
        }
    }
    
    private void LeftBtnOnClick()
    {
        AudioManger.Instance.ButtonClick();
        if(PackageState == PackageStateType.Package)
        {
            PackageScript.LeftBtn();
        }
        else
        {
            WreckageScript.LeftBtn();
        }
    }
    
    private void RightBtnOnClick()
    {
        AudioManger.Instance.ButtonClick();
        if(PackageState == PackageStateType.Package)
        {
            PackageScript.RightBtn();
        }
        else
        {
            WreckageScript.RightBtn();
        }
    }
    
    private void BackOnClick()
    {
        AudioManger.Instance.ButtonClick();
        // Both panels are reset before the level select box is shown, so the screen opens on the
        // first page with select mode off next time.
        PackageScript.ResetState();
        WreckageScript.ResetState();
        UIControlScript.ShowBox(UIControl.BoxType.LevelSelectBox);
    }
  
    public ObjectDetailBox ClickToShowDetail(ObjectDetailType type, int objId)
    {
        // Plays the click sound and returns the box from UIControl, so the calling item can
        // subscribe to its callbacks.
        AudioManger.Instance.ButtonClick();
        return UIControlScript.ShowObjectDetailBox(type,objId);
    }
}
