/*
 * Drives the look of one enemy: a body sprite with its animator, plus up to three gun sprites
 * (center, left and right). The Set methods show and place the guns, and the Hide methods turn
 * them off. The Show effect methods spin the guns on a repeating timer until the component is
 * disabled. Disabling cancels both timers and stops the body animation.
 */
using UnityEngine;

public class EnemyItem : MonoBehaviour
{
    public tk2dSprite GunSprite;
    public tk2dSprite LeftGunSprite;
    public tk2dSprite RightGunSprite;
    public tk2dSprite BodySprite;

    public void SetBodySprite(string name)
    {
        this.BodySprite.SetSprite(name);
    }

    public void ShowBodyRunEffect(string name)
    {
        // Plays a named clip on the tk2dSpriteAnimator on the body sprite's object; OnDisable
        // stops the same animator.
        this.BodySprite.GetComponent<tk2dSpriteAnimator>().Play(name);
    }

    public void HideCenterGun()
    {
        // The Hide methods accept an unassigned sprite, but the Set and effect methods use their
        // sprite directly.
        if (GunSprite != null)
        {
            GunSprite.gameObject.SetActive(false);
        }
    }

    public void HideLeftGun()
    {
        if (LeftGunSprite != null)
        {
            LeftGunSprite.gameObject.SetActive(false);
        }
    }

    public void HideRightGun()
    {
        if (RightGunSprite != null)
        {
            RightGunSprite.gameObject.SetActive(false);
        }
    }

    public void SetGunSprite(string name, Vector3 pos)
    {
        GunSprite.transform.up = Vector3.zero;
        GunSprite.gameObject.SetActive(true);
        GunSprite.SetSprite(name);
        GunSprite.transform.localPosition = pos;
        GunSprite.SortingOrder = 51;
    }

    public void SetLeftGunSprite(string name, Vector3 pos, float scale)
    {
        LeftGunSprite.gameObject.SetActive(true);
        LeftGunSprite.SetSprite(name);
        LeftGunSprite.transform.localPosition = pos;
        // Scale applies to x and y, and z stays 1, so a scale of 0.5 halves the gun on screen.
        LeftGunSprite.transform.localScale = new Vector3(scale, scale, 1);
        LeftGunSprite.SortingOrder = 51;
    }
    
    public void SetRightGunSprite(string name, Vector3 pos, float scale)
    {
        RightGunSprite.gameObject.SetActive(true);
        RightGunSprite.SetSprite(name);
        RightGunSprite.transform.localPosition = pos;
        RightGunSprite.transform.localScale = new Vector3(scale, scale, 1);
        RightGunSprite.SortingOrder = 51;
    }

    public void ShowFlyCenterEffect()
    {
        // Cancelling first stops repeated calls from stacking timers. Each tick, starting now and
        // then every 0.1 s, turns the gun 80 degrees about z, which is about 800 degrees per
        // second.
        this.CancelInvoke("UpdateFlyCenterEffect");
        this.InvokeRepeating("UpdateFlyCenterEffect", 0, 0.1f);
    }

    public void ShowFlyLeftRightEffect()
    {
        this.CancelInvoke("UpdateFlyLeftRightEffect");
        this.InvokeRepeating("UpdateFlyLeftRightEffect", 0, 0.1f);
    }

    private void UpdateFlyCenterEffect()
    {
        GunSprite.transform.Rotate(new Vector3(0, 0, 80));
    }

    private void UpdateFlyLeftRightEffect()
    {
        LeftGunSprite.transform.Rotate(new Vector3(0, 0, 80));
        RightGunSprite.transform.Rotate(new Vector3(0, 0, 80));
    }

    private void OnDisable()
    {
        this.CancelInvoke("UpdateFlyCenterEffect");
        this.CancelInvoke("UpdateFlyLeftRightEffect");
        this.BodySprite.GetComponent<tk2dSpriteAnimator>().Stop();
    }
}
