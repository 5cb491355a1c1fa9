/*
 * Tracks achievement progress by matching game events against a group-by-step table of target
 * counts built from NewAchievementData, and writes the progress into PlayerData's per-category
 * state slots. A lazily created single instance builds the target table and a set of
 * already-collected achievement ids once, on first access. Check finds the rows of one event group
 * and updates, for each check category, the first uncollected step. GetAchieveState reads the
 * stored progress back for display, capped at the target. CreatRandomMeiRiAchieve rolls a new set
 * of daily ids and resets their progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//成就检测管理类
public class NewAchievementCheckManage
{
    const int AchievementGroupMaxCount = 38;
    const int AchievementEachGroupMaxStepCount = 7;

    /// <summary>
    /// Indexed as [group, step], holding each step's target number. Cells not filled from the data
    /// stay -1, which Check treats as the end of a group's steps.
    /// </summary>
    int[,] AchievementDataArray = new int[AchievementGroupMaxCount, AchievementEachGroupMaxStepCount];
    int DataCount;
    /// <summary>
    /// Ids already collected in the XinShou and TiaoZhan categories. Filled only by InitPlayerData,
    /// which runs once because of HasInit.
    /// </summary>
    HashSet<int> AchievementAlreadyDone = new HashSet<int>();
    bool HasInit;
    
    private NewAchievementCheckManage()
    {
        InitData();
    }

    static NewAchievementCheckManage instance;

    /// <summary>
    /// Created on first access, and InitData runs inside the constructor. NewAchievementData and
    /// PlayerData must therefore be loadable the first time this property is read.
    /// </summary>
    public static NewAchievementCheckManage Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new NewAchievementCheckManage();
            }
            return instance;
        }
    }

    void InitData()
    {
        if (HasInit)
        {
            return;
        }
        //初始化个数数组, 赋初值为 -1
        for (int i = 0; i < AchievementGroupMaxCount; i++)
        {
            for (int j = 0; j < AchievementEachGroupMaxStepCount; j++)
            {
                AchievementDataArray[i, j] = -1;
            }
        }

        // Data rows are numbered from 1 to DataCount. A row's group must be below 38 and its step
        // below 7, or the assignment below throws IndexOutOfRangeException.
        DataCount = NewAchievementData.Instance.GetDataRow();

        for (int i = 1; i <= DataCount; i++)
        {
            AchievementDataArray[NewAchievementData.Instance.GetAchievementGroup(i), NewAchievementData.Instance.GetAchievementStep(i)]
                = NewAchievementData.Instance.GetAchievementTargetNum(i);
        }

        InitPlayerData();

        HasInit = true;
    }

    //初始化玩家数据
    void InitPlayerData()
    {
        // Both lists are merged into one set of ids. A null list adds nothing.
        AchievementAlreadyDone.Clear();
        int[] tiaozhananGetData = PlayerData.Instance.GetTiaoZhanAlreadyGet();
        int[] xinshouGetData = PlayerData.Instance.GetXinShouAlreadyGet();
        if (tiaozhananGetData != null)
        {
            for (int i = 0; i < tiaozhananGetData.Length; i++)
                AchievementAlreadyDone.Add(tiaozhananGetData[i]);
        }
        
        if (xinshouGetData != null)
        {
            //新手成就已经完成部分 初始化
            for (int i = 0; i < xinshouGetData.Length; i++)
                AchievementAlreadyDone.Add(xinshouGetData[i]);
        }
        
    }

    //普通成就:检测时，需要将当前的次数加上之前的已经达成的数值进行叠加并赋值
    bool IsAddNum(NewAchievementType type)
    {
        // Types listed here return false, so Check stores the new value in place of the saved one
        // instead of adding the two.
        switch (type)
        {                
            case NewAchievementType.First3StarGameLevel:
            case NewAchievementType.FirstCreatCarBase:	case NewAchievementType.Car5Level:
            case NewAchievementType.Plane5Level:		case NewAchievementType.Tank5Level:
            case NewAchievementType.Creat6Base:	        case NewAchievementType.Weapon2Step:
            case NewAchievementType.Cross10NormalGameLevel: case NewAchievementType.Cross10DiffGameLevel:
            case NewAchievementType.LaserStep:
            case NewAchievementType.GetStepWreckage: case NewAchievementType.GetStepEnergyObj:
                return false;
            default:
                return true;
        }
    }

    /// <summary>
    /// Only Cross10DiffGameLevel keeps the larger of the saved and new values. It is used only in
    /// the XinShou branch of Check, and only after IsAddNum has returned false.
    /// </summary>
    bool IsReplaceBig(NewAchievementType type)
    {
        switch (type)
        {            
            case NewAchievementType.Cross10DiffGameLevel:
                return true;
            default:
                return false;
        }
    }

    public void Check(NewAchievementType type, float curNum)
    {
        float originalNum = curNum;
        int[] NowMeiRiAchievleIds = PlayerData.Instance.GetMeiRiAchieveIds();
        // Shared across all steps of the group. A step whose check type matches the step processed
        // just before it is skipped, unless that type is MeiRi. As a result, within each run of
        // same-category steps, only the first uncollected step gets updated.
        int previousType = 0;
        // Stops at the first row whose group equals type; the break at the end leaves the outer
        // loop after that group.
        for (int i = 1 ; i <= DataCount; i++)
        {
            if (NewAchievementData.Instance.GetAchievementGroup(i) == (int)type)
            {
                // Step 0 is never read. Steps run from 1 up to the first -1 cell.
                for (int j = 1; j < AchievementEachGroupMaxStepCount; j++)
                {
                    if (AchievementDataArray[(int)type, j] == -1)
                    {
                        break;
                    }

                    // Assumes the group's rows are consecutive and begin at row i with step 1. For
                    // example, with i = 20 and j = 3, the step's row id is 22.
                    int nextId = i + j - 1;
                    if (AchievementAlreadyDone.Contains(nextId))
                    {
                        continue;
                    }

                    int achiveType = NewAchievementData.Instance.GetAchievementCheckType(nextId);
                    if( achiveType != (int)NewAchievementCheckType.MeiRi && achiveType == previousType)
                    {
                        continue;
                    }

                    previousType = achiveType;//前一个成就类型
                    int index = NewAchievementData.Instance.GetAchievementCheckTypeIndex(nextId);
                    float cur = 0;
                    // Reset on every step so that a sum made for one step does not carry into the
                    // next.
                    curNum = originalNum;
                    switch (achiveType)//查找成就类型
                    {
                        case (int)NewAchievementCheckType.XinShou:
                            // XinShou progress is only recorded while the player is in XinShou
                            // state. Daily (MeiRi) progress below is only recorded when the player
                            // is not.
                            if (!PlayerData.Instance.GetIsXinShouState()) break;
                            cur = PlayerData.Instance.GetXinShouState(index);

                            if (IsAddNum(type))
                            {
                                // For example, a saved 4 plus an event value of 1 stores 5; for a
                                // non-adding type the same event would store 1.
                                curNum = curNum + cur;
                            }
                            else if (IsReplaceBig(type))
                            {
                                if (cur > curNum)
                                    curNum = cur;
                            }
                            PlayerData.Instance.SetXinShouState(index, curNum);
                            break;
                        case (int)NewAchievementCheckType.TiaoZhan:
                            cur = PlayerData.Instance.GetTiaoZhanState(index);
                            if (IsAddNum(type))
                            {
                                curNum = curNum + cur;
                            }
                            PlayerData.Instance.SetTiaoZhanState(index, curNum);
                            break;
                        case (int)NewAchievementCheckType.MeiRi:
                            if (PlayerData.Instance.GetIsXinShouState()) break;
                            // Daily progress is stored by the id's slot in the current daily list,
                            // not by its check-type index. If the id is not in the list, nothing
                            // is written. If the id appears twice, only the first slot is updated.
                            for (int n = 0; n < NowMeiRiAchievleIds.Length; n++)
                            {
                                if (NowMeiRiAchievleIds[n] == nextId)
                                {
                                    cur = PlayerData.Instance.GetMeiRiState(n);
                                    if (IsAddNum(type))
                                    {
                                        curNum = curNum + cur;
                                    }
                                    PlayerData.Instance.SetMeiRiState(n, curNum);
                                    break;
                                }
                            }
                            break;
                        case (int)NewAchievementCheckType.AllFinish:
                            cur = PlayerData.Instance.GetAllFinishState(index);
                            if (IsAddNum(type))
                            {
                                curNum = curNum + cur;
                            }

                            // The AllFinish state is stored as an int, so any fractional part of
                            // curNum is dropped.
                            PlayerData.Instance.SetAllFinishState(index, (int)curNum);
                            break;
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// 获得成就状态 检查相应成就是否存在
    /// </summary>
    public int GetAchieveState(NewAchievementCheckType type, int achieveId, out bool AlreadyGet, out int newAchieveId)
    {
        // Set first so every return path leaves both out values defined. newAchieveId changes only
        // in the TiaoZhan branch.
        AlreadyGet = false;
        newAchieveId = achieveId;
        switch (type)
        {
            case NewAchievementCheckType.XinShou:
                int[] xinshouGetData = PlayerData.Instance.GetXinShouAlreadyGet();
                if (xinshouGetData != null)
                {
                    for (int i = 0; i < xinshouGetData.Length; i++)
                    {
                        if (xinshouGetData[i] == achieveId)
                        {
                            AlreadyGet = true;
                            break;
                        }
                    }
                }
                int xinShouTarget = NewAchievementData.Instance.GetAchievementTargetNum(achieveId);
                if(AlreadyGet)
                {
                    return xinShouTarget;
                }
                else
                {
                    int FirstStepindex = NewAchievementData.Instance.GetAchievementCheckTypeIndex(achieveId);
                    int former = (int)PlayerData.Instance.GetXinShouState(FirstStepindex);
                    // Progress is capped at the target, so a saved 12 against a target of 10 is
                    // shown as 10.
                    return (former >= xinShouTarget) ? xinShouTarget : former;
                }                
            case NewAchievementCheckType.TiaoZhan:
                int[] tiaoZhanGetData = PlayerData.Instance.GetTiaoZhanAlreadyGet();
                if (tiaoZhanGetData != null)
                {
                    int achieveLevel = 1;
                    for (int i = 0; i < tiaoZhanGetData.Length; i++)
                    {
                        if (tiaoZhanGetData[i] == newAchieveId)
                        {
                            AlreadyGet = true;
                            achieveLevel = NewAchievementData.Instance.GetAchievementLevel(newAchieveId);
                            // A collected step below level 3 moves on to the next id. Setting i to
                            // -1 restarts the scan at index 0 for that id. For example, with ids
                            // 10 and 11 collected at levels 1 and 2, the scan moves 10 to 11 to
                            // 12. If 12 is not collected, its progress is returned with AlreadyGet
                            // false.
                            if (achieveLevel < 3)  //当前成就已经完成 显示下一个成就 
                            {
                                newAchieveId = newAchieveId + 1;
                                AlreadyGet = false;
                                i = -1;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                // Uses newAchieveId, which may have moved past the requested id.
                int tiaoZhanTarget = NewAchievementData.Instance.GetAchievementTargetNum(newAchieveId);
                if (AlreadyGet)
                {
                    return tiaoZhanTarget;
                }
                else
                {
                    int FirstStepindex = NewAchievementData.Instance.GetAchievementCheckTypeIndex(newAchieveId);
                    int former = (int)PlayerData.Instance.GetTiaoZhanState(FirstStepindex);
                    return (former >= tiaoZhanTarget) ? tiaoZhanTarget : former;
                }                
            case NewAchievementCheckType.MeiRi:
                int[] meiRiGetData = PlayerData.Instance.GetMeiRiAlreadyGet();
                if (meiRiGetData != null)
                {
                    for(int i = 0; i < meiRiGetData.Length; i++)
                    {
                        if(meiRiGetData[i] == achieveId)
                        {
                            AlreadyGet = true;
                            break;
                        }
                    }
                }
                int meiRiTarget = NewAchievementData.Instance.GetAchievementTargetNum(achieveId);
                if (AlreadyGet)
                {
                    return meiRiTarget;
                }
                else
                {
                    int[] meiRiArr = PlayerData.Instance.GetMeiRiAchieveIds();
                    // A daily id that is neither collected nor in the current daily list falls
                    // through and returns 0.
                    for(int i = 0; i < meiRiArr.Length; i++)
                    {
                        if(achieveId == meiRiArr[i])
                        {
                            int former = (int)PlayerData.Instance.GetMeiRiState(i);
                            return ( former >= meiRiTarget ) ? meiRiTarget : former;
                        }
                    }
                }
                break;
        }
        // Also reached for check types that have no case here, such as AllFinish.
        return 0;
    }
    //同步检查
    public void Check(Hashtable ht)
    {
        // Each key is unboxed to int and then cast to the enum. Each value is unboxed as an int,
        // so a value boxed as another numeric type throws InvalidCastException.
        foreach (DictionaryEntry kvp in ht)
        {
            Check((NewAchievementType)(int)kvp.Key, (int)kvp.Value);
        }
    }

    public void CreatRandomMeiRiAchieve()
    {
        if (PlayerData.Instance.GetIsXinShouState()) return;//新手状态不创建

        // One id is drawn from each of the five rows. Some ids occur in two rows, so the same id
        // can be drawn twice.
        int[,] getIds = new int[5, 9] { { 14, 72, 73, 74, 75, 76, 77, 78, 79 },
                                      { 14, 24, 25, 26, 30, 31, 35,36,80 },
                                      {18, 19, 20, 58,81,82,83,84,85 },
                                      {58,86,87,88,89,90,91,92,93},
                                      {62,63,64,68,94,95,96,97,98} };
        int[] meiRiNum = new int[]{5, 10, 15, 40, 60, 100};
        int[] CreatIds = new int[5];
        float[] CreatState = new float[5];
        int rand = 0;
        int i_getIdIndex = 0;
        for (int i = 0; i < 5; i++)
        {
            // Unity's integer Random.Range excludes its maximum, so this yields a column from 0 to
            // 8.
            rand = UnityEngine.Random.Range(0, 9);
            CreatIds[i] = getIds[i, rand];
        }

        // rand runs from 0 to 99. The buckets give meiRiNum indexes 0, 1 and 2 at 27% each, index
        // 3 at 10%, index 4 at 6% and index 5 at 3%; the final branch catches 97 to 99.
        rand = UnityEngine.Random.Range(0, 100);
        if (rand < 27)
            i_getIdIndex = 0;
        else if (rand < 54)
            i_getIdIndex = 1;
        else if (rand < 81)
            i_getIdIndex = 2;
        else if (rand < 91)
            i_getIdIndex = 3;
        else if (rand < 97)
            i_getIdIndex = 4;
        else if (rand <= 100)
            i_getIdIndex = 5;

        PlayerData.Instance.SetMeiRiAllFinishAwardNum(meiRiNum[i_getIdIndex]);   //设置完成最后一个成就的奖励值
        PlayerData.Instance.SetMeiRiAchieveIds(CreatIds);                        //设置每日成就ids
        // CreatState is a new array, so all five daily slots restart at 0 and line up with the ids
        // set just above.
        PlayerData.Instance.SetMeiRiState(CreatState);                           //重置状态
        PlayerData.Instance.SetMeiRiAlreadyGet(null);                            //重置领取的ids

        // Slot 3 of the AllFinish state and collected flags is cleared along with the daily set.
        PlayerData.Instance.SetAllFinishState(3, 0);                             //重置所有成就情况的完成度为0
        PlayerData.Instance.SetAllFinishAlreadyGet(3, 0);                        //重置所有成就情况的标记为0

    }
}
