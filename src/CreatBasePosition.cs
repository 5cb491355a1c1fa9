/*
 * A clickable build spot. A click while IsSelected is true only clears position selections.
 * Otherwise it pans the camera to a preset point for this spot, plays a sound, clears selections,
 * and asks its manager to open the choose list at its local position. PositionIndex and both
 * manager links are set by CreatBasePositionManage.InitPositionData.
 */
using UnityEngine;
using Holoville.HOTween;

public class CreatBasePosition : MonoBehaviour {

    public GameObject TipsCreate;
    [HideInInspector]
    public int PositionIndex;
    [HideInInspector]
    public bool IsSelected;
    [HideInInspector]
    public CreatBasePositionManage creatBasePositionMange;
    [HideInInspector]
    public CreatBaseManage creatBaseManage;

    private GameObject TkCamera = null;

    public void OnClick()
    {
        if (IsSelected)
        {
            creatBasePositionMange.UnSelectAllPosition();
            return;
        }

        IsSelected = true;

        SetCamera();
        AudioManger.Instance.Play("MoveEffect");
        creatBasePositionMange.UnSelectAllPosition();
        creatBasePositionMange.SelectPosition(transform.localPosition, PositionIndex);
    }

    public void OnDown()
    {
        creatBaseManage.OnDown();
    }

    private void SetCamera()
    {
        // The camera is looked up by name on first use and cached for later clicks.
        if (TkCamera == null)
        {
            TkCamera = GameObject.Find("tk2dCamera");
        }

        // Spots 2, 3 and 6 move the camera to fixed offsets; every other spot returns it to the
        // origin. The tweens use time-scale-independent updates, so they still run while
        // Time.timeScale is reduced.
        float moveTime = 0.2f;
        if (PositionIndex == 2)
        {
            HOTween.To(TkCamera.transform, moveTime,
                    new TweenParms().Prop("position", 
                     new Vector3(100, 100, 0)).UpdateType(UpdateType.TimeScaleIndependentUpdate));
        }
        else if (PositionIndex == 3)
        {
            HOTween.To(TkCamera.transform, moveTime,
                    new TweenParms().Prop("position", 
                      new Vector3(200, 0, 0)).UpdateType(UpdateType.TimeScaleIndependentUpdate));
        }
        else if (PositionIndex == 6)
        {
            HOTween.To(TkCamera.transform, moveTime,
                    new TweenParms().Prop("position",
                     new Vector3(-200, 0, 0)).UpdateType(UpdateType.TimeScaleIndependentUpdate));
        }
        else
        {
            HOTween.To(TkCamera.transform, moveTime,
                    new TweenParms().Prop("position",
                     Vector3.zero).UpdateType(UpdateType.TimeScaleIndependentUpdate));
        }
    }
}
