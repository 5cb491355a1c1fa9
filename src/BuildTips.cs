/*
 * Guides the player through placing one building. StartTips stores the requested slot, building
 * kind and optional callback, and moves the slot to a free one if it is taken. It then tweens the
 * tk2dCamera to the origin, activates the slot and starts the guide 1.5 s later. Step1 grants 100
 * mine, pauses and points at the slot. Step2 resumes, clicks the slot and half a second later
 * points at the item and pauses again. StepEnd clicks the item, restores focus and time, records
 * the achievement and runs the callback. PosIndex and ItemIndex are read by every step to build
 * the names of the objects it looks up.
 */
using UnityEngine;
using Holoville.HOTween;

public class BuildTips : Tutorial
{
    int PosIndex;//可建造位置
    int ItemIndex;//物品编号
    public delegate void CallBackFunc();//回调函数
    /// <summary>
    /// May be null. StepEnd checks it before calling it and runs it only after the building is
    /// placed, which is how GameTutorial chains a follow-up guide.
    /// </summary>
    CallBackFunc CallFunc;//回调函

    /// <summary>
    /// 新手指导建造建筑物
    /// </summary>
    /// <param name="PosIndex">可建造位置</param>
    /// <param name="ItemIndex">建筑物种类</param>
    /// <param name="Back">回调函数</param>
    public  void StartTips(int PosIndex, int ItemIndex, CallBackFunc Back = null)
    {
        this.PosIndex = PosIndex;
        this.ItemIndex = ItemIndex;
        this.CallFunc = Back;
        // The slot may change here. If any base already sits on the requested index, the lowest
        // free index from 0 to 6 is used instead, or -1 when all seven are taken.
        this.PosIndex = GetIdlePos(this.PosIndex);
        //摄像机置0
        GameObject CanmreObject = GameObject.Find("tk2dCamera");
        HOTween.To(CanmreObject.transform, 0.5f, new TweenParms().Prop("position", Vector3.zero));
        SetBuildPos(this.PosIndex);
        //自设Layer
        SetLayer();
        //延迟指导
        Invoke("StartToturial", 1.5f);
    }



    protected override void InitStepList()
    {
        StepList.Add(new StepFunc(Step1));
        StepList.Add(new StepFunc(Step2));
        StepList.Add(new StepFunc(StepEnd));
    }

    #region Step
    //显示可建造的基地
    private void Step1()
    {
        GameControl.Instance.AddCurMine(100);
        StopTime();
        // Names come from plain concatenation, so PosIndex 3 gives Position03.
        string TempPos = "Position0" + PosIndex.ToString();
        GameObject TempObject = GameObject.Find(TempPos);
        SetFocusPosition(TempObject.transform.position, false);
        Dialogue.SetText(0, -350, 501);

    }
    //指引点击可建造的基地
    private void Step2()
    {
        ResumeTime();
        string TempPos = "Position0" + PosIndex.ToString();
        GameObject TempObject = GameObject.Find(TempPos);


        //模拟点击
        CreatBasePosition Scirpt = TempObject.GetComponent<CreatBasePosition>();
        Scirpt.OnClick();
        // GameObject.Find returns only active objects, so the item looked up in Step2Delay must be
        // active by the time this half-second delay ends.
        Invoke("Step2Delay", 0.5f);
    }
    void Step2Delay()
    {
        // ItemIndex 3 gives BaseItem03, the same object StepEnd clicks.
        string TempItem = "BaseItem0" + ItemIndex.ToString();
        GameObject TempObject = GameObject.Find(TempItem);
        SetFocusPosition(TempObject.transform.position, false);
        StopTime();
    }
    //指引结束
    private void StepEnd()
    {
        string TempItem = "BaseItem0" + ItemIndex.ToString();
        GameObject TempObject = GameObject.Find(TempItem);
        TempObject.GetComponent<CreatBaseItem>().OnClick();
        CancleFocus();
        ResumeTime();
        // The achievement and callback run after CancleFocus and ResumeTime, so a chained guide
        // starts with time already running.
        AddAchieveMent();
        //执行回调函数
        if (CallFunc != null)
        {
            CallFunc();
        }
    }

    #endregion
    void AddAchieveMent()
    {
        // Only building kind 1 counts toward FirstCreatCarBase, adding 1.
        if (ItemIndex == 1)
        {
            NewAchievementCheckManage.Instance.Check(NewAchievementType.FirstCreatCarBase, 1);
        }
    }
    //查看某类型建筑是否存在
    private bool CheckBuildType(int Type)
    {
        // Returns true at the first occupied base (PositionIndex not -1) whose BaseId maps to Type
        // through IDTool.GetWeaponType. Returns false if nothing matches or the array is empty.
        CreatBaseListManage TempCreatBaseListManage = FindObjectOfType<CreatBaseListManage>();

        IBase[] TempBaseArray = TempCreatBaseListManage.BaseArray;
        for (int i = 0; i < TempBaseArray.Length; ++i)
        {
            if (TempBaseArray[i].PositionIndex != -1)
            {
                int BuildID = TempBaseArray[i].BaseId;

                int BuildType = IDTool.GetWeaponType(BuildID);

                if (Type == BuildType)
                {
                    return true;
                }

            }

        }
        return false;
    }
    //查看是否有预设地点被建筑占据
    int GetIdlePos(int PrePos)
    {
        // Works in two passes. If no base uses PrePos, PrePos comes back unchanged. Otherwise
        // every occupied index is marked in a seven-entry table and the lowest unmarked one is
        // returned. Example: bases on 0, 1 and 3 with PrePos 1 yield 2.
        CreatBaseListManage TempCreatBaseListManage = FindObjectOfType<CreatBaseListManage>();

        IBase[] TempBaseArray = TempCreatBaseListManage.BaseArray;
        bool Result = false;
        for (int i = 0; i < TempBaseArray.Length; ++i)
        {
            if (PrePos == TempBaseArray[i].PositionIndex)
            {
                Result = true;
                break;
            }
        }
        if (Result == true)
        {
            bool[] CheckArray = new bool[7];
            for (int i = 0; i < 7; ++i)
            {
                CheckArray[i] = false;
            }
            for (int i = 0; i < TempBaseArray.Length; ++i)
            {
                int index = TempBaseArray[i].PositionIndex;
                if (index != -1)
                {
                    // Every PositionIndex other than -1 must lie in 0 to 6 for this table.
                    CheckArray[index] = true;
                }

            }
            for (int i = 0; i < CheckArray.Length; ++i)
            {
                if (CheckArray[i] == false)
                {
                    return i;
                }

            }

            return -1;
        }
        else
        {
            return PrePos;
        }
    }
    //设置可建造位置
    private void SetBuildPos(int PosIndex)
    {
        GameObject Pos = GameObject.Find("Positions");
        // Child indexes start at 0, so PosIndex 1 activates the first child of Positions.
        Pos.transform.GetChild(PosIndex-1).gameObject.SetActive(true);
    }
   
}
