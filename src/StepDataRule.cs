/*
 * Shared level-scaling rules for step-based data classes. Each stat is read as an Orig base and a
 * GV per-level increment from the row chosen by IDTool.GetStepId, then combined linearly with the
 * current and start levels reported by IDTool. Every stat has a current-level getter and a
 * next-level getter that adds one to the ID unless IDTool reports the top level. Most stats also
 * have a getter for the step's top level. The readers parse string fields with invariant culture.
 */
using UnityEngine;
using LitJson;
using System.Globalization;

/// <summary>
/// 本类是记录数据单个键值对的取值设置规则，各大数据类以继承该类属性，以实现通用的功能.
/// </summary>

public class StepDataRule : IData {
    public StepDataRule()
    { }

    public float GetHP(int Id)
    {
        int stepId = IDTool.GetStepId(Id);
        // For example, HPOrig 100, HPGV 12.5, current level 5 and start level 3 give 100 + 2*12.5
        // = 125; an ID at its start level gets exactly the Orig value.
        return GetHPOrig(stepId) + (IDTool.GetCurLevel(Id) - IDTool.GetStartLevel(Id)) * GetHPGV(stepId);
    }

    public float GetNextLevelHP(int Id)
    {
        // When IDTool.IsStepTopLevelId is true the current value is returned; otherwise ID+1 is
        // read as the next level, which relies on consecutive IDs for consecutive levels.
        if ( IDTool.IsStepTopLevelId(Id))
        {
            return GetHP(Id);
        }
        return GetHP(Id + 1);
    }

    public float GetStepTopLevelHP(int Id)
    {
        int step = IDTool.GetStep(Id);
        // Resolves the top-level ID from both the ID and its step, then applies the same linear
        // formula at that level.
        int TopLevelId = IDTool.GetStepTopLevelIdByStep(Id, step);
        return GetHP(TopLevelId);
    }

    /// <summary>
    /// Protected so subclasses can read the raw base, whereas the attack, range and speed readers
    /// are private.
    /// </summary>
    protected float GetHPOrig(int stepId)
    {
        // Fields are stored as strings, and a malformed value makes float.Parse throw a
        // FormatException.
        return float.Parse(GetProperty("HPOrig", stepId), CultureInfo.InvariantCulture);
    }
    protected float GetHPGV(int stepId)
    {
        return float.Parse(GetProperty("HPGV", stepId), CultureInfo.InvariantCulture);
    }
    protected int GetHPGVOrig(int stepId)
    {
        // Unlike the other readers this one parses as int, so a field with a decimal part would
        // throw.
        return int.Parse(GetProperty("HPGVOrig", stepId));
    }


    public float GetAttack(int Id)
    {
        int stepId = IDTool.GetStepId(Id);
        // Same linear rule as GetHP, using AttackOrig and AttackGV.
        return GetAttackOrig(stepId) + (IDTool.GetCurLevel(Id) - IDTool.GetStartLevel(Id)) * GetAttackGV(stepId);
    }

    public float GetNextLevelAttack(int Id)
    {
        if (IDTool.IsStepTopLevelId(Id))
        {
            return GetAttack(Id);
        }
        return GetAttack(Id + 1);
    }

    public float GetStepTopLevelAttack(int Id)
    {
        int step = IDTool.GetStep(Id);
        int TopLevelId = IDTool.GetStepTopLevelIdByStep(Id, step);
        return GetAttack(TopLevelId);
    }

    private float GetAttackOrig(int StepId)
    {
        return float.Parse(GetProperty("AttackOrig", StepId), CultureInfo.InvariantCulture);
    }
    private float GetAttackGV(int StepId)
    {
        // The increment is a float, so fractional per-level gains keep their precision until the
        // caller rounds.
        return float.Parse(GetProperty("AttackGV", StepId), CultureInfo.InvariantCulture);
    }
    private float GetAttackGVOrig(int StepId)
    {
        return float.Parse(GetProperty("AttackGVOrig", StepId), CultureInfo.InvariantCulture);
    }

