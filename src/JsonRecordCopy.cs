/*
 * Carries selected saved values from one LitJson tree into another. CopyJson copies a fixed set of
 * top-level keys, then listed children of the Player and Lottery objects. Keys absent from the old
 * tree keep their values in the new one. Both trees are held in static fields during the call so
 * the CopyJsonItem overloads can reach them.
 */
using System;
using LitJson;

public class JsonRecordCopy
{

    public JsonRecordCopy()
    {

    }
    /// <summary>
    /// Set only by CopyJson, so a CopyJsonItem call made before any CopyJson call finds them null.
    /// </summary>
    private static JsonData OldJson;
    private static JsonData NewJson;
    public static void CopyJson(JsonData POldJson, JsonData PNewJson)
    {
        OldJson = POldJson;
        NewJson = PNewJson;

        // The entire value of each listed key is assigned, nested content included.
        String[] KeyList = {
                               "GameLevelStar",
                               "GameLevelPlayWinTimes",
                               "GameLevelPlayTimes",
                               "DGameLevelStar",
                               "DGameLevelPlayWinTimes",
                               "DGameLevelPlayTimes",
                               "LastSignInDate",
                               "SignInTimes",
                               "SkillLevel",
                               "SkillSelected",
                               "AchievementSelected",
                               "AchievementAlreadyGet",
                               "AchievementJustReach",
                               "AchievementReachButNotGet",
                               "AchievementState",
                               "MainBaseState",
                               "BaseSelected",
                               "BaseKeyName",
                               "CarBaseState",
                               "TankBaseState",
                               "PlaneBaseState",
                               "MineBaseState",
                               "CannonState",
                               "UITutorial",
                               "UpgradeLockState",
                               "PackageState",
                               "PackageLimitNum",
                               "WreckageState",
                                "WreckageNumState",
                                "GameSceneNeedUpgradeTutorial",
           "GameSceneNeedSpeedUpTutorial" };

        for (int i = 0; i < KeyList.Length; i++)
        {
            CopyJsonItem(KeyList[i]);
        }

        // These keys live inside the Player object, so only the listed children are replaced and
        // the other Player fields in the new tree stay as they are.
        String[] PlayerKeyList = {
                             "GameLevel",
                             "CurrentLevel",
                             "Golden",
                             "Jewel",
                             "Energy",
                             "MusicOn",
                             "SoundEffectOn",
                             "ShowStartGameStory",
                               "SkillSelectUnlockNum" };

        for (int i = 0; i < PlayerKeyList.Length; i++)
        {
            CopyJsonItem("Player", PlayerKeyList[i]);
        }
        // The same child-level copy, applied to the Lottery object.
        String[] LotteryKeyList = {
                             "FreeGLotteryCount",
         "FreeGLotteryTime",
        "FreeJLotteryCount",
         "FreeVipLotteryCount",
         "TodayBuyGLotteryCount",
         "TodayBuyJLotteryCount" };

        for (int i = 0; i < LotteryKeyList.Length; i++)
        {
            CopyJsonItem("Lottery", LotteryKeyList[i]);
        }
    }

    public static void CopyJsonItem(String key)
    {
        // A key missing from OldJson is skipped, so the new file keeps its own value.
        if (!OldJson.ContainsKey(key))
        {
            return;
        }
        NewJson[key] = OldJson[key];
    }
    public static void CopyJsonItem(String key, String childkey)
    {
        // The outer key and the child must both exist in the old tree. The new tree must already
        // have the outer key, because NewJson[key] is read before the assignment.
        if (!OldJson.ContainsKey(key) || !OldJson[key].ContainsKey(childkey))
        {
            return;
        }
        NewJson[key][childkey] = OldJson[key][childkey];
    }
}
