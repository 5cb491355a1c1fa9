/*
 * Decodes integer game-object IDs by decimal digit position. The hundred-thousands digit is the
 * side (1 own, 2 enemy), the ten-thousands digit the category (0 base, 2 shield, 3 package), the
 * thousands digit the weapon type, the hundreds digit a class, and the last two digits the level.
 * Levels fall into five steps (1–5, 6–15, 16–30, 31–50, 51–75), and the step helpers build sibling
 * IDs by keeping Id/100*100 and swapping in a new level. Most methods are pure arithmetic;
 * CanAdvanced, GetAttackerId and GetMiningId also read the PlayerData and BaseData singletons.
 */
using System;
using UnityEngine;

/// <summary>
/// 武器的ID分类
/// </summary>
public class IDTool
{
    /// <summary>
    /// Base weapon types (thousands digit); 6 is the laser base, which lights only Guns child 4.
    /// </summary>
    public static class WEAPONTYPE
    {
        public const int AntiAircraftBaseID = 6;
    }

    /// <summary>
    /// 判断是否是敌方ID
    /// </summary>
    public static bool IsEnemy(int ID)
    {
        // Uses integer division, so any ID from 200000 to 299999 counts as enemy.
        return ID / 100000 == 2 ? true : false;
    }

    /// <summary>
    /// 判断是不是货物
    /// </summary>
    public static bool IsPackageObj(int ID)
    {
        // Isolates the ten-thousands digit, e.g. 132405 gives 3.
        int Type = (ID / 10000) % 10;

        return Type == 3 ? true : false;
    }

    /// <summary>
    /// 判断是否是自身己方区
    /// </summary>
    public static bool IsSelf(int ID)
    {
        return ID / 100000 == 1 ? true : false;
    }

