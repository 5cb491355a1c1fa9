/*
 * Owns the build spots that are children of this object. InitPositionData numbers them from 1,
 * wires each one up and hides it, then shows only the spots listed for the current level.
 * HidePosition and ShowPosition switch one spot off or on as a base is built or removed. On each
 * mine change, the build hint on every spot is shown or hidden depending on whether the cheapest
 * selected base is affordable.
 */
using UnityEngine;

public class CreatBasePositionManage : MonoBehaviour {

    public CreatBaseManage creatBaseManage;

    private CreatBasePosition[] creatBasePosArray;

    public void InitPositionData()
    {
        int[] CreatePos = LevelData.Instance.GetLevelCreatePos(
            GameControl.Instance.GetCurLevel());

        int poslength = transform.childCount;
        creatBasePosArray = new CreatBasePosition[poslength];

        CreatBasePosition pos;
        for (int i = 0; i < poslength; i++)
        {
            pos = transform.GetChild(i).GetComponent<CreatBasePosition>();
            // Indices are one-based (child 0 gets 1) to match the level's CreatePos entries, which
            // are reduced by one to index the array.
            pos.PositionIndex = i + 1;
            pos.creatBasePositionMange = this;
            creatBasePosArray[i] = pos;
            pos.creatBaseManage = creatBaseManage;

            pos.gameObject.SetActive(false);
        }

        // With a null or empty list, every spot stays hidden. Otherwise the first min(children,
        // list length) entries are shown. For example, the list {2, 5} with 6 children activates
        // children 1 and 4.
        if (CreatePos != null && CreatePos.Length != 0)
        {
            for (int i = 0; i < poslength; i++)
            {
                if (i < CreatePos.Length)
                {
                    creatBasePosArray[CreatePos[i] - 1].gameObject.SetActive(true);
                }
                else
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Clears every spot's flag. Returns true only if the choose list was showing and began hiding.
    /// </summary>
    public bool UnSelectAllPosition()
    {
        for (int i = 0; i < creatBasePosArray.Length; i++)
        {
            creatBasePosArray[i].IsSelected = false;
        }

        return creatBaseManage.HideBaseChooseList();
    }

    public void SelectPosition(Vector3 pos, int index)
    {
        creatBaseManage.ShowBaseChooseList(pos, index);
    }

    public void HidePosition(int index)
    {
        for (int i = 0; i < creatBasePosArray.Length; i++)
        {
            if (index == creatBasePosArray[i].PositionIndex)
            {
                creatBasePosArray[i].gameObject.SetActive(false);
            }
        }
    }

    public void ShowPosition(int index)
    {
        for (int i = 0; i < creatBasePosArray.Length; i++)
        {
            if (index == creatBasePosArray[i].PositionIndex)
            {
                creatBasePosArray[i].gameObject.SetActive(true);
                // Resetting the flag means the next click on the re-shown spot opens the choose
                // list instead of just clearing selections.
                creatBasePosArray[i].IsSelected = false;
            }
        }
    }

    /// <summary>
    /// Returns the attribute value of the skill at entry 8, or 0 while that skill's level is 0.
    /// </summary>
    private float GetSkillAttribute()
    {
        int[] p = PlayerData.Instance.GetSkillState();
        if (IDTool.GetCurLevel(p[8]) == 0)
        {
            return 0;
        }

        float v = SkillData.Instance.GetAttriValue(p[8]);
        return v;
    }

    /// <summary>
    /// Finds the smallest truncated creation cost among the selected bases, subtracts the skill
    /// value, and compares the result with curMine. For example, costs 80 and 60 with skill 0.1
    /// give 59.9, so curMine 60 shows the hints. All spots' hints switch together, hidden spots
    /// included. With no selected bases, minCost stays int.MaxValue and the hints are hidden.
    /// </summary>
    private void ChangeMine(float curMine, float maxMine)
    {
        int minCost = int.MaxValue;

        int[] baseIds = PlayerData.Instance.GetSelectedBaseIds();
        for (int i = 0; i < baseIds.Length; i++)
        {
            int tempCost = 
                (int)(BaseData.Instance.GetCostMine(baseIds[i]));
            if (tempCost <= minCost)
            {
                minCost = tempCost;
            }
        }

        if (minCost - GetSkillAttribute() <= curMine)
        {
            for (int i = 0; i < creatBasePosArray.Length; i++)
            {
                creatBasePosArray[i].TipsCreate.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < creatBasePosArray.Length; i++)
            {
                creatBasePosArray[i].TipsCreate.SetActive(false);
            }
        }
    }

    void OnEnable()
    {
        GameControl.ChangeMineCount += ChangeMine;
    }

    void OnDisable()
    {
        GameControl.ChangeMineCount -= ChangeMine;
    }
}
