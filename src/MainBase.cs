/*
 * Main tower that, on top of the shared base setup, starts the weapon factories, arms its gun
 * heads and adds its mine capacity. While enabled it listens for GameControl.RebornMainBase and
 * rebuilds itself with its stored position, slot and id. Destroying it shuts down both factories'
 * weapons and runs a slowed explosion sequence before the shared destruction logic and the mine
 * capacity deduction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween;
public class MainBase : IBase
{
        public WeaponFactory WeaponFactoryScript;
        public MineWeaponFactory MineWeaponFactoryScript;

        private int HeadCount;

        protected override void SetPlatform()
        {
                WeaponFactoryScript.SetData(BaseId);
                WeaponFactoryScript.InitFactory();
                WeaponFactoryScript.FormatPosIndex = PositionIndex;
                WeaponFactoryScript.FirstLaunch();

                // The mine factory starts only from level 4 and uses format slot 7.
                if (PlayerData.Instance.GetCurrentLevel() >= 4)
                {
                        MineWeaponFactoryScript.SetData(BaseId);
                        MineWeaponFactoryScript.InitFactory();
                        MineWeaponFactoryScript.FormatPosIndex = 7;
                        MineWeaponFactoryScript.FirstLaunch();
                }

                // HeadCount comes from the same gun data SetGun used; with no gun data no head is
                // armed.
                if (BaseData.Instance.GetGunPos(BaseId) != null)
                {
                        HeadCount = BaseData.Instance.GetGunPos(BaseId).Length;
                }
                else
                {
                        HeadCount = 0;
                }


                for (int i = 0; i < Guns.childCount; i++)
                {
                        if (i < HeadCount)
                        {
                                WeaponMachieAttack weaponAttack = Guns.GetChild(i).gameObject.GetComponent<WeaponMachieAttack>();
                                weaponAttack.SetData(BaseId);

                                BaseScope scope = Guns.GetChild(i).gameObject.GetComponent<BaseScope>();
                                scope.BaseScript = this;
                                scope.Attack = weaponAttack;

                                scope.SetData(BaseId);
                                SphereCollider sphereCollider = Guns.GetChild(i).gameObject.GetComponent<SphereCollider>();
                                // Each armed head gets a 300-unit trigger sphere alongside its
                                // BaseScope.
                                sphereCollider.radius = 300f;
                                sphereCollider.isTrigger = true;


                                Guns.GetChild(i).gameObject.SetActive(true);
                        }
                        else
                        {
                                Guns.GetChild(i).gameObject.SetActive(false);
                        }
                }


        
                // Capacity added here is taken back by ReduceMaxMine in FireEffect; the recycle
                // mine value is truncated to an int.
                CarryMineNum = BaseData.Instance.GetCarryMine(BaseId);
                GameControl.Instance.AddMaxMine(CarryMineNum);
                int recycleGetMine = (int)BaseData.Instance.GetRcycleGetMine(BaseId);
                GameControl.Instance.AddCurMine(recycleGetMine);
                gameObject.collider.enabled = true;
        }

        protected override void UpgradePlatform()
        {

        }
        public override void Recycle()
        {

        }

        private void Reborn()
        {
                // Reuses the position, slot and id from the last InitBase.
                InitBase(BasePos, PositionIndex, BaseId);
        }

        void OnEnable()
        {
                // Subscribing in OnEnable and removing in OnDisable keeps the static event from
                // reaching a disabled base.
                GameControl.RebornMainBase += Reborn;
        }

        void OnDisable()
        {
                GameControl.RebornMainBase -= Reborn;
        }

        public override void Destory()
        {
                // IsDestroy stops repeated calls from ending the base twice; InitBase resets it.
                if (IsDestroy)
                {
                        return;
                }
                IsDestroy = true;
                FindObjectOfType<GameUIControl>().SetEventLayer(GameUIControl.EventLayer.Nothing);
                BloodTras.gameObject.SetActive(false);
                gameObject.collider.enabled = false;
                WeaponFactoryScript.DestoryAllWeapon();
                // Both factories are cleared, including the mine factory when it was never
                // started.
                MineWeaponFactoryScript.DestoryAllWeapon();
                StartCoroutine(FireEffect());
        }

        IEnumerator FireEffect()
        {
                // 关键代码
                GameControl.Instance.MainBaseStartExplosion();
                // The game runs at a 0.3 time scale during the 3-second fire effect, then normal
                // speed returns before the shared explosion and skill blast run.
                GameControl.Instance.SetTimeScale(0.3f);
                ExplosionPool.Instances.PlaceExplosion(BasePos, "BaseFire", BaseId);
                yield return new WaitForSeconds(3);
                GameControl.Instance.SetTimeScale(1);
                base.Destory();


                GameControl.Instance.ReduceMaxMine(CarryMineNum);

                yield return new WaitForSeconds(1);
                // MainBaseEndExplosion follows one second after the capacity is reduced.
                GameControl.Instance.MainBaseEndExplosion();
        }



        /// <summary>
        /// Empty override: clicking the main base neither selects it nor moves the camera.
        /// </summary>
        public override void OnClick()
        {
        }
}
