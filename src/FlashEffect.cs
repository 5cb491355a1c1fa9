/*
 * Pulses a tk2dSprite's color for as long as the object stays active. Enabling snaps the sprite to
 * FromColor and starts a one-second tween to ToColor, and each tween's completion starts the tween
 * back the other way, so it loops. Disabling kills the tweens. With the default colors this fades
 * alpha from 1 to 0 and back again.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// 透明度变化的公共脚本，挂在需要做透明度变化的地方
/// </summary>
public class FlashEffect : MonoBehaviour
{
    /// <summary>
    /// 开始颜色
    /// </summary>
    public Color FromColor = new Color(1, 1, 1, 1);

    /// <summary>
    /// 结束颜色
    /// </summary>
    public Color ToColor = new Color(1, 1, 1, 0);

    /// <summary>
    /// 对tk2dsprite的引用，为空时从自身获取
    /// </summary>
    private tk2dSprite SelfSprite;


    void OnEnable()
    {
        // The sprite lookup happens on the first enable only, and later enables reuse the cached
        // reference.
        if(SelfSprite == null)
            SelfSprite = this.GetComponent<tk2dSprite>();
        SelfSprite.color = FromColor;
        ChangeAlphaTo0();
    }

    /// <summary>
    /// 添加渐变效果
    /// </summary>
    void ChangeAlphaTo0()
    {
        // The tweens are time-scale independent, so the pulse keeps running even when
        // Time.timeScale is 0.
        HOTween.To(SelfSprite,
            1,
            new TweenParms().Prop("color",ToColor)
                            .UpdateType(UpdateType.TimeScaleIndependentUpdate)
                            .OnComplete(ChangeAlphaTo1));
    }

    /// <summary>
    /// 添加渐变回调
    /// </summary>
    void ChangeAlphaTo1()
    {
        HOTween.To(SelfSprite,
            1,
            new TweenParms().Prop("color", FromColor)
                            .UpdateType(UpdateType.TimeScaleIndependentUpdate)
                            .OnComplete(ChangeAlphaTo0));
    }

    void OnDisable()
    {
        // Killing by target ends the loop, because the OnComplete chain would otherwise keep
        // starting new tweens after the object is disabled.
        HOTween.Kill(SelfSprite);
    }
}
