/*
 * Plays the pop-up animation for a menu whose children are its items and whose MenuBack is the
 * background. ShowAnimator moves the menu to a point and springs the items out from its centre.
 * HideAnimator pulls the items to the centre, deactivates them and shrinks the background. The
 * items' resting local positions are recorded on the first hide and restored before each show,
 * since hiding leaves them at zero.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class CreatMenuAnimator : MonoBehaviour {

    public tk2dSprite MenuBack;

    private Vector3 MiddlePos;
    private Vector3[] ItemsPos;
    private bool IsRecord = false;

    public void ShowAnimator(Vector3 pos)
    {
        MiddlePos = pos;

        // Hiding first makes an open menu collapse before it reopens. Show then waits for that
        // collapse to finish.
        HideAnimator();
        StartCoroutine(Show());
    }

    public bool HideAnimator()
    {
        // The first child's active state is taken as whether the menu is showing. If it is not,
        // the background is zeroed and false is returned.
        if (!transform.GetChild(0).gameObject.activeInHierarchy)
        {
            HideMenuBack();
            return false;
        }

        // Only the first hide records the item positions. Later hides keep them, because the items
        // are then sitting at zero or mid-tween.
        if (ItemsPos == null || ItemsPos.Length == 0)
        {
            IsRecord = false;
            ItemsPos = new Vector3[transform.childCount];
        }
        else
        {
            IsRecord = true;
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            if (!IsRecord)
            {
                ItemsPos[i] = transform.GetChild(i).localPosition;
            }
            HOTween.To(transform.GetChild(i), 0.1f,
                    new TweenParms().Prop("localPosition", 
                        Vector3.zero).Ease(EaseType.Linear).OnComplete(
                        HideAnimatorCallBack, transform.GetChild(i)).UpdateType(UpdateType.TimeScaleIndependentUpdate)
                    );
        }

        HOTween.Kill(MenuBack);
        HOTween.To(MenuBack, 0.1f,
                    new TweenParms().Prop("scale",
                        Vector3.zero).Ease(EaseType.Linear).OnComplete(
                        HideMenuBack).UpdateType(UpdateType.TimeScaleIndependentUpdate)
                    );

        return true;
    }

    IEnumerator Show()
    {
        if (transform.GetChild(0).gameObject.activeInHierarchy)
        {
            // Scaling by Time.timeScale makes this scaled-time wait roughly match the 0.1 s hide
            // tweens, which run on unscaled time.
            yield return new WaitForSeconds(0.1f * Time.timeScale);
        }

        transform.localPosition = MiddlePos;

        for (int i = 0; i < transform.childCount; i++)
        {
            if (ItemsPos != null && ItemsPos.Length != 0)
            {
                transform.GetChild(i).localPosition = ItemsPos[i];
            }
            transform.GetChild(i).gameObject.SetActive(true);            
            // A From tween starts each item at the centre and moves it back to the position just
            // restored.
            HOTween.From(transform.GetChild(i), 0.5f,
                    new TweenParms().Prop("localPosition",
                        Vector3.zero).Ease(EaseType.EaseOutBack).UpdateType(UpdateType.TimeScaleIndependentUpdate)
                    );
        }

        MenuBack.scale = Vector3.zero;
        HOTween.Kill(MenuBack);
        HOTween.To(MenuBack, 0.5f,
                    new TweenParms().Prop("scale",
                                 Vector3.one).Ease(EaseType.EaseOutBack).UpdateType(UpdateType.TimeScaleIndependentUpdate)
                    );
    }

    void HideAnimatorCallBack(TweenEvent e)
    {
        // The child passed to OnComplete arrives as the first element of parms and is deactivated
        // once its tween ends.
        if (e.parms != null)
        {
            ((Transform)((object[])e.parms)[0]).gameObject.SetActive(false);
        }
    }

    private void HideMenuBack()
    {
        MenuBack.scale = Vector3.zero;
    }
}
