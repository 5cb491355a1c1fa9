/*
 * Holds the launch path for one weapon factory and the two-point line that LinesGL shows for it.
 * Init must run after Factory is assigned: it finds LinesGL on "tk2dCamera", registers LinePath to
 * get PathIndex, and finds the MapMoveManager. OnDown samples a dragged path while the mouse
 * button is held and makes the map follow the cursor. ClickFinish and FirstLaunch each build a
 * two-point WeaponPath from this object's position and pass it to Factory.LaunchWeapon. Clean
 * removes the registered path from LinesGL.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class BasePlatform : MonoBehaviour
{
    /// <summary>
    /// 绑定导弹发射器
    /// </summary>
    [HideInInspector]
    public IWeaponFactory Factory;

    /// <summary>
    /// 目标情报指针(导弹移动指针)索引
    /// </summary>
    public int PathIndex = -1;

    List<Vector3> TempPath = new List<Vector3>();
    List<Vector3> WeaponPath = new List<Vector3>();

    LinesGL Line = null;

    MapMoveManager MoveManager;

    int LineType = 1;

    /// <summary>
    /// This list is handed to Line.AddPathList in Init and afterwards only cleared and refilled,
    /// never replaced.
    /// </summary>
    List<Vector3> LinePath = new List<Vector3>();

    /// <summary>
    /// 变量初始化
    /// </summary>
    public void Init()
    {
        Line = GameObject.Find("tk2dCamera").GetComponent<LinesGL>();
        //巡航轨迹线类型
        LineType = IDTool.GetWeaponType(Factory.WeaponID);
        // Reads Factory.WeaponID, so Factory must be assigned before Init.
        PathIndex = Line.AddPathList(LinePath, LineType);

        //上下移动管理器
        MoveManager = GameObject.Find("GameMap").GetComponent<MapMoveManager>();
    }

    /// <summary>
    /// 处理巡航路径绘制
    /// </summary>
    private void OnDown()
    {
        WeaponPath.Clear();
        WeaponPath.Add(transform.position);

        //重新绘制路线
        Line.SetCurrentPath(PathIndex);

        // The coroutine samples the drag and ends when the button is released.
        StartCoroutine(OnDragLine());

        MoveManager.FitPointPos = transform.position;
        MoveManager.StartFitPoint();
    }

    IEnumerator OnDragLine()
    {
        while (true)
        {

            if (Input.GetMouseButton(0))
            {
                Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
                curScreenSpace = Camera.main.ScreenToWorldPoint(curScreenSpace);
                // Setting z to 0 keeps the distance check in the map plane.
                curScreenSpace.z = 0;

                float Dis = Vector3.Distance(WeaponPath[WeaponPath.Count - 1], curScreenSpace);
                // A point is only added more than 40 units from the last one. Example: the last
                // point is (0,0); a cursor at (30,30) is about 42.4 away and is added, while
                // (20,20) is about 28.3 away and is skipped.
                if (Dis > 40)
                {
                    //设置连线       
                    WeaponPath.Add(curScreenSpace);
                }

                MoveManager.FitPointPos = curScreenSpace;
            }
            else
            {
                // The dragged WeaponPath is not launched here; DrawFinish has no body.
                DrawFinish();
                MoveManager.StopFitPoint();
                break;
            }

            yield return new WaitForSeconds(0.02f);
        }
    }

    /// <summary>
    /// 拖动绘制完成
    /// </summary>
    public void DrawFinish()
    {
    }

    /// <summary>
    /// 点击按钮
    /// </summary>
    /// <param name="curScreenSpace"></param>
    public void ClickFinish(Vector3 curScreenSpace, Vector3 endPoint)
    {
        // WeaponPath ends at curScreenSpace, while the displayed LinePath ends at endPoint, so the
        // two can differ.
        Line.CancleCurrentPaht();

        WeaponPath.Clear();
        WeaponPath.Add(transform.position);
        WeaponPath.Add(curScreenSpace);

        //设置连线路径，用来显示推荐路线
        LinePath.Clear();
        LinePath.Add(this.transform.position);
        LinePath.Add(endPoint);


        Factory.LaunchWeapon(WeaponPath);
    }

    public void FirstLaunch()
    {
        Line.CancleCurrentPaht();

        WeaponPath.Clear();
        WeaponPath.Add(transform.position);

        //设置连线路径，用来显示推荐路线
        LinePath.Clear();
        LinePath.Add(this.transform.position);

        EnemyPostion enemypos = GameObject.Find("EnemyPosition").GetComponent<EnemyPostion>();
        // FormatPosIndex must be a valid index into InitFormationPos; an index of -1 would throw.
        WeaponPath.Add(enemypos.InitFormationPos[Factory.FormatPosIndex].position);
        //设置连线路径，用来显示推荐路线
        LinePath.Add(enemypos.InitFormationPos[Factory.FormatPosIndex].position);

        Factory.LaunchWeapon(WeaponPath);
    }

    public void Clean()
    {
        TempPath.Clear();
        WeaponPath.Clear();
        LinePath.Clear();
        // Removes the entry that Init registered under PathIndex.
        Line.RemovePathList(PathIndex);
    }
}
