/*
 * Bomb burst that appears near a target, plays its particle effect, damages qualifying objects
 * that enter its trigger, and returns itself to the pool once the effect's duration has passed.
 * SetAttribute positions it and starts the timed recycle coroutine. OnTriggerEnter takes the hit
 * object's id and damage calculator from its component, then asks BulletDetect whether this
 * attacker may hit it before applying damage.
 */
using UnityEngine;
using System.Collections;

public class BomberBullet : BaseBullet
{
        public ParticleSystem ParticleEffect;
        private IBase basescript;
        private Weapon weaponscript;
        private Supply supplyscript;
        private Mine minescript;

        public override void SetAttribute(int AttackId, GameObject Target, Vector3 Pos, WeaponAttack Attack)
        {
                base.SetAttribute(AttackId, Target, Pos, Attack);
                // Random.value lies in 0..1, so each offset component falls in -20..20; for
                // example 0.75 gives 0.75 * 40 - 20 = 10.
                float randomx = Random.value * 40 - 20;
                float randomy = Random.value * 40 - 20;
                Vector3 offset = new Vector3(randomx, randomy, 0);
                // With no target the burst lands exactly at Pos, with no random offset.
                if (null == Target)
                {
                        transform.position = Pos;
                }
                else
                {
                        transform.position = Target.transform.position + offset;
                }
                ParticleEffect.gameObject.SetActive(true);
                ParticleEffect.Play();
                StartCoroutine(RecycleBomber());
        }


        public override void Recycle(GameObject Obj)
        {
                base.Recycle(Obj);
        }

        void OnTriggerEnter(Collider other)
        {
                // Only these four tags can take bomb damage; any other collider is ignored before
                // a component lookup is attempted.
                if (!other.CompareTag("Base") && !other.CompareTag("SelfWeapon") && !other.CompareTag("Supply") && !other.CompareTag("Mine"))
                {
                        return;
                }
                if (other.CompareTag("Base"))
                {
                        basescript = other.gameObject.GetComponent<IBase>();
                        BeAttackId = basescript.BaseId;
                        DamageCal = basescript.DamageCal;
                }
                else if (other.CompareTag("SelfWeapon"))
                {
                        weaponscript = other.gameObject.GetComponent<Weapon>();
                        BeAttackId = weaponscript.Id;
                        DamageCal = weaponscript.DamageCal;
                }
                else if (other.CompareTag("Supply"))
                {
                        supplyscript = other.gameObject.GetComponent<Supply>();
                        BeAttackId = supplyscript.Id;
                        DamageCal = supplyscript.DamageCal;
                }
                else//mine
                {
                        minescript = other.gameObject.GetComponent<Mine>();
                        BeAttackId = minescript.Id;
                        DamageCal = minescript.DamageCal;
                }
                // int.MaxValue means the relation matrix forbids this attacker and victim pair.
                if (BulletDetect.GetInstance().Detect(AttackId, BeAttackId) == int.MaxValue)
                {
                        return;
                }
                // IsDead is set here but not tested in this method, so each qualifying collider
                // that enters while the effect runs takes damage; the victim id is stored on its
                // calculator before CalculateHp receives the attacker id and transform.
                DamageCal.Selfid = BeAttackId;
                IsDead = true;
                DamageCal.CalculateHp(Damage, AttackId,Attack.transform);

        }

        IEnumerator RecycleBomber()
        {
                // Waiting the particle duration ties the burst's lifetime to its effect; the
                // effect is stopped and hidden before pooling so a reused bomb starts from a
                // stopped effect.
                yield return new WaitForSeconds(ParticleEffect.duration);
                ParticleEffect.Stop();
                ParticleEffect.gameObject.SetActive(false);
                Recycle(gameObject);
        }
}
