/*
 * Shows the upgrade tips panel with its button focused, and in the same step overwrites the main
 * base state and the first and third selected base ids with fixed ids. The second step hides the
 * panel and clears the focus.
 */
using UnityEngine;

public class AllUpgradeToTutorial : Tutorial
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
        SetLayer();

        UITuto.UpgradeTips.SetActive(true);

        FocusOnGameObject("UpgradeTipsBtn",true);

        int weaponId = PlayerData.Instance.GetMainBaseState();
        int[] weaponids = PlayerData.Instance.GetSelectedBaseIds();
        
        PlayerData.Instance.SetMainBaseState(100005);
        PlayerData.Instance.SetSelectedBaseId(weaponids[0], 101105);
        PlayerData.Instance.SetSelectedBaseId(weaponids[2], 103105);

    }

    void Step2()
    {
        UITuto.UpgradeTips.SetActive(false);

        CancleFocus();
    }

}