    public float GetAttackRange(int Id)
    {
        int stepId = IDTool.GetStepId(Id);
        // Same linear rule; a negative GV makes the range shrink as the level rises.
        return GetAttackRangeOrig(stepId) + (IDTool.GetCurLevel(Id) - IDTool.GetStartLevel(Id)) * GetAttackRangeGV(stepId);
    }

    public float GetNextLevelAttackRange(int Id)
    {
        if (IDTool.IsStepTopLevelId(Id))
        {
            return GetAttackRange(Id);
        }
        return GetAttackRange(Id+1);
    }

    public float GetStepTopLevelAttackRange(int Id)
    {
        int step = IDTool.GetStep(Id);
        int TopLevelId = IDTool.GetStepTopLevelIdByStep(Id,step);
        // Uses the same formula at the ID that IDTool returns for the step's top, so a step whose
        // top equals its start yields only AttackRangeOrig.
        return GetAttackRange(TopLevelId);
    }

    private float GetAttackRangeOrig(int StepId)
    {
        return float.Parse(GetProperty("AttackRangeOrig", StepId), CultureInfo.InvariantCulture);
    }
    private float GetAttackRangeGV(int StepId)
    {
        return float.Parse(GetProperty("AttackRangeGV", StepId), CultureInfo.InvariantCulture);
    }
    private float GetAttackRangeGVOrig(int StepId)
    {
        return float.Parse(GetProperty("AttackRangeGVOrig", StepId), CultureInfo.InvariantCulture);
    }

    public float GetAttackSpeed(int Id)
    {
        int stepId = IDTool.GetStepId(Id);
        return GetAttackSpeedOrig(stepId) + (IDTool.GetCurLevel(Id) - IDTool.GetStartLevel(Id)) * GetAttackSpeedGV(stepId);

    }

    public float GetNextLevelAttackSpeed(int Id)
    {
        if (IDTool.IsStepTopLevelId(Id))
        {
            return GetAttackSpeed(Id);
        }
        return GetAttackSpeed(Id + 1);
    }
    public float GetStepTopLevelAttackSpeed(int Id)
    {
        int step = IDTool.GetStep(Id);
        int TopLevelId = IDTool.GetStepTopLevelIdByStep(Id, step);
        return GetAttackSpeed(TopLevelId);
    }
    private float GetAttackSpeedOrig(int StepId)
    {
        return float.Parse(GetProperty("AttackSpeedOrig", StepId), CultureInfo.InvariantCulture);
    }
    private float GetAttackSpeedGV(int StepId)
    {
        return float.Parse(GetProperty("AttackSpeedGV", StepId), CultureInfo.InvariantCulture);
    }
    private float GetAttackSpeedGVOrig(int StepId)
    {
        return float.Parse(GetProperty("AttackSpeedGVOrig", StepId), CultureInfo.InvariantCulture);
    }

    public float GetCDTime(int Id)
    {
        int stepId = IDTool.GetStepId(Id);
        // A negative CDTimeGV shortens the cooldown each level; for example, orig 10, GV -0.5 and
        // four levels above start give 10 + 4*(-0.5) = 8.
        return GetCDTimeOrig(stepId) + (IDTool.GetCurLevel(Id) - IDTool.GetStartLevel(Id)) * GetCDTimeGV(stepId);
    }


    public float GetNextLevelCDTime(int Id)
    {
        if (IDTool.IsStepTopLevelId(Id))
        {
            return GetCDTime(Id);
        }
        return GetCDTime(Id + 1);
    }


    public float GetStepTopLevelCDTime(int Id)
    {
        int step = IDTool.GetStep(Id);
        int TopLevelId = IDTool.GetStepTopLevelIdByStep(Id, step);
        return GetCDTime(TopLevelId);
    }
    private float GetCDTimeOrig(int StepId)
    {
        return float.Parse(GetProperty("CDTimeOrig", StepId), CultureInfo.InvariantCulture);
    }
    private float GetCDTimeGV(int StepId)
    {
        return float.Parse(GetProperty("CDTimeGV", StepId), CultureInfo.InvariantCulture);
    }


