/*
 * Factory for mining workers. SetData fixes the pool at ten workers, of which CurWeaponMaxCount
 * are used, and starts a loop that picks a new target whenever the current one is gone. Targets
 * come from clicks (Mine.OnClick calls GoMineSup) or from FindAndGoNewTarget, which prefers the
 * nearest supply over the nearest mine. Every used worker is sent to the same target. LaunchWeapon
 * places the formation and, on its first call only, activates the workers at the base start point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class MineWeaponFactory : IWeaponFactory
{
    /// <summary>
    /// 目标矿石物体
    /// </summary>
    public GameObject TargetMineSup;

    private EnemyPostion PosCon;
    private LinesGL Line;
    private void Start()
    {
        // The camera's LinesGL draws the selection lines and markers that GoMineSup and
        // FindAndGoNewTarget update.
        Line = GameObject.Find("tk2dCamera").GetComponent<LinesGL>();
    }

    override public void SetData(int baseId)
    {
        
        WeaponID = IDTool.GetMiningId(baseId);
        // InitFactory spawns ten workers here; only the first CurWeaponMaxCount of them are
        // activated and driven.
        WeaponMaxCount = 10;
        CurWeaponMaxCount = BaseData.Instance.GetMiningNum(baseId);
        // Sets the prefab name that InitFactory spawns, so SetData has to run before InitFactory.
        SetPrefabName();

        Platform = GetComponent<BasePlatform>();
        Platform.Factory = this;
        IsFirstLaunch = true;
        TargetMineSup = null;
        // Started by name so DestoryAllWeapon can stop it by the same name.
        StartCoroutine("IEFindMineSup");
    }

    override public void DestoryAllWeapon()
    {
        // The search stops with the units it sends; SetData starts it again on a rebuilt base.
        StopCoroutine("IEFindMineSup");
        base.DestoryAllWeapon();
    }

    override public void Upgrade(int nextLevelBaseId)
    {
        int OldCount = CurWeaponMaxCount;

        // Workers are re-initialised with the next level's id, then the indices between the old
        // and new counts are activated. Going from 3 to 5 workers brings in WeaponList[3] and
        // WeaponList[4] at the factory position.
        WeaponID = int.Parse(BaseData.Instance.GetMiningId(nextLevelBaseId));

        CurWeaponMaxCount = BaseData.Instance.GetMiningNum(nextLevelBaseId);

        Formation.Init(this);

      
            for (int i = 0; i < CurWeaponMaxCount ; ++i)
            {
                Weapon workerWeapon = WeaponList[i];
                workerWeapon.SetData(WeaponID);
            }
        

        for (int i = OldCount; i < CurWeaponMaxCount; ++i)
        {

            WeaponList[i].gameObject.SetActive(true);
            WeaponList[i].transform.position = this.transform.position;

            MineWeapon mineWeapon = (MineWeapon)WeaponList[i];

            // A new worker joins the current target if it is still active, and otherwise goes to
            // its formation slot.
            if (TargetMineSup == null || !TargetMineSup.activeSelf)
            {
                mineWeapon.Move.MoveToFormatGuidPoint();
            }
            else
            {
                mineWeapon.GoTarget(TargetMineSup.transform);
            }
        
        }
    }

    override public void FirstLaunch()
    {
        // The base version is empty, so this only prepares and starts the platform.
        base.FirstLaunch();

        Platform.Init();
        Platform.FirstLaunch();
    }


    override public void LaunchWeapon(List<Vector3> Path)
    {
        this.Path = Path;

        // A two-point path places the visible formation and sends workers to their slots. A longer
        // path hides the formation, and each worker follows its own offset copy of the path. Fewer
        // points are rejected.
        if (this.Path.Count == 2)
        {
            Formation.PointFormationPos(this.Path);
            Formation.gameObject.SetActive(true);
        }
        else if (this.Path.Count > 2)
        {
            Formation.gameObject.SetActive(false);
        }
        else
        {
            LogCat.LogError("Path is not right");
            return;
        }

        // Later calls only update Path and the formation; workers are placed and started on the
        // first launch alone.
        if (IsFirstLaunch)
        {
            IsFirstLaunch = false;
            FirstLaunchWeapon();
        }
    }

    private void FirstLaunchWeapon()
    {
        if (PosCon == null)
        {
            PosCon = FindObjectOfType<EnemyPostion>();
        }
        for (int i = 0; i < CurWeaponMaxCount; ++i)
        {
            WeaponList[i].gameObject.SetActive(true);
            // Every worker starts at this factory's base start point, flattened to z = 0 and
            // facing the formation direction.
            Vector3 v3 = PosCon.BaseWeaponStartPos[FormatPosIndex].position;
            v3.z = 0f;
            WeaponList[i].transform.position = v3;
            WeaponList[i].transform.up = Formation.FormationDirection;


            WeaponMove move = WeaponList[i].Move;

            if (Path.Count == 2)
            {
                move.MoveToFormatGuidPoint();
            }
            else
            {
                List<Vector3> AbsolutePath = Formation.DealDiffPath(Path, move.FormatGuidPoint);

                move.MoveByPath(AbsolutePath);
            }
        }
    }

    /// <summary>
    /// 矿石工厂点击，去采矿；采矿有两种需要
    /// </summary>
    /// <param name="MineSup"></param>
    public void GoMineSup(Transform MineSup)
    {
        // An inactive mine or supply has been despawned, so it is ignored.
        if (!MineSup.gameObject.activeSelf)
        {
            if (MineSup.GetComponent<Mine>() != null || MineSup.GetComponent<Supply>() != null)
            {
                return;
            }
        }

        TargetMineSup = MineSup.gameObject;
        // Only the first CurWeaponMaxCount workers are sent; the rest stay idle.
        for (int i = 0; i < CurWeaponMaxCount; ++i)
        {
            MineWeapon MineWeapon = (MineWeapon)WeaponList[i];
            MineWeapon.GoTarget(MineSup);
        }
        Platform.ClickFinish(transform.position, MineSup.position);
        Line.SetSelect(Platform.PathIndex, true);
        Line.ShowCirclePoint();
        LinesGL.ShowLine(true);
    }
    /// <summary>
    /// 矿石工厂去寻找新的目标
    /// </summary>
    public void FindAndGoNewTarget()
    {
        TargetMineSup = null;
        Transform TarTran = null;
        float MinimumDis = float.MaxValue;

        //找补给
        Supply[] Tars = FindObjectsOfType<Supply>();
        for (int i = 0; i < Tars.Length; i++)
        {
            if (Tars[i] != null && Tars[i].gameObject.activeSelf)
            {
                float tempDis = Vector3.Distance(transform.position, Tars[i].transform.position);
                if (tempDis < MinimumDis)
                {
                    MinimumDis = tempDis;
                    TarTran = Tars[i].transform;
                }
            }
        }

        //如果找到了补给，不判断挖矿；没有找到补给，判断挖矿
        if (TarTran == null)
        {
            MinimumDis = float.MaxValue;
            Mine[] Mines = FindObjectsOfType<Mine>();
            for (int i = 0; i < Mines.Length; i++)
            {
                if (Mines[i] != null && Mines[i].gameObject.activeSelf)
                {
                    float tempDis = Vector3.Distance(transform.position, Mines[i].transform.position);
                    if (tempDis < MinimumDis)
                    {
                        MinimumDis = tempDis;
                        TarTran = Mines[i].transform;
                    }

                }
            }

            //SetLine
            Line.SetSelect(Platform.PathIndex, false);
            Line.ShowCirclePoint();
            LinesGL.ShowLine(false);
            LinesGL.ShowLine(true);


        }

        // With no target at all, empty-handed workers drop their target and return to formation;
        // workers still holding ore are left alone to finish unloading.
        if (TarTran == null)
        {
            for (int i = 0; i < CurWeaponMaxCount; i++)
            {
                MineWeapon mineWeapon = (MineWeapon)WeaponList[i];
                if (mineWeapon.CurMineCount == 0)
                {
                    mineWeapon.SetNoTarget();
                    mineWeapon.Move.MoveToFormatGuidPoint();
                }
            }
            return;
        }

        TargetMineSup = TarTran.gameObject;
        GoMineSup(TarTran);
    }


    IEnumerator IEFindMineSup()
    {
        // After a short first delay, the target is checked once per second until the coroutine is
        // stopped.
        yield return new WaitForSeconds(0.2f);
        while (true)
        {
            if (TargetMineSup == null || !TargetMineSup.gameObject.activeSelf)
            {
                FindAndGoNewTarget();
            }

            yield return new WaitForSeconds(1);
        }
    }

}
