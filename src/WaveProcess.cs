/*
 * Wave progress bar. Setting Percent clamps the value to 0–1 and hides the bar pieces at 0.
 * Otherwise it tweens BarEnd over 0.5 s to an x between -295 and 320, and each tween update
 * resizes BarMiddle so it follows the end cap.
 */
using UnityEngine;
using Holoville.HOTween;

public class WaveProcess : MonoBehaviour {

    public GameObject Front;      //这个物体会在process到0时隐藏
    public Transform BarEnd;
    public tk2dSlicedSprite BarMiddle;

    private float percent;    //百分比
    private int min_x = -295;
    private int max_x = 320; 

    public float Percent {
        get {
            return percent;
        }
        set {
            percent = Mathf.Clamp(value, 0, 1);
            // If either reference is missing, the value is still stored but nothing is drawn.
            if (BarEnd == null || BarMiddle == null) {
                return;
            }
            if (percent == 0 && Front != null) {
                Front.SetActive(false);
                BarEnd.gameObject.SetActive(false);
                BarMiddle.gameObject.SetActive(false);
                return;
            }
            else if (Front != null) {
                Front.SetActive(true);
            }

            BarEnd.gameObject.SetActive(true);
            BarMiddle.gameObject.SetActive(true);
            // For example, percent 0.5 gives x = -295 + 0.5 × 615 = 12.5, at y 5.
            HOTween.To(BarEnd, 0.5f, new TweenParms().Prop("localPosition", new Vector3(min_x + percent * (max_x - min_x), 5)).OnUpdate(ChangeMiddle));
        }
    }

    void ChangeMiddle() {
        // Width is 295 plus the end's x, so x -295 gives width 0 and x 12.5 gives 307.5; the
        // height stays 37.
        BarMiddle.dimensions = new Vector2(295 + BarEnd.localPosition.x, 37);

    }
}
