/*
 * Shows a tips panel for a weapon with a fixed id, filling in its sprite, name and star row. It
 * also sets a related id as a selected base, and clears the package notice once the player
 * confirms.
 */
using UnityEngine;

public class EquitCannonTutorial : Tutorial
{
    private UITutorial UITuto;
    void Start()
    {
        UITuto = FindObjectOfType<UITutorial>();

        StartToturial();
    }

    protected override void InitStepList()
    {
        StepList.Add(Step1);
        StepList.Add(Step2);
    }

    /// <summary>
    /// Step1
    /// </summary>
    void Step1()
    {
        UITuto.EquitmentTips.SetActive(true);
        int id = 105101;
        
        UITuto.WeaponSprite.SetSprite(BaseData.Instance.GetPackageSprite(id));
        UITuto.WeaponName.Text = BaseData.Instance.GetBaseName(id);
        
        int step = IDTool.GetStep(id);
        // Expects children Star0 to Star4; the first step of them are shown and the rest hidden,
        // e.g. step 3 shows Star0 to Star2.
        for (int i = 0; i < step; i++)
        {
            UITuto.WeaponStars.FindChild("Star" + i).gameObject.SetActive(true);
        }
        for (int i = step; i < 5; i++)
        {
            UITuto.WeaponStars.FindChild("Star" + i).gameObject.SetActive(false);
        }

        int isselect = PlayerData.Instance.SetSelectedBaseId(105105);

        // A result other than -1 removes that same id from the package.
        if(isselect != -1)
        {
            PlayerData.Instance.RemovePackageObj(105105);   
        }
        FocusOnGameObject("EquitmentTipsSure",true);
        
    }

    void Step2()
    {
        FindObjectOfType<UIControl>().ChangePackageNoteNum(0);

        UITuto.EquitmentTips.SetActive(false);

        
        CancleFocus();
    }

}
