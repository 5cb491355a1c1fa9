/*
 * Stores player-drawn paths in the local space of the GameMap object and, after the camera
 * renders, draws the selected ones as GL lines, with an end-marker sprite for each path. Paths
 * live in parallel lists (points, line type, selection, saved selection and marker) that share the
 * index returned by AddPathList. ShowAllPath saves the selection and selects every path with at
 * least two points, Revert restores it, and both refresh the markers. GetNewPoint converts the
 * mouse position into GameMap-local coordinates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class LinesGL : MonoBehaviour
{
    private GameObject GlobalPanel;//用point方法加进来的坐标作为基础的世界坐标

    /// <summary>
    /// Entries are never removed, so indexes returned by AddPathList stay valid.
    /// </summary>
    public List<List<Vector3>> path_lists = new List<List<Vector3>>();//这里是存储用户输入的点

    public Material[] SelectMaterial;

    public Material[] UsingMaterial;

    private List<Transform> CirclePoint = new List<Transform>();

    private List<int> line_type_list = new List<int>(); 

    public Transform CirclePointPrefable;
    public Transform CirclePointPanel;

    public Color[] CircleColor;

    
    private List<bool> select = new List<bool>();
    
    /// <summary>
    /// -1 means no path is current.
    /// </summary>
    public int cur_path_index = -1;

    /// <summary>
    /// Static, so ShowLine switches drawing for every instance at once.
    /// </summary>
    private static bool is_show = false;

    private Transform point;



    /// <summary>
    /// 增加一条新的路径
    /// </summary>
    /// <param name="path_list"></param>
    /// <returns></returns>
    public int AddPathList(List<Vector3> path_list,int line_type = 1)
    {
        // A null path is only logged; it is still added.
        if (path_list == null)
        {
            Debug.LogError("path list is null ");
        }

        path_lists.Add(path_list);

        line_type_list.Add(line_type);
        select.Add(false);

        Tempselect.Add(false);
        point = (Transform)Object.Instantiate(CirclePointPrefable);
        point.parent = CirclePointPanel;

        CirclePoint.Add(point);

        // Index of the new path in all parallel lists.
        return path_lists.Count - 1;
    }
//<summary>
// 移除路线
//</summary>
    public void RemovePathList(int index)
    {
        if (index < 0 || index >= path_lists.Count)
        {
            Debug.LogError("the index is not right");
            return;
        }

        // The slot is emptied and its marker hidden rather than removed, so later indexes stay
        // stable.
        path_lists[index].Clear();
        CirclePoint[index].gameObject.SetActive(false);
        select[index] = false;
    }
    
    /// <summary>
    ///设置当前选择的路林
    /// </summary>
    /// <param name="index"></param>
    public void SetCurrentPath(int index)
    {
        if (index < 0 || index >= path_lists.Count)
        {
            // An out-of-range index is logged but still stored.
            Debug.LogError("error index ");
        }
        cur_path_index = index;
    }

    private List<bool> Tempselect = new List<bool>();

    public void ShowAllPath()
    {
        for (int i = 0; i < path_lists.Count;i++)
        {
            Tempselect[i] = select[i];
            if (path_lists[i].Count > 1)
            {
                SetSelect(i, true);
            }
        }
        ShowCirclePoint();
    }

    public void Revert()
    {
        for (int i = 0; i < select.Count; i++)
        {
            select[i] = Tempselect[i];
        }
        ShowCirclePoint();
    }

    public void SetSelect(int index, bool isselect)
    {
        select[index] = isselect;
    }
    /// <summary>
    /// 在选择和取消选择某条路线的时候才会调用
    /// </summary>
    public void ShowCirclePoint()
    {
        for (int i = 0; i < path_lists.Count;i++)
        {
            if (select[i])
            {
               
                List<Vector3> line = path_lists[i];

               
                // A selected path needs at least two points; its marker faces along the first
                // segment, flattened to the XY plane, and sits at the last point.
                Vector3 dir = line[1] - line[0];

                dir.z = 0;
                dir.Normalize();

                CirclePoint[i].up = dir;
                CirclePoint[i].position = line[line.Count - 1];
                CirclePoint[i].gameObject.SetActive(true);
                int line_type = line_type_list[i];
                // Line types start at 1, so type 1 takes CircleColor[0].
                CirclePoint[i].GetComponent<tk2dSprite>().color = CircleColor[line_type-1];
            }
            else
            {
                CirclePoint[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 清楚当前选择的路线
    /// </summary>
  
    public void CancleCurrentPaht()
    {
        cur_path_index = -1;
        
    }

    /*获得新点的方法
     * 通过camera.main.ScreenToWorldPoint 得到鼠标的屏幕位置，通过z轴的翻转然后通过计算公式可以得到
     * 相对于原点的坐标
     *向上就是Y轴正方向，向右就是X轴的正方向，相对于原点坐标
     *可以根据原点做出偏移
     */ 

	// Use this for initialization
	void Start ()
	{
	    GlobalPanel = GameObject.Find("GameMap");
        Input.multiTouchEnabled = false;
	}

    public Vector3 GetNewPoint()
	{
		// The screen point is projected at a depth equal to minus the camera's z, e.g. a camera at
		// z -10 gives depth 10, then converted into GameMap local space.
		return GlobalPanel.transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint (new Vector3(Input.mousePosition.x,Input.mousePosition.y,Camera.main.transform.position.z*-1)));

	}

    public static void ShowLine(bool show_line)
    {
        is_show = show_line;
    }

    private static Material cur_material = null;
    /// <summary>
    /// Unity calls this after a camera renders, so it only runs on an object with a Camera.
    /// </summary>
    void OnPostRender()
    {
        if (!is_show)
        {
            return;
        }
        for (int k = 0; k < path_lists.Count;k++)
        {
            if (!select[k])
            {
                continue;
            }
            List<Vector3> line = path_lists[k];
            int type = line_type_list[k];
            cur_material = GetMaterail(type,true);
            GL.PushMatrix();
            // Points are stored in GameMap local space, so its local-to-world matrix is applied
            // before drawing.
            GL.MultMatrix(GlobalPanel.transform.transform.localToWorldMatrix);
            cur_material.SetPass(0);
        
            GL.Begin(GL.LINES);
            {   
                Vector3 point_pos;
                // Each consecutive pair is sent as a separate segment, so a path with n points
                // draws n - 1 segments.
                for (int i = 0; i < line.Count - 1; i++)
                {
                    point_pos = line[i];
                    GL.Vertex3(point_pos.x,point_pos.y,point_pos.z);
                    point_pos = line[i + 1];
                    GL.Vertex3(point_pos.x, point_pos.y, point_pos.z);
                }
            }
            GL.End();
            GL.PopMatrix();
        }
    }

    private Material GetMaterail(int type, bool is_select)
    {
		if (is_select) {

            // Selected materials are indexed from type 1, e.g. type 3 uses SelectMaterial[2];
            // out-of-range types fall back to type 1.
            if (type < 1 || type > 4)
            {
                type = 1;
            }
            return SelectMaterial[type - 1];
		}else {
            // Unselected materials are indexed directly by type, falling back to 0.
            if (type < 0 || type > 4)
            {
                type = 0;
	    }
			return UsingMaterial [type];
		}
    }

}
