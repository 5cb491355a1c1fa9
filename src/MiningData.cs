/*
 * Lazy singleton over Data/MiningData giving names, sprite names, mine capacity and HP bonus per
 * ID. The name and head/body sprite getters map the ID through IDTool.GetStepId, while
 * GetMineBodySpriteName, GetMaxMineVol and GetAddHpValue use the ID as given. Mine volume grows
 * linearly with level inside a step.
 */
using System;
using UnityEngine;
using System.Globalization;
public class MiningData : StepDataRule
{
    private static MiningData _instance;
    private MiningData()
    {
        InitData("Data/MiningData");
    }
    public static MiningData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MiningData();
            }
            return _instance;
        }
    }
    public string GetMiningName(int attackerId)
    {
        return GetProperty("Name", IDTool.GetStepId(attackerId));
    }
    public string GetMiningHeadSpriteName(int attackerId)
    {
        return GetProperty("HeadSpriteName", IDTool.GetStepId(attackerId));
    }
    public string GetMiningBodySpriteName(int attackerId)
    {
        return GetProperty("BodySpriteName", IDTool.GetStepId(attackerId));
    }
    /// <summary>
    /// 获取矿石的资源
    /// </summary>
    /// <param name="attackerId"></param>
    /// <returns></returns>
    public string GetMineBodySpriteName(int attackerId)
    {
        return GetProperty("BodySpriteName", attackerId);
    }
    public int GetMaxMineVol(int Id)
    {
        string temp = GetProperty("MaxMineVol", Id);
        return Int32.Parse(temp);
    }
    /// <summary>
    /// 获取矿石增加的血量
    /// </summary>
    /// <param name="Id"></param>
    /// <returns></returns>
    public int GetAddHpValue(int Id)
    {
        string temp = GetProperty("HPAddValue", Id);
        return Int32.Parse(temp);
    }
    private int GetMineVolOrig(int StepId)
    {
        return Int32.Parse(GetProperty("MineVolOrig", StepId));
    }
    private float GetMineVolGV(int StepId)
    {
        return Single.Parse(GetProperty("MineVolGV", StepId), CultureInfo.InvariantCulture);
    }
    public int GetMineVol(int Id)
    {
        int StepId = IDTool.GetStepId(Id);
        // Volume = MineVolOrig + (current level - start level) * MineVolGV, truncated to an int.
        // Example: orig 100 and GV 12.5 at three levels above the start give 137.5, returned as
        // 137.
        return (Int32)(GetMineVolOrig(StepId) + (IDTool.GetCurLevel(Id) - IDTool.GetStartLevel(Id)) * GetMineVolGV(StepId));
    }
    public float GetNextLevelMineVol(int Id)
    {
        // At the step's top level the ID's own volume is returned; otherwise the volume of Id + 1.
        return IDTool.IsStepTopLevelId(Id) ? GetMineVol(Id) : GetMineVol(Id + 1);
    }
    public float GetStepTopLevelMineVol(int Id)
    {
        // Resolves the step's highest-level ID and returns its volume.
        int step = IDTool.GetStep(Id);
        int topLevelId = IDTool.GetStepTopLevelIdByStep(Id, step);
        return GetMineVol(topLevelId);
    }
}
