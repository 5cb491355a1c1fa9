/*
 * Abstract tower placed on a map slot. InitBase resets its state, sizes its sprite, collider,
 * health bar, star rank and gun heads from BaseData for its id, lets the subclass build its
 * platform, then loads the damage calculator and a skill-based destruction blast. UpgradeBase
 * refreshes the id-driven parts for a new id, Destory plays the explosion and applies the blast to
 * nearby enemy weapons, and OnClick coordinates selection with CreatBaseListManage while panning
 * the 2D camera. Subclasses supply SetPlatform, UpgradePlatform and Recycle.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;
public abstract class IBase : MonoBehaviour
{
        public tk2dSprite ShadowSprit;
        public Transform BloodTras;
        public Transform Guns;
        public tk2dSprite BodySprite;
        public BaseBuildingWeaponDamageCal DamageCal;
        public GameObject UpgradeTips;
        public Transform Stars;
        protected Vector3 BasePos;
        [HideInInspector]
        public int PositionIndex = -1;
        [HideInInspector]
        public bool IsSelected = false;
        [HideInInspector]
        public CreatBaseListManage creatBaseListManage;
        [HideInInspector]
        public int BaseId;
        /// <summary>
        /// 是否摧毁，当receivedamage同时收到多个参数为0时避免执行两次
        /// </summary>
        [HideInInspector]
        public bool IsDestroy = false;
        protected tk2dUIItem tk2duiItem;
        protected float CarryMineNum = 0;
        protected float UpgradeCarryMineNum = 0;
        /// <summary>
        /// Damage of the destruction blast, loaded from skill slot 10; 0 disables the blast in
        /// Destory.
        /// </summary>
        private float DestoryDamageEnemy = 0;
        protected abstract void SetPlatform();
        protected abstract void UpgradePlatform();
        public abstract void Recycle();
        public virtual void InitBase(Vector3 pos, int posIndex, int baseId)
        {
                // BaseId must be assigned before SetShape and SetPlatform, which read all their
                // data through it.
                BaseId = baseId;
                PositionIndex = posIndex;
                BasePos = pos;
                IsSelected = false;
                IsDestroy = false;
                BloodTras.gameObject.SetActive(true);
                transform.localPosition = BasePos;
                gameObject.SetActive(true);
                gameObject.collider.enabled = true;
                tk2duiItem = GetComponent<tk2dUIItem>();
                SetShape();
                SetPlatform();
                // The calculator is loaded after the platform is built, and the skill blast last.
                DamageCal.SetData(BaseId, 0f);
                AddSkillAttribute();
        }

        private void AddSkillAttribute()
        {
                int[] skill = PlayerData.Instance.GetSkillState();
                // Slot 10 of the skill state holds the destruction-blast skill; at level 0 the
                // method returns and DestoryDamageEnemy keeps its current value.
                if (IDTool.GetCurLevel(skill[10]) == 0)
                {
                        return;
                }
                float value = SkillData.Instance.GetAttriValue(skill[10]);
                DestoryDamageEnemy = value;
        }

        public virtual void UpgradeBase(int baseId)
        {
                // Unlike InitBase, position, selection and collider state stay as they are; only
                // the id-driven appearance, the calculator and the platform upgrade are refreshed.
                BaseId = baseId;
                SetShape();
                DamageCal.SetData(BaseId, 0f);
                UpgradePlatform();
        }
        protected virtual void SetShape()
        {
                SetGun(BaseData.Instance.GetGunPos(BaseId), BaseData.Instance.GetGunFirePos(BaseId),
                       BaseData.Instance.GetHeadSpriteName(BaseId));
                BodySprite.SetSprite(BaseData.Instance.GetBodySpriteName(BaseId));
                float width = BodySprite.GetBounds().size.x;
                float height = BodySprite.GetBounds().size.y;
                // The collider matches the sprite's width and height, with a fixed depth of 4.
                transform.GetComponent<BoxCollider>().size = new Vector3(width, height, 4);
                // The health bar sits 20 units above the sprite's top edge.
                BloodTras.localPosition = new Vector3(0, BodySprite.GetBounds().size.y / 2 + 20, 0);
                ShadowSprit.SetSprite(BaseData.Instance.GetBodySpriteName(BaseId));
                ShadowSprit.color = new Color(0, 0, 0, 0.4f);
                int curStep = IDTool.GetStep(BaseId);
                for (int i = 0; i < Stars.childCount; i++)
                {
                        // Stars are spaced 22 apart with index 2 at x = 0 (index 0 at -44, index 4
                        // at 44), 15 below the sprite; the first curStep stars are shown, so step
                        // 3 shows indexes 0 to 2.
                        Stars.GetChild(i).transform.localPosition = new Vector3((i - 2) * 22, -height / 2 - 15);
                        if (i < curStep)
                        {
                                Stars.GetChild(i).gameObject.SetActive(true);
                        }
                        else
                        {
                                Stars.GetChild(i).gameObject.SetActive(false);
                        }
                }
        }

        private void SetGun(Vector3[] headPos, Vector3[] gunFirePos, string headSprite)
        {
                // 兼容对空主塔旧数据
                if (headPos == null || gunFirePos == null)
                {
                        for (int i = 0; i < Guns.childCount; i++)
                        {
                                Guns.GetChild(i).gameObject.SetActive(false);
                        }
                        return;
                }
                // Anti-aircraft bases use only the fifth child, so Guns needs at least five
                // children here; the other children keep their current active state.
                if (IDTool.GetWeaponType(BaseId) == IDTool.WEAPONTYPE.AntiAircraftBaseID)
                {
                        Guns.GetChild(4).gameObject.SetActive(true);
                        Guns.GetChild(4).GetComponent<tk2dSprite>().SetSprite(headSprite);
                        return;
                }
                // The first headPos.Length children become gun heads and the rest are hidden;
                // gunFirePos needs at least as many entries, and each head's first child is its
                // fire point.
                for (int i = 0; i < Guns.childCount; i++)
                {
                        if (i < headPos.Length)
                        {
                                Guns.GetChild(i).transform.localPosition = headPos[i];
                                Guns.GetChild(i).gameObject.SetActive(true);
                                Guns.GetChild(i).GetComponent<tk2dSprite>().SetSprite(headSprite);
                                Guns.GetChild(i).GetChild(0).transform.localPosition = gunFirePos[i];
                        }
                        else
                        {
                                Guns.GetChild(i).gameObject.SetActive(false);
                        }
                }
        }

        public virtual void Destory()
        {
                GameControl.Instance.BaseDestoryCount++;
                ExplosionPool.Instances.PlaceExplosion(BasePos, ExplosionPool.Instances.GetNameById(BaseId), BaseId);
                // A zero skill value skips the blast entirely.
                if (DestoryDamageEnemy != 0)
                {
                        float statisticsRadius = 200;
                        // OverlapSphere matches colliders by their bounds, so a centre can lie
                        // beyond 200; the clamp keeps the distance factor within 0..1.
                        Collider[] colliders = Physics.OverlapSphere(BasePos, statisticsRadius);
                        for (int i = 0, imax = colliders.Length; i != imax; i++)
                        {
                                if (colliders[i].CompareTag("EnemyWeapon"))
                                {
                                        Weapon weapon = colliders[i].GetComponent<Weapon>();
                                        // Enemy weapons with a shield take no blast damage.
                                        if (weapon.HaveShield == false)
                                        {
                                                float distance = Vector3.Distance(BasePos, colliders[i].transform.position);
                                                // Damage falls linearly from the full value at the
                                                // centre to a 30% floor at the radius: with
                                                // DestoryDamageEnemy 100 at distance 100, (1 - 0.5)
                                                // * 100 * 0.7 + 30 = 65.
                                                float damageValue = (1 - Mathf.Clamp01(distance / statisticsRadius)) * DestoryDamageEnemy * 0.7f + DestoryDamageEnemy * 0.3f;
                                                weapon.DamageCal.CalculateHp(damageValue, BaseId, transform);
                                        }
                                }
                        }
                }
        }

        public void AddHP(float hp)
        {
                DamageCal.AddHp(hp);
        }

        public void UnAttackable()
        {
                DamageCal.IsHurtable = false;
        }

        public void RecoverAttackable()
        {
                DamageCal.IsHurtable = true;
        }

        public virtual void OnClick()
        {
                // Clicking an already selected base clears every selection rather than toggling
                // just this one.
                if (IsSelected)
                {
                        creatBaseListManage.UnSelectAllBase();
                }
                else
                {
                        IsSelected = true;
                        SetCamera();
                        // UnSelectAllBase runs before SelectBase so this base is the one left
                        // selected in the manager.
                        creatBaseListManage.UnSelectAllBase();
                        creatBaseListManage.SelectBase(BasePos, PositionIndex, BaseId);
                }
        }

        private GameObject TkCamera;
        private void SetCamera()
        {
                if (TkCamera == null)
                {
                        // The camera is looked up by name once and then cached.
                        TkCamera = GameObject.Find("tk2dCamera");
                }
                // Slots 2, 3 and 6 pan the camera over 0.2 seconds to fixed offsets; every other
                // slot recentres it at the origin.
                if (PositionIndex == 2)
                {
                        HOTween.To(TkCamera.transform, 0.2f, new TweenParms().Prop("position", new Vector3(100, 100, 0)).UpdateType(UpdateType.Update));
                }
                else if (PositionIndex == 3)
                {
                        HOTween.To(TkCamera.transform, 0.2f, new TweenParms().Prop("position", new Vector3(200, 0, 0)).UpdateType(UpdateType.Update));
                }
                else if (PositionIndex == 6)
                {
                        HOTween.To(TkCamera.transform, 0.2f, new TweenParms().Prop("position", new Vector3(-200, 0, 0)).UpdateType(UpdateType.Update));
                }
                else
                {
                        HOTween.To(TkCamera.transform, 0.2f, new TweenParms().Prop("position", Vector3.zero).UpdateType(UpdateType.Update));
                }
        }

        protected virtual void BaseOnDown()
        {
                creatBaseListManage.OnDown();
        }
}
