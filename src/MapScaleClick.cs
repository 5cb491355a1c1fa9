/*
 * Pans and zooms the camera to the point pressed on the map-scale button by passing its world
 * position to MapMoveManager.MoveCamera.
 */
using UnityEngine;

public class MapScaleClick : MonoBehaviour
{
    /// <summary>
    /// 地图移动管理
    /// </summary>
    public MapMoveManager MapMoveManagerScript;

    /// <summary>
    /// 图表管理
    /// </summary>
    public GameUIDataManage GameUIDataManageScript;

    /// <summary>
    /// 按下缩放按钮，相机移到点击位置
    /// </summary>
    public void OnDown()
    {
        Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        mousePos = Camera.main.ScreenToWorldPoint(mousePos);
        // MoveCamera ignores this unless the camera is zoomed out to the overview.
        MapMoveManagerScript.MoveCamera(mousePos);
    }
}
