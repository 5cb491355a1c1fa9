/*
 * Picks and starts at most one tutorial at scene start, based on the player's game level. It
 * instantiates the tutorial prefab from Resources and adds the matching Tutorial subclass. Played
 * state is a '|'-separated string in PlayerData with one slot per level from 2 to 9, where "1"
 * means played. IsPlay reads a slot and SetPlay rewrites it, and a tutorial is marked as played as
 * soon as it is added, before it runs.
 */
using UnityEngine;

public class UITutorial : MonoBehaviour
{
    public GameObject EquitmentTips;
    public tk2dSprite WeaponSprite;
    public EasyFontTextMesh WeaponName;
    public Transform WeaponStars;
    public GameObject UpgradeTips;

	// Use this for initialization
	void Start ()
    {
        LaunchTutorial();
	}

    void LaunchTutorial()
    {
        int GameLevel = PlayerData.Instance.GetGameLevel();

		// Levels above 9 return here. Levels below 2 fall through every branch and start nothing
		// either.
		if (GameLevel > 9)
		{
			return;
		}

		if(GameLevel == 2 && !IsPlay(GameLevel))
        {
            // The added component's Start calls StartToturial, which reads TutorialPrefab from
            // this same instance.
            CPPre().AddComponent<NomalUITutorial>();
            SetPlay(2);
        }
		else if (GameLevel == 3 && !IsPlay(GameLevel))
        {
            CPPre().AddComponent<EquitWeaponTutorial>();
            SetPlay(3);
        }
		else if (GameLevel == 4 && !IsPlay(GameLevel))
        {
            CPPre().AddComponent<EquitUpgradeTutorial>();
            SetPlay(4);
        }
        else if (GameLevel == 5 && !IsPlay(GameLevel))
        {
            CPPre().AddComponent<AllUpgradeToTutorial>();
            SetPlay(5);
        }
        else if (GameLevel == 6 && !IsPlay(GameLevel))  
        {
            CPPre().AddComponent<EquitCannonTutorial>();
            SetPlay(6);
        }
        else if (GameLevel == 7 && !IsPlay(GameLevel))
        {
            CPPre().AddComponent<lotteryTutorial>();
            SetPlay(7);
        }
        else if (GameLevel == 8 && !IsPlay(GameLevel))
        {
            CPPre().AddComponent<DiffucultLevelTutorial>();
            SetPlay(8);
        }
        else if (GameLevel == 9 && !IsPlay(GameLevel))
        {
            CPPre().AddComponent<SkillUpgradeTutorial>();
            SetPlay(9);
        }
    }

    void AchievementTips()
    {
        if (IsPlay(2)) return;

        GameObject GO               = Instantiate(Resources.Load("Public/TutorialPrefab")) as GameObject;
        NomalUITutorial Tutor       = GO.AddComponent<NomalUITutorial>();
        SetPlay(2);
    }	
	
    /// <summary>
    /// Judge is the Tutorial is play
    /// </summary>
    public bool IsPlay(int MaxLevel)
    {
		//Is MaxLevel out of range
		if (MaxLevel > 9 || MaxLevel < 2)
			return true;

        string USee     = PlayerData.Instance.GetUITutorial();
        string[] Nums   = USee.Split('|');
        
        // Level n maps to slot n - 2. For level 4 and "1|1|0|0" the slot is Nums[2] = "0", so it
        // counts as not played. The string needs a slot for every level up to 9 for the index to
        // exist.
        return Nums[MaxLevel - 2] == "1" ? true : false;
    }

    public void SetPlay(int MaxLevel)
    {
		//Is MaxLevel out of range
		if (MaxLevel > 9 || MaxLevel < 2) return;

        string USee     = PlayerData.Instance.GetUITutorial();
        string[] Nums   = USee.Split('|');

        Nums[MaxLevel - 2] = "1";

        string Str = string.Empty;

        // Rejoins the slots with '|' and no trailing separator. For example, "1|1|0" with level 4
        // becomes "1|1|1".
        for (int i = 0; i < Nums.Length - 1; i++)
        {
            Str += Nums[i];
            Str += "|";
        }
        Str += Nums[Nums.Length - 1];

        PlayerData.Instance.SetUITutorial(Str);


    }

    /// <summary>
    /// 加载教程预制体
    /// </summary>
    GameObject CPPre()
    {
        return Instantiate(Resources.Load("Public/TutorialPrefab")) as GameObject;
    }
}
