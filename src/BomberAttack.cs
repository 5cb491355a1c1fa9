/*
 * Bomber firing. When IsCanFire allows, one attack plays a sound and waits one second. It then
 * places a bomber bullet aimed at Target from each BulletPoints position, 0.1 seconds apart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class BomberAttack : WeaponAttack{

    public Transform[] BulletPoints; 
    public override void Attack(WeaponScope weaponscopescript)
    {
        if (IsCanFire)
        {
            base.Attack(weaponscopescript);
            IsCanFire = false;
            StartCoroutine(WaitInterval());
            StartCoroutine(BomberExplosion());
        }
    }

    IEnumerator  BomberExplosion ()
    {
        AudioManger.Instance.Play("PlaneShot");
        yield return new WaitForSeconds(1);
        for ( int i=0; i<BulletPoints.Length; i++ )
        {
            yield return new WaitForSeconds(0.1f);
            BulletPool.Instace.PlaceBomberBullet(WeaponId, Target, BulletPoints[i].position, this);
        }
    }
}
