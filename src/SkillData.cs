/*
 * Lazily created singleton that reads skill rows from the Data/NewSkillData set and converts their
 * string fields to bools, ints and floats. Most methods map a skill ID to a step row with
 * IDTool.GetStepId, while GetPropertyGV, GetGoldenOrig and GetGoldenGV take the step id directly.
 * Gold cost and attribute value grow linearly with level.
 */
using UnityEngine;
using LitJson;
using System.Globalization;

public class SkillData : IData {
    static SkillData _Instance;
    private SkillData()
    {
        InitData("Data/NewSkillData");
    }
    public static SkillData Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new SkillData();
            }
            return _Instance;
        }
    }

    public bool GetSkillType(int ID)
    {
        int stepId = IDTool.GetStepId(ID);
        string answer=GetProperty("Type", stepId);
        // Only the exact string "1" counts as true.
        return answer.CompareTo("1") == 0 ? true : false;
    }
    public string GetSkillName(int ID)
    {
        int stepId = IDTool.GetStepId(ID);
        return GetProperty("Name", stepId);
    }
    public string GetSkillDescription(int ID)
    {
        int stepId = IDTool.GetStepId(ID);
        return GetProperty("Description", stepId);
    }
    public string GetSkillSpriteName(int ID)
    {
        int stepId = IDTool.GetStepId(ID);
        return GetProperty("SpriteName", stepId);
    }

    public int GetSkillMaxLevel(int ID)
    {
        int stepId = IDTool.GetStepId(ID);
        return int.Parse(GetProperty("MaxLevel", stepId));
    }
    public int GetUpgradeLevel(int ID)
    {
        int stepId = IDTool.GetStepId(ID);
        return int.Parse(GetProperty("UpgradeLevel", stepId));
    }
    public float GetPropertyOrig(int ID)
    {
        int stepId = IDTool.GetStepId(ID);
        // Invariant culture keeps decimal points parsing the same on devices whose locale uses
        // commas.
        return float.Parse(GetProperty("PropertyOrig", stepId), CultureInfo.InvariantCulture);
    }
    public float GetPropertyGV(int stepId)
    {
        return float.Parse(GetProperty("PropertyGV", stepId), CultureInfo.InvariantCulture);
    }
    public int GetGoldenOrig(int stepId)
    {
        return int.Parse(GetProperty("GoldenOrig", stepId));
    }
    public int GetGoldenGV(int stepId)
    {
        return int.Parse(GetProperty("GoldenGV", stepId));
    }



    public int GetJewelCount(int ID)
    {
        int stepId = IDTool.GetStepId(ID);
        return int.Parse(GetProperty("JewelCount", stepId));
    }

    public int GetGoldenCount(int ID)
    {
        int stepId = IDTool.GetStepId(ID);
        // Base gold plus one GoldenGV increment per level above the start level; for example, orig
        // 100, GV 20, current level 4 and start level 1 give 100 + 3*20 = 160.
        return GetGoldenOrig(stepId) + ( IDTool.GetCurLevel(ID) - IDTool.GetStartLevel(ID)) * GetGoldenGV(stepId);
    }





    public float GetAttriValue(int ID)
    {
        int stepId = IDTool.GetStepId(ID);
        // The attribute grows by PropertyGV for each level above the start level, using float
        // arithmetic.
        return GetPropertyOrig(stepId) + (IDTool.GetCurLevel(ID) - IDTool.GetStartLevel(ID)) * GetPropertyGV(stepId);
    }
}
