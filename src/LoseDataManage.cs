/*
 * Sets up the loss screen. InitData plays the loss sound and hides the score screen's bottom
 * buttons. It disables and greys the skill upgrade button while the game level is at or below the
 * skill unlock level, and it records one CrossGameLevelFail achievement step.
 */
using UnityEngine;

public class LoseDataManage : MonoBehaviour {

    public Transform UpgradeSkill;

    public void InitData(ScoreDataManage scoreData)
    {
        AudioManger.Instance.Play("Loss");
        scoreData.ShowBottomBtn(false);
        if (PlayerData.Instance.GetGameLevel() <= UnLockLevelData.Instance.GetSkillUnLockLevel())
        {
            UpgradeSkill.collider.enabled = false;
            UpgradeSkill.GetComponent<tk2dSprite>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
            UpgradeSkill.transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(0.5f, 0.5f, 0.5f, 1f);

        }
        CheckAchievement();
    }
    void CheckAchievement()
    {
        NewAchievementCheckManage.Instance.Check(NewAchievementType.CrossGameLevelFail,
            1);
    }
}
