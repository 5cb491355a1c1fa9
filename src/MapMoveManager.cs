/*
 * Turns presses on the map into camera panning, unit orders and cannon shots. OnDown records the
 * pressed world point and starts OnDrag, which pans the camera every 0.02 seconds while the left
 * button is held and tracks the largest drag offset in Dis. OnClick then runs DragMapFinish, which
 * treats a press with Dis below 10 as a click and either sends the platforms in
 * DrawingBasePlatform to formation slots around it or fires the cannon. MoveCamera zooms back in
 * from the map overview, and FitPoint nudges the camera to keep FitPointPos on screen. Every
 * camera move clamps x to ±360 and y to ±640, and sets z to -10.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class MapMoveManager : MonoBehaviour
{
	/// <summary>
    /// 点击，拖拽回调函数，为了片元效果
    /// </summary>
    public delegate void DeLeMapDrag();

    /// <summary>
    /// 是否能继续控制飞机
    /// </summary>
    public bool CanContinueControl;

    /// <summary>
    /// 地图缩放按钮
    /// </summary>
    public GameObject MapScaleObj;

    /// <summary>
    /// 点击特效
    /// </summary>
    public Transform ClickEffect;

    /// <summary>
    /// 摄像机
    /// </summary>
    public tk2dCamera Tk2dCamera;

    /// <summary>
    /// 创建飞机管理
    /// </summary>
    public CreatBaseManage creatBaseManage;

    /// <summary>
    /// 是否拖拽
    /// </summary>
    [HideInInspector]
    public bool HaveMoveMap;

    /// <summary>
    /// 地图拖拽的回调函数
    /// </summary>
    public DeLeMapDrag MapDragCall;

    /// <summary>
    /// 是否可以调试攻击
    /// </summary>
    private bool IsCanFire;

    /// <summary>
    /// 激光平台的脚本
    /// </summary>
    [HideInInspector]
    public LaserPlatform LaserPlatformScript;

    /// <summary>
    /// 火箭炮脚本
    /// </summary>
    [HideInInspector]
    public CannonManager CannonManagerScript;

    /// <summary>
    /// 当前鼠标位置点
    /// </summary>
    private Vector2 CurMousePos;

    /// <summary>
    /// 摄像机的Transform
    /// </summary>
    private Transform CameraTrans;

    /// <summary>
    /// 上一次的位置
    /// </summary>
    private Vector3 PrePositon;

    /// <summary>
    /// 现在位置
    /// </summary>
    private Vector3 NowPosition;

    /// <summary>
    /// 需要看见的东西的地方
    /// </summary>
    [HideInInspector]
    public Vector3 FitPointPos;

    /// <summary>
    /// 编队位置物体
    /// </summary>
    private GameObject FormationPosObj;

    /// <summary>
    /// 线条管理
    /// </summary>
    private LinesGL Line;

    /// <summary>
    /// 偏移向量
    /// </summary>
    private Vector3 Offset;

    /// <summary>
    /// 当前位置
    /// </summary>
    private Vector3 curScreenSpace;

    /// <summary>
    /// 相机新位置
    /// </summary>
    private Vector3 CameraNewPositon;

    /// <summary>
    /// 相机上次位置
    /// </summary>
    private Vector3 CameraPrePos;
    
    /// <summary>
    /// 云层偏移值
    /// </summary>
    private Vector3 CloundOffset;

    /// <summary>
    /// 正在绘制的物体的列表
    /// </summary>
    [HideInInspector]
    public List<BasePlatform> DrawingBasePlatform = new List<BasePlatform>();

    /// <summary>
    /// 偏移距离
    /// </summary>
    private float Dis = float.NegativeInfinity;

    /// <summary>
    /// 武器队形位置
    /// </summary>
    private Vector3[] WeaponFormationPos = new Vector3[7];

    void Awake()
    {
        // Both lookups expect an object named tk2dCamera that carries LinesGL; FormationPosObj is
        // a helper whose transform only serves to compute formation axes.
        CameraTrans = GameObject.Find("tk2dCamera").transform;
        DrawingBasePlatform.Clear();
        FormationPosObj = new GameObject("FormationPosObj");
        Line = GameObject.Find("tk2dCamera").GetComponent<LinesGL>();

    }

    /// <summary>
    /// 代替start
    /// </summary>
    public void OnDown()
    {
        // A pending laser platform consumes this press: the reference is cleared and no drag
        // starts, so Dis stays at negative infinity and the release counts as a click.
        if (null != LaserPlatformScript)
        {
            LaserPlatformScript = null;
            return;
        }

        Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        mousePos = Camera.main.ScreenToWorldPoint(mousePos);

        // PrePositon stays fixed for the whole press; OnDrag measures every offset against it.
        PrePositon = mousePos;
        NowPosition = mousePos;

        StartCoroutine(OnDrag());
    }

    /// <summary>
    /// 代替Onclick
    /// </summary>
    public void OnClick()
    {
        MineSupFactory.Instance.ClearSelectEffect();
        creatBaseManage.HideAllMenu();
        DragMapFinish();
    }

    /// <summary>
    /// 移动摄像机
    /// </summary>
    /// <param name="TempCameraPos"></param>
    public void MoveCamera(Vector3 TempCameraPos)
    {
        // True only when ZoomFactor is below 0.51, that is, when the camera is zoomed out to the
        // map overview; otherwise the call does nothing.
        if (Tk2dCamera.ZoomFactor - 0.5f < 0.01f)
        {
            //边界--x范围，最大，最小
            if (TempCameraPos.x > 360)
            {
                TempCameraPos.x = 360;
            }
            else if (TempCameraPos.x < -360)
            {
                TempCameraPos.x = -360;
            }

            //边界--y范围，最大，最小
            if (TempCameraPos.y > 640)
            {
                TempCameraPos.y = 640;
            }
            else if (TempCameraPos.y < -640)
            {
                TempCameraPos.y = -640;
            }

            TempCameraPos.z = -10;

            //相机动画
            HOTween.To(CameraTrans, 0.5f, new TweenParms().Prop("position", TempCameraPos));
            // Levels above 10 zoom back in to 0.8 instead of 1.0, and the scale button is hidden
            // only once the zoom tween completes.
            float Zoom = 1.0f;
            if (PlayerData.Instance.GetCurrentLevel() > 10)
            {
                Zoom = 0.8f;
            }
            HOTween.To(Tk2dCamera, 0.5f, new TweenParms().Prop("ZoomFactor", Zoom).OnComplete(HideMapScale));

            // Leaving the overview shows the enemy marks again and restores the path lines.
            EnemyMarkPool.Instance.SetShow(true);
            
            Line.Revert();
            LinesGL.ShowLine(true);
        }
    }

    /// <summary>
    /// 隐藏地图缩放按钮
    /// </summary>
    void HideMapScale()
    {
        MapScaleObj.SetActive(false);
    }

    /// <summary>
    /// 拖拽地图结束
    /// </summary>
    void DragMapFinish()
    {
        //得到现在的点
        Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        mousePos = Camera.main.ScreenToWorldPoint(mousePos);
        NowPosition = mousePos;
        NowPosition.z = 0;


        //查看距离判断是否是滑动
        if (Dis < 10)       //小于半个格子*2的距离则为点击
        {
            // With selected platforms, a click sends each DrawingBasePlatform[i] to formation slot
            // i around the click point.
            if (DrawingBasePlatform.Count != 0)       //单点            
            {
                AudioManger.Instance.Play("SelectClick");
                // SetClickEffect and SetWeaponFormationPos both read state set above: NowPosition
                // and a non-empty DrawingBasePlatform.
                SetClickEffect();
                SetWeaponFormationPos(NowPosition);
                for (int i = 0; i < DrawingBasePlatform.Count; i++)
                {
                    DrawingBasePlatform[i].ClickFinish(WeaponFormationPos[i], NowPosition);

                    // Without continued control the order is one-shot: the platform's weapons are
                    // deselected, and its path line is unselected and hidden.
                    if (!CanContinueControl)
                    {
                        for (int z = 0; z < DrawingBasePlatform[i].Factory.WeaponList.Count; z++)
                        {
                            DrawingBasePlatform[i].Factory.WeaponList[z].HideSelectedEffect();
                            DrawingBasePlatform[i].Factory.WeaponList[z].IsSelect = false;
                        }
                        Line.SetSelect(DrawingBasePlatform[i].PathIndex, false);
                        LinesGL.ShowLine(false);
                    }

                    // Circle points are redrawn for each platform whether or not control
                    // continues.
                    Line.ShowCirclePoint();
                }

                // The list is cleared only after the loop, because the loop indexes it.
                if (!CanContinueControl)
                {
                    DrawingBasePlatform.Clear();
                }
            }
            else if (CannonManager.Instacne.IsExistCannonAttack())                     //火箭炮
            {
                // A click switches an automatic cannon to manual; restarting WaitSwtich means it
                // returns to automatic only after StateSwtichTime seconds with no further clicks.
                if (CannonManager.Instacne.IsAutomaticle)
                {
                    CannonManager.Instacne.IsAutomaticle = false;
                    CannonManager.Instacne.SwtichCannonState();
                }

                // Started and stopped by name, because StopCoroutine with a string only stops
                // coroutines that were started with that same string.
                StopCoroutine("WaitSwtich");
                StartCoroutine("WaitSwtich");
                // An accepted shot shows a target marker at the click; a refused shot shows a fade
                // effect there instead.
                if (CannonManager.Instacne.IsCanFire(NowPosition))
                {
                    CannonManager.Instacne.Fire(NowPosition);
                    StartCoroutine(ExplosionPool.Instances.ShowCannonTarget(NowPosition, "CannonTarget"));
                }
                else
                {
                    ExplosionPool.Instances.PlaceFadeEffect(NowPosition, "Filling");
                }
            }
        }

        // Resetting to negative infinity makes the next press start its maximum from scratch.
        Dis = float.NegativeInfinity;
    }

    /// <summary>
    /// 等待切换状态
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitSwtich()
    {
        // Undoes the manual switch made in DragMapFinish once the wait runs out without being
        // restarted.
        yield return new WaitForSeconds(CannonManager.Instacne.StateSwtichTime);
        CannonManager.Instacne.SwtichCannonState();
        CannonManager.Instacne.IsAutomaticle = true;
    }

    /// <summary>
    /// 拖拽
    /// </summary>
    /// <returns></returns>
    IEnumerator OnDrag()
    {
        while (true)
        {
            if (Input.GetMouseButton(0))     //左键按下开始拖拽 
            {
                //得到移动向量
                curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0.0f);
                curScreenSpace = Camera.main.ScreenToWorldPoint(curScreenSpace);

                NowPosition = curScreenSpace;

                // Because the camera moves by -Offset, the same screen point maps back to the
                // pressed world point on the next tick, so the grabbed point stays under the
                // cursor. Example: press at world (0,0), then move until the cursor maps to
                // (20,0); the camera moves 20 left, and the next tick's Offset is 0 if the cursor
                // holds still.
                Offset = NowPosition - PrePositon;

                //记录长度
                if (Dis < Offset.magnitude)
                {
                    Dis = Offset.magnitude;
                }
                // HaveMoveMap is only ever set true in this class, once any offset exceeds 2.
                if (Dis > 2)
                {
                    HaveMoveMap = true;
                }

                //拖拽回调函数片元效果
                if (MapDragCall != null)
                {
                    MapDragCall();
                }

                //新相机位置
                CameraNewPositon = CameraTrans.position - Offset;

                //边界--x范围，最大，最小
                if (CameraNewPositon.x > 360)
                {
                    CameraNewPositon.x = 360;
                }
                else if (CameraNewPositon.x < -360)
                {
                    CameraNewPositon.x = -360;
                }
                //边界--y范围，最大，最小
                if (CameraNewPositon.y > 640)
                {
                    CameraNewPositon.y = 640;
                }
                else if (CameraNewPositon.y < -640)
                {
                    CameraNewPositon.y = -640;
                }

                CameraNewPositon.z = -10;

                CameraPrePos = CameraTrans.position;
                // While the game is paused the offset is still measured, but the camera does not
                // move.
                if (Time.timeScale != 0)
                {
                    CameraTrans.position = CameraNewPositon;
                }

                if (!GameControl.Instance.IsPlayingExplosion)
                {
                    CloundOffset = CameraTrans.position - CameraPrePos;
                    CloundOffset.z = 0;
                } 
            }
            else
            {
                StopCoroutine("OnDrag");
                // Releasing the button ends the drag; the click-or-drag decision is made later by
                // DragMapFinish.
                break;
            }
            yield return new WaitForSeconds(0.02f);
        }
    }

    /// <summary>
    /// 改变相机位置满足
    /// </summary>
    public void StartFitPoint()
    {
        StartCoroutine(FitPoint());
    }

    /// <summary>
    /// 停止调整相机位置
    /// </summary>
    public void StopFitPoint()
    {
        // This stops every coroutine on this component, including an active OnDrag and a pending
        // WaitSwtich, not only FitPoint.
        StopAllCoroutines();
    }

    /// <summary>
    /// 设置位置满足要求协程
    /// </summary>
    /// <returns></returns>
    IEnumerator FitPoint()
    {
        while (true)
        {
            Vector3 CameraNewPositon = CameraTrans.position;
            // FitPointPos is taken in camera-local space; beyond ±240 in x or ±450 in y, the
            // camera steps 10 units toward it per 0.02 second tick, about 500 units per second,
            // until StopFitPoint is called.
            Vector3 CameraLocalPos = CameraTrans.InverseTransformPoint(FitPointPos);
            if (CameraLocalPos.x > 240)
            {
                CameraNewPositon.x += 10;
            }
            else if (CameraLocalPos.x < -240)
            {
                CameraNewPositon.x -= 10;
            }

            if (CameraLocalPos.y > 450)
            {
                CameraNewPositon.y += 10;
            }
            else if (CameraLocalPos.y < -450)
            {
                CameraNewPositon.y -= 10;
            }

            //边界--x范围，最大，最小
            if (CameraNewPositon.x > 360)
            {
                CameraNewPositon.x = 360;
            }
            else if (CameraNewPositon.x < -360)
            {
                CameraNewPositon.x = -360;
            }

            //边界--y范围，最大，最小
            if (CameraNewPositon.y > 640)
            {
                CameraNewPositon.y = 640;
            }
            else if (CameraNewPositon.y < -640)
            {
                CameraNewPositon.y = -640;
            }
            CameraNewPositon.z = -10;

            CameraTrans.position = CameraNewPositon;

            yield return new WaitForSeconds(0.02f);
        }
    }


    /// <summary>
    /// 设置武器队形
    /// </summary>
    void SetWeaponFormationPos(Vector3 pos)
    {
        FormationPosObj.transform.position = pos;

        // Facing is the direction from the world origin to the click, so the formation's front
        // points away from the origin. Example: a click at (300,0,0) gives up (1,0,0) and right
        // (0,-1,0), so two platforms go to (300,60,0) and (300,-60,0).
        pos.Normalize();
        FormationPosObj.transform.up = pos;

        // Slots are 60 units apart, or 120 sideways for six and seven; five and seven add a lead
        // slot 180 ahead. Counts outside one to seven leave the array unchanged.
        if (DrawingBasePlatform.Count == 1)
        {
            WeaponFormationPos[0] = FormationPosObj.transform.position;
        }
        else if (DrawingBasePlatform.Count == 2)
        {
            WeaponFormationPos[0] = FormationPosObj.transform.position - FormationPosObj.transform.right * 60;
            WeaponFormationPos[1] = FormationPosObj.transform.position + FormationPosObj.transform.right * 60;
        }
        else if (DrawingBasePlatform.Count == 3)
        {
            // Three form a triangle: one slot 60 ahead, and two slots 60 behind, one on either
            // side.
            WeaponFormationPos[0] = FormationPosObj.transform.position + FormationPosObj.transform.up * 60;
            WeaponFormationPos[1] = FormationPosObj.transform.position + FormationPosObj.transform.right * 60
                - FormationPosObj.transform.up * 60;
            WeaponFormationPos[2] = FormationPosObj.transform.position - FormationPosObj.transform.right * 60
                - FormationPosObj.transform.up * 60;
        }
        else if (DrawingBasePlatform.Count == 4)
        {
            // Four form a square whose corners lie 60 ahead or behind and 60 to either side.
            WeaponFormationPos[0] = FormationPosObj.transform.position + FormationPosObj.transform.up * 60
                - FormationPosObj.transform.right * 60;
            WeaponFormationPos[1] = FormationPosObj.transform.position + FormationPosObj.transform.up * 60
                + FormationPosObj.transform.right * 60;
            WeaponFormationPos[2] = FormationPosObj.transform.position + FormationPosObj.transform.right * 60
                - FormationPosObj.transform.up * 60;
            WeaponFormationPos[3] = FormationPosObj.transform.position - FormationPosObj.transform.right * 60
                - FormationPosObj.transform.up * 60;
        }
        else if (DrawingBasePlatform.Count == 5)
        {
            WeaponFormationPos[0] = FormationPosObj.transform.position + FormationPosObj.transform.up * 180;

            WeaponFormationPos[1] = FormationPosObj.transform.position + FormationPosObj.transform.up * 60
                - FormationPosObj.transform.right * 60;
            WeaponFormationPos[2] = FormationPosObj.transform.position + FormationPosObj.transform.up * 60
                + FormationPosObj.transform.right * 60;

            WeaponFormationPos[3] = FormationPosObj.transform.position + FormationPosObj.transform.right * 60
                - FormationPosObj.transform.up * 60;
            WeaponFormationPos[4] = FormationPosObj.transform.position - FormationPosObj.transform.right * 60
                - FormationPosObj.transform.up * 60;
        }
        else if (DrawingBasePlatform.Count == 6)
        {
            // Six form two rows of three: left to right ahead, then right to left behind.
            WeaponFormationPos[0] = FormationPosObj.transform.position + FormationPosObj.transform.up * 60
                - FormationPosObj.transform.right * 120;
           
            WeaponFormationPos[1] = FormationPosObj.transform.position + FormationPosObj.transform.up * 60;
            
            WeaponFormationPos[2] = FormationPosObj.transform.position + FormationPosObj.transform.up * 60
                + FormationPosObj.transform.right * 120;
            
            WeaponFormationPos[3] = FormationPosObj.transform.position + FormationPosObj.transform.right * 120
                - FormationPosObj.transform.up * 60;
            
            WeaponFormationPos[4] = FormationPosObj.transform.position - FormationPosObj.transform.up * 60;
            
            WeaponFormationPos[5] = FormationPosObj.transform.position - FormationPosObj.transform.right * 120
                - FormationPosObj.transform.up * 60;
        }
        else if (DrawingBasePlatform.Count == 7)
        {
            WeaponFormationPos[0] = FormationPosObj.transform.position + FormationPosObj.transform.up * 180;

            WeaponFormationPos[1] = FormationPosObj.transform.position + FormationPosObj.transform.up * 60
                - FormationPosObj.transform.right * 120;
            WeaponFormationPos[2] = FormationPosObj.transform.position + FormationPosObj.transform.up * 60;
            WeaponFormationPos[3] = FormationPosObj.transform.position + FormationPosObj.transform.up * 60
                + FormationPosObj.transform.right * 120;

            WeaponFormationPos[4] = FormationPosObj.transform.position + FormationPosObj.transform.right * 120
                - FormationPosObj.transform.up * 60;
            WeaponFormationPos[5] = FormationPosObj.transform.position - FormationPosObj.transform.up * 60;
            WeaponFormationPos[6] = FormationPosObj.transform.position - FormationPosObj.transform.right * 120
                - FormationPosObj.transform.up * 60;
        }
        
    }

    void SetClickEffect()
    {
        Transform Obj = null;
        // Only the first selected platform picks the effect: weapon type 1 uses child 0, type 2
        // uses child 1, and any other type uses child 2. Callers must ensure the list is not
        // empty.
        BasePlatform BaseScript = DrawingBasePlatform[0];

        int ID = BaseScript.Factory.WeaponID;
        int type = IDTool.GetWeaponType(ID);

        if (1 == type)
        {
            Obj = ClickEffect.GetChild(0);
        }
        else if (2 == type)
        {
            Obj = ClickEffect.GetChild(1);
        }
        else
        {
            Obj = ClickEffect.GetChild(2);
        }
        Obj.gameObject.SetActive(true);
        // NowPosition must already hold the click point, which DragMapFinish sets before calling
        // this.
        Obj.position = NowPosition;
        Obj.GetComponent<ParticleSystem>().Play();
    }
}
