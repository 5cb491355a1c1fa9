/*
 * Defines empty Start and Update methods and otherwise inherits everything from WeaponAttack.
 */
using UnityEngine;

public class EnemyWeaponAttack : WeaponAttack
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
