/*
 * Shows one enemy marker: an enemy sprite plus a circle-and-triangle shape that can be pointed in
 * a direction. SetShapeSprite swaps the shape between boss and regular sprite pairs. While the
 * object is enabled, the shape pulses endlessly between 0.8 and 1 scale.
 */
using UnityEngine;
using Holoville.HOTween;

public class EnemyMark : MonoBehaviour {
    public tk2dSprite EnemySprite;
    public Transform ShapeTran;
    public tk2dSprite CircleSprite;
    public tk2dSprite TriangleSprite;

    private float ShowTime = 1.5f;

    

    public void SetSprite(string name)
    {
        EnemySprite.SetSprite(name);
    }

    /// <summary>
    /// 设置图标形状
    /// </summary>
    /// <param name="flag">false为小怪、true为boss</param>
    public void SetShapeSprite(bool flag)
    {
        if (flag)
        {
            CircleSprite.SetSprite("bossmark_circle");
            TriangleSprite.SetSprite("bossmark_triangle");
        }
        else
        {
            CircleSprite.SetSprite("enemymark_circle");
            TriangleSprite.SetSprite("enemymark_triangle");
        }
    }

    /// <summary>
    /// 设置标志朝向
    /// </summary>
    /// <param name="v"></param>
    public void SetDirection(Vector3 v)
    {
        ShapeTran.up = Vector3.zero;
        ShapeTran.Rotate(v);
    }

    void OnEnable()
    {
        // The From tween animates from 0.8 to the current scale, so scale is reset to 1 first;
        // otherwise a re-enable mid-pulse would pulse around a shrunken size.
        ShapeTran.localScale =new Vector3(1,1,1);
        HOTween.From(ShapeTran, ShowTime,new TweenParms().Prop("localScale",new Vector3(0.8f,0.8f,1)).Loops(int.MaxValue, Holoville.HOTween.LoopType.Yoyo).Ease(EaseType.Linear));
        
    }

    void OnDisable()
    {
        HOTween.Kill(ShapeTran);
    }
}
