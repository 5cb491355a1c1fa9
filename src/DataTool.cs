/*
 * Scales a percentage by how far an id sits within its step: with five ids per step, the third id
 * gives num = (1/5)*3 = 0.6.
 */
using UnityEngine;

public class DataTool : MonoBehaviour {

    /// <summary>
    /// 获取数据百分比，根据武器阶的级别
    /// </summary>
    /// <param name="Id"></param>
    /// <param name="percent"></param>
    /// <returns></returns>
    public static float GetPercentData(int Id,float percent)
    {
        int NumberInStep = IDTool.GetNumberInStep(Id);
        int FirstLevelId = IDTool.GetStepId(Id);

        float num = (float)((1.0 / NumberInStep) * (Id - FirstLevelId + 1));

        return percent * num;
    }
}