    public float GetMoveSpeed(int Id)
    {
        int stepId = IDTool.GetStepId(Id);
        return GetMoveSpeedOrig(stepId) + (IDTool.GetCurLevel(Id) - IDTool.GetStartLevel(Id)) * GetMoveSpeedGV(stepId);
    }

    public float GetNextLevelMoveSpeed(int Id)
    {
        if (IDTool.IsStepTopLevelId(Id))
        {
            return GetMoveSpeed(Id);
        }
        return GetMoveSpeed(Id + 1);
    }

    /// <summary>
    /// 获取步骤顶级Id的移动速度值
    /// </summary>
    /// <param name="Id"></param>
    /// <returns></returns>
    public float GetStepTopLevelMoveSpeed(int Id)
    {
        int step = IDTool.GetStep(Id);
        int TopLevelId = IDTool.GetStepTopLevelIdByStep(Id, step);
        return GetMoveSpeed(TopLevelId);
    }

    protected float GetMoveSpeedOrig(int stepId)
    {
        // Protected like the HP readers, so subclasses can read the move speed parts directly.
        return float.Parse(GetProperty("MoveSpeedOrig", stepId), CultureInfo.InvariantCulture);
    }
    protected float GetMoveSpeedGV(int stepId)
    {
        return float.Parse(GetProperty("MoveSpeedGV", stepId), CultureInfo.InvariantCulture);
    }
    protected float GetMoveSpeedGVOrig(int stepId)
    {
        return float.Parse(GetProperty("MoveSpeedGVOrig", stepId), CultureInfo.InvariantCulture);
    }


    public float GetRebornTime(int Id)
    {
        int stepId = IDTool.GetStepId(Id);
        // Reborn time has only current-level and next-level getters, with no top-level variant.
        return GetRebornTimeOrig(stepId) + (IDTool.GetCurLevel(Id) - IDTool.GetStartLevel(Id)) * GetRebornTimeGV(stepId);
    }
    /// <summary>
    /// 获取下一个等级的重生时间
    /// </summary>
    /// <param name="Id"></param>
    /// <returns></returns>
    public float GetNextLevelRebornTime(int Id)
    {
        if ( IDTool.IsStepTopLevelId(Id))
        {
            return GetRebornTime(Id);
        }
        return GetRebornTime(Id + 1);
    }

    private float GetRebornTimeOrig(int StepId)
    {
        return float.Parse(GetProperty("RebornTimeOrig", StepId), CultureInfo.InvariantCulture);
    }
    private float GetRebornTimeGV(int StepId)
    {
        return float.Parse(GetProperty("RebornTimeGV", StepId), CultureInfo.InvariantCulture);
    }


    public float GetMiningTime(int Id)
    {
        int stepId = IDTool.GetStepId(Id);
        // Unlike the other stats, this uses the current level minus one instead of the start
        // level, and truncates the increment to an int. For example, orig 30, GV 2.5 and level 4
        // give 30 + (int)7.5 = 37.
        return GetMiningTimeOrig(stepId) + (int)((IDTool.GetCurLevel(Id) -1) * GetMiningTimeGV(stepId));
    }

    public float GetNextLevelMiningTime(int Id)
    {
        if ( IDTool.IsStepTopLevelId(Id) )
        {
            return GetMiningTime(Id);
        }
        return GetMiningTime(Id+1);
    }

    private float GetMiningTimeOrig(int StepId)
    {
        return float.Parse(GetProperty("MiningTimeOrig", StepId), CultureInfo.InvariantCulture);
    }
    private float GetMiningTimeGV(int StepId)
    {
        return float.Parse(GetProperty("MiningTimeGV", StepId), CultureInfo.InvariantCulture);
    }


}
