/*
 * Lazy singleton over the CSV table Data/AttackerData, returning per-ID names, head and body
 * sprite names, gun and gun-fire positions, bullet and enemy mark names, recycle award type and
 * amount, and scales. Every getter first maps the incoming ID through IDTool.GetStepId and reads
 * the column for that mapped row, so IDs that map to the same step ID share one row.
 */
using UnityEngine;
public class AttackerData : StepDataRule
{

    private static AttackerData _instance;
    private AttackerData()
    {
        InitData("Data/AttackerData");
    }
    public static AttackerData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AttackerData();
            }
            return _instance;
        }
    }
    /// <summary>
    /// 获取对应patternId的名字
    /// </summary>
    /// <param name="attackerId"></param>
    /// <returns></returns>
    public string GetAttackerName(int attackerId)
    {
        int id = IDTool.GetStepId(attackerId);
        return GetProperty("Name", id);
    }
    /// <summary>
    /// 获取对应patternId 的图片的名称
    /// </summary>
    /// <param name="attackerId"></param>
    /// <returns></returns>
    public string GetAttackerHeadSpriteName(int attackerId)
    {
        int id = IDTool.GetStepId(attackerId);
        return GetProperty("HeadSpriteName", id);
    }
    /// <summary>
    /// 获取body对应的名称
    /// </summary>
    /// <param name="attackerId"></param>
    /// <returns></returns>
    public string GetAttackerBodySpriteName(int attackerId)
    {
        int id = IDTool.GetStepId(attackerId);
        return GetProperty("BodySpriteName", id);
    }
    /// <summary>
    /// 获取对应patternId 的GunPos
    /// </summary>
    /// <param name="attackerId"></param>
    /// <returns></returns>
    public Vector3[] GetGunPos(int attackerId)
    {
        int id = IDTool.GetStepId(attackerId);
        // The GunPos cell lists several positions separated by '|', and ConvertTool turns each one
        // into a Vector3.
        return ConvertTool.StringToVector3Array(GetProperty("GunPos", IDTool.GetStepId(id)), '|');
    }
    /// <summary>
    /// 获取对应patternId 的GunFire 
    /// </summary>
    /// <param name="attackerId"></param>
    /// <returns></returns>
    public Vector3[] GetGunFirePos(int attackerId)
    {
        int id = IDTool.GetStepId(attackerId);
        return ConvertTool.StringToVector3Array(GetProperty("GunFirePos", IDTool.GetStepId(id)), '|');
    }
    /// <summary>
    /// 获取对应的BulletName
    /// </summary>
    /// <param name="attackerId"></param>
    /// <returns></returns>
    public string GetBulletName(int attackerId)
    {
        int id = IDTool.GetStepId(attackerId);
        return GetProperty("BulletName", id);
    }
    /// <summary>
    /// 获取EnemyMarkName
    /// </summary>
    /// <param name="attackerId"></param>
    /// <returns></returns>
    public string GetEnemyMarkName(int attackerId)
    {
        int id = IDTool.GetStepId(attackerId);
        return GetProperty("EnemyMarkName", id);
    }
    /// <summary>
    /// Award type and amount come back as raw cell text, so callers parse them themselves.
    /// </summary>
    public string GetEnemyRecycleAwardType(int attackerId)
    {
        int id = IDTool.GetStepId(attackerId);
        return GetProperty("RecycleAwardType", id);
    }
    public string GetEnemyRecycleAwardNum(int attackerId)
    {
        int id = IDTool.GetStepId(attackerId);
        return GetProperty("RecycleAwardNum", id);
    }
    /// <summary>
    /// Scale, and ShieldScale in the next method, are returned as unparsed strings.
    /// </summary>
    public string GetSpriteScale(int attackerId)
    {
        int id = IDTool.GetStepId(attackerId);
        return GetProperty("Scale", id);
    }
    public string GetShiedScale(int attackerId)
    {
        int id = IDTool.GetStepId(attackerId);
        return GetProperty("ShieldScale", id);
    }
}
