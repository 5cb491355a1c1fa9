/*
 * Recycles enemy weapons that leave this trigger. Objects without the EnemyWeapon tag, and weapons
 * already dead, are skipped.
 */
using UnityEngine;
public class EnemyBorderRecycle : MonoBehaviour
{

    void OnTriggerExit(Collider other)
    {
        if (!other.CompareTag("EnemyWeapon"))
        {
            return;
        }
        EnemyWeapon Script = other.GetComponent<EnemyWeapon>();

        if (!Script.IsDead)
        {
        	Script.RecycleByBorder();
        }

    }
}
