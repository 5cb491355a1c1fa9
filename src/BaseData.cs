/*
 * Lazy singleton over the CSV table Data/BaseData, answering per-ID questions through the
 * AttackerID and MiningID cells, counts, mine costs and capacities, sprite names, gun positions,
 * upgrade costs and package details. Most getters map the ID through IDTool.GetStepId and read
 * that row, so all IDs of one step share a row. The upgrade-cost getters then use the offset
 * between the ID and its step ID to pick one entry from a '|' list in that row. Numeric cells are
 * parsed on every call, so an empty or non-numeric cell throws at the call site.
 */
using System;
using UnityEngine;
using System.Globalization;

public class BaseData : StepDataRule
{
    private static BaseData _Instance;
    /// <summary>
    /// 私有的构造方法
    /// </summary>
    private BaseData()
    {
        InitData("Data/BaseData");
    }
    /// <summary>
    /// 单例
    /// </summary>
    public static BaseData Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new BaseData();
            }
            return _Instance;
        }
    }
    #region 炮台
    /// <summary>
    /// 获取对应的武器ID
    /// </summary>
    /// <param name="baseId"></param>
    /// <returns></returns>
    public string GetAttackerId(int baseId)
    {
        return GetProperty("AttackerID", IDTool.GetStepId(baseId));
    }
    public string GetMiningId(int baseId)
    {
        return GetProperty("MiningID", IDTool.GetStepId(baseId));
    }
    /// <summary>
    /// 获取底部名称
    /// </summary>
    /// <param name="baseId"></param>
    /// <returns></returns>
    public string GetBaseName(int baseId)
    {
        return GetProperty("Name", IDTool.GetStepId(baseId));
    }
    /// <summary>
    /// 获取patternId 的attack 数量
    /// </summary>
    /// <param name="baseId"></param>
    /// <returns></returns>
    public int GetAttackerNum(int baseId)
    {
        return Int32.Parse(GetProperty("AttackerNum", IDTool.GetStepId(baseId)));
    }
    /// <summary>
    /// 获取下一级的攻击  武器的个数
    /// </summary>
    /// <param name="baseId"></param>
    /// <returns></returns>
    public int GetNextLevelAttackerNum(int baseId)
    {
        // At the top level of its step the ID's own count is returned; otherwise the count for the
        // next ID up, baseId + 1.
        return IDTool.IsStepTopLevelId(baseId) ? GetAttackerNum(baseId) : GetAttackerNum(baseId + 1);
    }
    /// <summary>
    /// Finds the step of baseId, then the highest-level ID of that step, and returns that ID's
    /// count. GetStepTopLevelMiningNum follows the same path.
    /// </summary>
    public int GetStepTopLevelAttackerNum(int baseId)
    {
        int step = IDTool.GetStep(baseId);
        int topLevelId = IDTool.GetStepTopLevelIdByStep(baseId, step);
        return GetAttackerNum(topLevelId);
    }

    public int GetMiningNum(int baseId)
    {
        return Int32.Parse(GetProperty("MiningNum", IDTool.GetStepId(baseId)));
    }
    public int GetNextLevelMiningNum(int baseId)
    {
        return IDTool.IsStepTopLevelId(baseId) ? GetMiningNum(baseId) : GetMiningNum(baseId + 1);
    }
    public int GetStepTopLevelMiningNum(int baseId)
    {
        int step = IDTool.GetStep(baseId);
        int topLevelId = IDTool.GetStepTopLevelIdByStep(baseId, step);
        return GetMiningNum(topLevelId);
    }
    /// <summary>
    /// 面板升级需要的钱
    /// </summary>
    /// <param name="baseId"></param>
    /// <returns></returns>
    public float GetCostMine(int baseId)
    {
        // Parsing with the invariant culture makes a cell such as 1.5 read as 1.5 even on devices
        // whose locale uses a comma as the decimal separator.
        return Single.Parse(GetProperty("CostMine", IDTool.GetStepId(baseId)), CultureInfo.InvariantCulture);
    }
    public float GetNextStepCostMine(int baseId)
    {
        // Unlike the other getters, the row comes from IDTool.GetNextStepId, giving the cost
        // stored for the next step.
        return Single.Parse(GetProperty("CostMine", IDTool.GetNextStepId(baseId)), CultureInfo.InvariantCulture);
    }
    /// <summary>
    /// 获取面板增加载量
    /// </summary>
    /// <param name="baseId"></param>
    /// <returns></returns>
    public float GetCarryMine(int baseId)
    {
        return Single.Parse(GetProperty("CarryMine", IDTool.GetStepId(baseId)), CultureInfo.InvariantCulture);
    }
    /// <summary>
    /// 回收得到的矿石
    /// </summary>
    /// <param name="baseId"></param>
    /// <returns></returns>
    public float GetRcycleGetMine(int baseId)
    {
        return Single.Parse(GetProperty("RcycleGetMine", IDTool.GetStepId(baseId)), CultureInfo.InvariantCulture);
    }
    /// <summary>
    /// 获取body精灵的名称
    /// </summary>
    /// <param name="baseId"></param>
    /// <returns></returns>
    public string GetBodySpriteName(int baseId)
    {
        return GetProperty("BodySpriteName", IDTool.GetStepId(baseId));
    }
    public string GetHeadSpriteName(int baseId)
    {
        return GetProperty("HeadSpriteName", IDTool.GetStepId(baseId));
    }
    /// <summary>
    /// 获取gunPos
    /// </summary>
    /// <param name="baseId"></param>
    /// <returns></returns>
    public Vector3[] GetGunPos(int baseId)
    {
        // The GunPos cell lists positions separated by '|', and each one becomes a Vector3.
        return ConvertTool.StringToVector3Array(GetProperty("GunPos", IDTool.GetStepId(baseId)), '|');
    }
    /// <summary>
    /// 获取gunFirePos
    /// </summary>
    /// <param name="baseId"></param>
    /// <returns></returns>
    public Vector3[] GetGunFirePos(int baseId)
    {
        return ConvertTool.StringToVector3Array(GetProperty("GunFirePos", IDTool.GetStepId(baseId)), '|');
    }
    public string GetDescription(int baseId)
    {
        return GetProperty("Description", IDTool.GetStepId(baseId));
    }
    /// <summary>
    /// 获取对应patternId的Level 的最大等级
    /// </summary>
    /// <param name="baseId"></param>
    /// <returns></returns>
    public int GetMaxLevel(int baseId)
    {
        return Int32.Parse(GetProperty("MaxLevel", IDTool.GetStepId(baseId)));
    }
    #endregion
    #region 升级所需的东西
    /// <summary>
    /// The step's row holds one value per level as a '|' list, and index = baseId - stepId selects
    /// this ID's entry. Example: with CostType "1|2|3" and baseId two above its step ID, index is 2
    /// and 3 is returned. An index past the list's end throws IndexOutOfRangeException. The four
    /// getters below work the same way on their own columns.
    /// </summary>
    public int GetCostType(int baseId)
    {
        int stepId = IDTool.GetStepId(baseId);
        int[] costTypes = ConvertTool.StringToAnyTypeArray<int>(GetProperty("CostType", stepId), '|');
        int index = baseId - stepId;
        return costTypes[index];
    }
    public int GetCostNum(int baseId)
    {
        int stepId = IDTool.GetStepId(baseId);
        int[] costNums = ConvertTool.StringToAnyTypeArray<int>(GetProperty("CostNum", stepId), '|');
        int index = baseId - stepId;
        return costNums[index];
    }
    public int GetCostWeaponType(int baseId)
    {
        int stepId = IDTool.GetStepId(baseId);
        int[] costWeaponTypes = ConvertTool.StringToAnyTypeArray<int>(GetProperty("CostWeaponType", stepId), '|');
        int index = baseId - stepId;
        return costWeaponTypes[index];
    }
    public int GetCostWeaponNum(int baseId)
    {
        int stepId = IDTool.GetStepId(baseId);
        int[] costweaponNum = ConvertTool.StringToAnyTypeArray<int>(GetProperty("CostWeaponNum", stepId), '|');
        int index = baseId - stepId;
        return costweaponNum[index];
    }
    public int GetCostEnergyNum(int baseId)
    {
        int stepId = IDTool.GetStepId(baseId);
        int[] costEnergyNum = ConvertTool.StringToAnyTypeArray<int>(GetProperty("CostEnergyNum", stepId), '|');
        int index = baseId - stepId;
        return costEnergyNum[index];
    }
    #endregion
    /// <summary>
    /// Reads the BulletName column of this table, which is separate from the column of the same
    /// name in AttackerData.
    /// </summary>
    public string GetBulletName(int attackerId)
    {
        int id = IDTool.GetStepId(attackerId);
        return GetProperty("BulletName", id);
    }
    #region 其他
    /// <summary>
    /// Parsed as an integer, unlike the float-valued mine columns.
    /// </summary>
    public int GetCannonAttackRange(int baseId)
    {
        int id = IDTool.GetStepId(baseId);
        return Int32.Parse(GetProperty("CannonAttackRange", id));
    }
    /// <summary>
    /// 得到对应id的气体包的图片
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public string GetPackageSprite(int id)
    {
        // This getter and the next three read package columns from the same step row.
        int stepId = IDTool.GetStepId(id);
        return GetProperty("PackageSprite", stepId);
    }
    /// <summary>
    /// 获取对应的description
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public string GetPackageDesc(int id)
    {
        int stepId = IDTool.GetStepId(id);
        return GetProperty("PackageDesc", stepId);
    }
    /// <summary>
    /// 容量
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetContainEnergy(int id)
    {
        int stepId = IDTool.GetStepId(id);
        return Int32.Parse(GetProperty("ContainEnergy", stepId));
    }
    public string GetGetPlace(int id)
    {
        int stepId = IDTool.GetStepId(id);
        return GetProperty("GetPlace", stepId);
    }
    #endregion
}