    /// <summary>
    /// 判断是否是护盾
    /// </summary>
    public static bool IsShield(int ID)
    {
        // Reads the second character of the decimal string, which for a six-digit ID is the
        // ten-thousands digit. Substring throws if the ID has fewer than two characters.
        int num = GetNumberSection (ID, 1, 1);
        if (num == 2) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 取得非护盾ID
    /// </summary>
    public static int GetNotShieldID(int ID)
    {
        if (IsShield (ID)) {
            // Turns the ten-thousands digit from 2 into 1, e.g. 121203 becomes 111203.
            return ID-10000;
        }

        return ID;
    }

    /// <summary>
    /// 判断是否是碎片
    /// </summary>
    public static bool IsDebris(int ID)
    {
        // True for any ID below 1000, so the side and category digits are all zero.
        return ID / 1000 == 0 ? true : false;
    }

    /// <summary>
    /// 判断是是否是基地
    /// </summary>
    public static bool IsBase(int ID)
    {
        int Type = (ID / 10000) % 10;

        return Type == 0 ? true : false;
    }

    /// <summary>
    /// 是否主基地
    /// </summary>
    public static bool IsMainBase(int Id)
    {
        if (!IsBase(Id))
        {
            return false;
        }

        // Only IDs 100000–100099 pass, i.e. own side, base category, with zero weapon and class
        // digits.
        return Id / 100 == 1000 ? true : false;
    }

    /// <summary>
    /// 判断是攻击机数据
    /// </summary>
    public static bool IsAttackerData(int Id)
    {
        if (IsBase(Id))
        {
            return false;
        }

        if (IsMiningData(Id))
        {
            return false;
        }

        // Everything that is neither a base nor mining data lands here, including enemy and
        // package IDs.
        return true;
    }

    /// <summary>
    /// 判断是采矿机数据
    /// </summary>
    public static bool IsMiningData(int Id)
    {
        if (IsBase(Id))
        {
            return false;
        }

        // Mining data is own-side only; enemy IDs with weapon type 4 or 6 still fall through to
        // attacker data.
        if (IsEnemy(Id))
        {
            return false;
        }

        int weaponType = GetWeaponType(Id);
        if (weaponType == 4
            || weaponType == 6)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 判断是中型敌机
    /// </summary>
    public static bool IsMiddleEnemy(int Id)
    {
        // Gives the hundreds digit, e.g. 203317 gives 3 and counts as middle.
        int classType = GetTotalType(Id) % 10;

        if (classType == 2
            || classType == 3)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 判断是否是敌机BOOS级
    /// </summary>
    public static bool IsEnemyBoss(int Id)
    {
        // Checks the hundreds digit or the thousands digit above 3.
        if (GetTotalType(Id) % 10 > 3
           || GetWeaponType(Id) % 10 > 3)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 取得武器的分类
    /// </summary>
    public static int GetWeaponTypeClass(int ID)
    {
        // Returns the thousands and hundreds digits together as one two-digit number, e.g. 114317
        // gives 43.
        int weaponType = (ID % 10000) / 100;
        return weaponType;
    }

    /// <summary>
    /// 取得武器的类型
    /// </summary>
    public static int GetWeaponType(int ID)
    {
        int weaponType = (ID / 1000) % 10;
        return weaponType;
    }

    /// <summary>
    /// 取的总的类型
    /// </summary>
    public static int GetTotalType(int ID)
    {
        return ID / 100;
    }

    /// <summary>
    /// 获取当前的等级
    /// </summary>
    public static int GetCurLevel(int Id)
    {
        return Id % 100;
    }

    /// <summary>
    /// 根据步伐取得顶级等级ID
    /// </summary>
    public static int GetStepTopLevelIdByStep(int Id, int step)
    {
        // An unrecognised step keeps the default 75. Example: Id 102317 with step 3 gives 102300 +
        // 30 = 102330.
        int lastLevel = 75;

        if (step == 1)
        {
            lastLevel = 5;
        }
        else if (step == 2)
        {
            lastLevel = 15;
        }
        else if (step == 3)
        {
            lastLevel = 30;
        }
        else if (step == 4)
        {
            lastLevel = 50;
        }
        else if (step == 5)
        {
            lastLevel = 75;
        }

        return ((Id / 100) * 100) + lastLevel;
    }

    /// <summary>
    /// 取得该阶段的等级数量
    /// </summary>
    public static int GetThisStepTopLevel(int Id)
    {
        int level = GetCurLevel(Id);

        // Returns how many levels the current step holds (5, 10, 15, 20 or 25), not the top level
        // number itself.
        int lastLevel = level < 6 ? 5 : level < 16 ? 10 : level < 31 ? 15 : level < 51 ? 20 : 25;
        return lastLevel;
    }

    /// <summary>
    /// 取得该步伐的进度
    /// </summary>
    public static int GetStepLevel(int Id)
    {
        int level = GetCurLevel(Id);
        // Gives the 1-based position inside the step, e.g. level 20 returns 20 - 15 = 5. Level 0
        // returns 0.
        if (level >= 51)
        {
            return level - 50;
        }
        if (level >= 31)
        {
            return level - 30;
        }
        if (level >= 16)
        {
            return level - 15;
        }
        if (level >= 6)
        {
            return level - 5;
        }

        return level;
    }

    /// <summary>
    /// 取得阶段的起始等级
    /// </summary>
    public static int GetStartLevel(int Id)
    {
        int level = GetCurLevel(Id);
        int lastLevel = level < 6 ? 1 : level < 16 ? 6 : level < 31 ? 16 : level < 51 ? 31 : 51;
        return lastLevel;
    }

    /// <summary>
    /// 取得阶段
    /// </summary>
    public static int GetStep(int Id)
    {
        int level = GetCurLevel(Id);
        int step = level < 6 ? 1 : level < 16 ? 2 : level < 31 ? 3 : level < 51 ? 4 : 5;

        return step;
    }

    /// <summary>
    /// 根据阶段取得第一个等级的Id
    /// </summary>
    public static int GetStepId(int Id)
    {
        int level = GetCurLevel(Id);
        int lastLevel = level < 6 ? 1 : level < 16 ? 6 : level < 31 ? 16 : level < 51 ? 31 : 51;
        // Example: level 42 is in step 4, so 102342 becomes 102331.
        return (Id / 100 * 100) + lastLevel;
    }

    /// <summary>
    /// 取得下一个阶段的Id
    /// </summary>
    public static int GetNextStepId(int Id)
    {
        int level = GetCurLevel(Id);
        // Levels 51 and above already sit in the last step and map to that step's start, 51.
        int stepId =( level < 6 ? 6 : level < 16 ? 16 : level < 31 ? 31 : level < 51 ? 51 : 51);
        return (Id / 100 * 100) + stepId;
    }

    /// <summary>
    /// 判断是不是该等级的顶级
    /// </summary>
    public static bool IsStepTopLevelId(int Id)
    {
        int level = GetCurLevel(Id);
        return level == 5 
            || level == 15 
            || level == 30 
            || level == 50 
            || level == 75 ? true : false;
    }

    /// <summary>
    /// 能否进阶
    /// </summary>
    public static int CanAdvanced(int Id)
    {
        // Indexed by step (1–5); slot 0 and slot 5 are zero. A zero result means no game-level
        // requirement applies.
        int[] limitLevel = {0, 9,19,29,39,0 };

        if (!IsStepTopLevelId(Id))
        {
            return limitLevel[0];
        }

        int step = GetStep(Id);

        int gameLevel = PlayerData.Instance.GetGameLevel();

        // Example: level 15 is step 2, limit 19. A game level of 12 returns 19, while 20 returns
        // 0; a game level equal to the limit still returns the limit.
        if (gameLevel > limitLevel[step])
        {
            return 0;
        }

        return limitLevel[step];
    }

    /// <summary>
    /// 取得分类的类型
    /// </summary>
    public static int GetClassType(int Id)
    {
        // Same hundreds digit that IsMiddleEnemy tests.
        return (Id % 1000) / 100;
    }

    /// <summary>
    /// 取得攻击机Id
    /// </summary>
    public static int GetAttackerId(int Id)
    {
        // int.Parse throws if the looked-up string is not numeric. The result keeps the type part
        // of that ID and takes the level from the input ID.
        int attackerType = int.Parse(BaseData.Instance.GetAttackerId(Id));
        int level = IDTool.GetCurLevel(Id);
        return ((attackerType / 100) * 100) + level;
    }

    /// <summary>
    /// 取得机器人Id
    /// </summary>
    public static int GetMiningId(int Id)
    {
        // Same rebuild as GetAttackerId, using the mining lookup instead.
        int miningId = int.Parse(BaseData.Instance.GetMiningId(Id));
        int level = IDTool.GetCurLevel(Id);
        return ((miningId / 100) * 100) + level;
    }

    /// <summary>
    /// 取得这一阶段的数量
    /// </summary>
    public static int GetNumberInStep(int Id)
    {
        int step = GetStep(Id);

        // Mirrors GetThisStepTopLevel but goes through GetStep.
        return step == 1 ? 5 : step == 2 ? 10 : step == 3 ? 15 : step == 4 ? 20 : step == 5 ? 25 : 25;
    }

    /// <summary>
    /// 根据ID取得中间的数
    /// </summary>
    public static int GetNumberSection(int ID, int StartIndex, int Length)
    {
        string tmepNum = ID.ToString();
        // Throws ArgumentOutOfRangeException when StartIndex plus Length runs past the string. A
        // negative ID's string starts with '-'.
        tmepNum = tmepNum.Substring(StartIndex, Length);

        int num = int.Parse(tmepNum);

        return num;
    }

}
