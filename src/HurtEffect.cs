/*
 * Provides two damage effects on one component. One is a position shake of a chosen transform, run
 * in LateUpdate from the state that Play sets. The other is a red tint faded in and out on the
 * tk2d sprites under HurtEffectObj. The shake saves the object's starting local position and
 * restores it when time runs out or Stop is called. IsShowHurt blocks a second tint until
 * HideHurtEffect clears it.
 */
using UnityEngine;
using Holoville.HOTween;

public class HurtEffect : MonoBehaviour {

    // 受伤效果根对象
    public GameObject HurtEffectObj;
    /// <summary>
    /// Filled once in Start, so sprites added under HurtEffectObj later are not tinted.
    /// </summary>
    private tk2dSprite[] HurtSprite;
    private tk2dTiledSprite[] HurtTileSprite;


    private Transform ShakeObject;
    private bool IsShake;
    private float decreaseFactor = 1f;//减量系数

    private float ShakeAmount;
    private float ShakeTime;
    private Vector3 OriginPos;

    private bool IsShowHurt;
    void Start()
    {
        HurtSprite = HurtEffectObj.GetComponentsInChildren<tk2dSprite>();
        HurtTileSprite = HurtEffectObj.GetComponentsInChildren<tk2dTiledSprite>();
    }    /// <summary>
    /// 震动
    /// </summary>
    /// <param name="shakeTime">震动时间</param>
    /// <param name="shakeAmout">震动幅度</param>
    public void Play(float shakeTime, float shakeAmout)
    {
        Play(this.transform, shakeTime, shakeAmout);
    }
    public void Play(Transform shakeObj, float shakeTime, float shakeAmout)
    {
        // A nonzero ShakeTime means a shake is running, so a new request is dropped rather than
        // restarting it.
        if (ShakeTime != 0)
        {
            return;
        }
        ShakeObject = shakeObj;
        OriginPos = shakeObj.localPosition;
        ShakeTime = shakeTime;
        ShakeAmount = shakeAmout;
        IsShake = true;
    }

    /// <summary>
    /// 停止震动
    /// </summary>
    public void Stop()
    {
        if (IsShake)
        {
            ShakeObject.localPosition = OriginPos;
        }
        ShakeTime = 0;
        IsShake = false;
    }

    void LateUpdate()
    {
        if (IsShake)
        {
            // While the game is paused at time scale 0, the object holds its last offset until
            // time resumes.
            if (Time.deltaTime == 0)
                return;
            if (ShakeTime > 0)
            {
                // Each frame adds a random offset of at most ShakeAmount to the original position.
                ShakeObject.localPosition = OriginPos + (Vector3)(Random.insideUnitCircle * ShakeAmount);
                // With decreaseFactor 1 the shake lasts shakeTime seconds of scaled time;
                // Play(0.5, 10) jitters within 10 units in x and y for half a second.
                ShakeTime -= Time.deltaTime * decreaseFactor;
            }
            else
            {
                // Resetting ShakeTime to 0 here is what lets Play accept the next shake.
                ShakeTime = 0;
                IsShake = false;
                ShakeObject.localPosition = OriginPos;
            }
        }
    }


    /// <summary>
    /// 打开受伤效果
    /// </summary>
    public void AlwaysShowHurtEffect()
    {
        if (IsShowHurt)
        {
            return;
        }
    
        // Unlike ShowHurtEffect, this schedules no hide, so the tint stays until HideHurtEffect
        // runs.
        for (int i = 0; i < HurtSprite.Length; i++)
        {
            HOTween.To(HurtSprite[i], 0.5f, new TweenParms().Prop("color", new Color(1, 0, 0, 1)));
        }
        for (int i = 0; i < HurtTileSprite.Length;i++ )
        {
            HOTween.To(HurtTileSprite[i], 0.5f, new TweenParms().Prop("color", new Color(1, 0, 0, 1)));
        }
        IsShowHurt = true;
    }

    /// <summary>
    /// 受伤看起来要显示血迹
    /// </summary>
    public void ShowHurtEffect()
    {
        if (IsShowHurt)
        {
            return;
        }

        for (int i = 0; i < HurtSprite.Length; i++)
        {
            HOTween.To(HurtSprite[i], 0.5f, new TweenParms().Prop("color", new Color(1,0,0,1)));
        }
        for (int i = 0; i < HurtTileSprite.Length; i++)
        {
            HOTween.To(HurtTileSprite[i], 0.5f, new TweenParms().Prop("color", new Color(1, 0, 0, 1)));
        }
        IsShowHurt = true;
        // Each tint tween takes 0.5 seconds and the fade-out is scheduled one second after the
        // start, so full red holds for about half a second.
        Invoke("HideHurtEffect", 1f);
    }

    /// <summary>
    /// 隐藏受伤效果
    /// </summary>
    public void HideHurtEffect()
    {
        for (int i = 0; i < HurtSprite.Length; i++)
        {
            // Only alpha changes, so the next fade-in returns to the same red.
            HOTween.To(HurtSprite[i], 0.5f, new TweenParms().Prop("color", new Color(1, 0, 0, 0)));
        }
        for (int i = 0; i < HurtTileSprite.Length; i++)
        {
            HOTween.To(HurtTileSprite[i], 0.5f, new TweenParms().Prop("color", new Color(1, 0, 0, 0)));
        }
        IsShowHurt = false;


    }

}
