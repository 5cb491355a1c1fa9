/*
 * Builds the seven-day sign-in panel and decides from a network time whether to show it.
 * InitSignData picks the award table, marks earlier days as claimed and requests the time.
 * GetNetTime then shows the box at once, or waits for the loading door to open. ShowSignInBox
 * saves the new date and count, but the in-memory SignInTimes is left unchanged, so
 * GetSignInAwardOnClick pays the award of the same day index that was animated.
 */
using UnityEngine;

public class SignInDataManage : MonoBehaviour
{
    public Transform SignInContain;

    private SignInItem[] SignInItems;

    private string[] SignInAwardType;

    private string[] SignInAward;

    private int SignInTimes;

    private string LastSignInDate;

    private UIControl UIControlScript;

    private Tutorial Tut;

    private System.DateTime CurTime;

    public void InitSignData(UIControl uiControl)
    {
        UIControlScript = uiControl;
        LastSignInDate = PlayerData.Instance.GetLastSignInDate();
        SignInTimes = PlayerData.Instance.GetSignInTimes();

        // The first seven sign-ins use the first award table and later ones the second; both are
        // '|'-separated lists that must hold at least as many entries as SignInContain has
        // children.
        if (SignInTimes < 7)
        {
            SignInAward = ConvertTool.StringToAnyTypeArray<string>(BmobUnityNet.Instance.AppData.SignInCount,'|');

            SignInAwardType = ConvertTool.StringToAnyTypeArray<string>(BmobUnityNet.Instance.AppData.SignInType, '|');
        }
        else
        {
            SignInAward = ConvertTool.StringToAnyTypeArray<string>(BmobUnityNet.Instance.AppData.SecSignInCount, '|');

            SignInAwardType = ConvertTool.StringToAnyTypeArray<string>(BmobUnityNet.Instance.AppData.SecSignInType, '|');
        }

        int containCount = SignInContain.childCount;
        SignInItems = new SignInItem[containCount];

        for (int i = 0; i < containCount; i++)
        {
            SignInItems[i] = SignInContain.GetChild(i).GetComponent<SignInItem>();
            
            // Example: with 9 sign-ins, 9 % 7 = 2, so items 0 and 1 show as claimed and item 2 is
            // the next to sign.
            if (i < SignInTimes % 7)
            {
                SignInItems[i].InitData(SignInAwardType[i], SignInAward[i], true);
            }
            else {
                SignInItems[i].InitData(SignInAwardType[i], SignInAward[i], false);
            }
        }

        BmobUnityNet.Instance.GetTime(GetNetTime);

    }

    private void GetNetTime(System.DateTime curTime)
    {
        CurTime = curTime;

        if (LoadingDor.CurDoorState != DoorState.Opened)
        {
            // A player with no saved date and a count that is a multiple of 7 gets the box without
            // any date check.
            if (string.IsNullOrEmpty(LastSignInDate) && SignInTimes%7 == 0)
            {
                LoadingDor.AfterOpenDor += ShowSignInBox;
            }
            else
            {
                System.DateTime lastdate = System.DateTime.Parse(LastSignInDate);

                // TotalDays is fractional, so a full 24 hours must pass: from 20:00 to 19:00 the
                // next day is about 0.96 days and shows nothing.
                float day = (float)(CurTime - lastdate).TotalDays;

                if (day >= 1)
                {
                    LoadingDor.AfterOpenDor += ShowSignInBox;
                }
            }
        }
        else
        {
            if (string.IsNullOrEmpty(LastSignInDate) && SignInTimes % 7 ==0)
            {
                ShowSignInBox();
            }
            else
            {
                System.DateTime lastdate = System.DateTime.Parse(LastSignInDate);

                float day = (float)(CurTime - lastdate).TotalDays;

                if (day >= 1)
                {
                    ShowSignInBox();
                }
            }
        }
    }

    private void ShowSignInBox()
    {
        Tut = FindObjectOfType<Tutorial>();
        if (Tut != null)
        {
            Tut.gameObject.SetActive(false);
        }

        // Unsubscribing keeps a later door opening from showing the box again.
        LoadingDor.AfterOpenDor -= ShowSignInBox;
        UIControlScript.ShowBox(UIControl.BoxType.SignInBox);
        SignInItems[SignInTimes % 7].ShowSignInEffect();
        
        PlayerData.Instance.SetLastSignInDate(CurTime.ToString());
        PlayerData.Instance.SetSignInTimes(SignInTimes + 1);
    }

    private void GetSignInAwardOnClick()
    {
        AudioManger.Instance.Play("ButtonClick");

        SignInItems[SignInTimes % 7].GetAward();

        UIControlScript.CloseDialog(UIControl.BoxType.SignInBox);
        //统计数据
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.SignIn, "Times",SignInTimes.ToString());

        // Restores the tutorial hidden in ShowSignInBox and reapplies its layer.
        if (Tut != null)
        {
            Tut.gameObject.SetActive(true);
            Tut.SetLayer();
        }
    }
    
}
