/*
 * Base state for pooled projectiles: SetAttribute reloads the attacker id, target, source attack
 * and damage each time a bullet is reused, and Recycle hands this bullet's own gameObject back to
 * the shared BulletPool.
 */
using UnityEngine;

public class BaseBullet : MonoBehaviour
{
        protected GameObject Target;
        protected Vector3 BulletDir;
        protected bool IsDead = false;
        protected int AttackId;
        protected int BeAttackId;
        protected WeaponDamageCal DamageCal;
        protected WeaponAttack Attack;

        /// <summary>
        /// Overwritten with Attack.Damage in SetAttribute, so 20 only applies before the first
        /// setup.
        /// </summary>
        protected float Damage = 20;
        public virtual void SetAttribute(int AttackId, GameObject Target, Vector3 Pos, WeaponAttack Attack)
        {
                this.AttackId = AttackId;
                this.Target = Target;
                this.Attack = Attack;
                IsDead = false;
                Damage = Attack.Damage;
        }
        public virtual void Recycle(GameObject Obj)
        {
                BulletPool.Instace.Recycle(gameObject);
        }
}
