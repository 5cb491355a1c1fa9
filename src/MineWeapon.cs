/*
 * A mining worker that shuttles between a target and its factory. GoTarget sends it out. Touching
 * a mine starts DoMining, which takes ore and, after a short pause, sends the worker home.
 * Reaching the factory unloads the ore into GameControl and sends the worker back to its stored
 * target. IsCarrying keeps a loaded worker from being retargeted or mining again, and IsInBase
 * tells a supply touch whether the worker is already home.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using Holoville.HOTween.Plugins;
using Holoville.HOTween;

public class MineWeapon : Weapon
{
    public ParticleSystem ParticleEffect;

    public Transform LittleMine;

    public float MineWeaponVol;  //采矿能力

    public float CurMineCount; //当前采集的矿量

    [HideInInspector]
    public Transform MineSupTrans; // 目标Transform

    public bool IsCarrying;

    private bool IsInBase = true; //是否回到基地工厂了

    public override void SetData(int WeaponID)
    {
        Id = WeaponID;

        DamageCal.SetData(Id, 0f);

        Move.SetData(Id);
        Shape.SetData(Id);

        IsDead = false;
        ResurgenceTime = MiningData.Instance.GetRebornTime(Id);

        MineWeaponVol = MiningData.Instance.GetMineVol(WeaponID);
        CurMineCount = 0f;
        IsCarrying = false;
        IsInBase = true;
        LittleMine.gameObject.SetActive(false);//重新生成的时候再最开始是不显示矿石的

        AddSkillAttribute();

        if (null != UpgradeEffect)
        {
            UpgradeEffect.gameObject.SetActive(true);
            UpgradeEffect.Play();
        }

        ParticleEffect.gameObject.SetActive(false);
        ParticleEffect.Stop();

    }
    /// <summary>
    /// //增加属性
    /// </summary>
    private void AddSkillAttribute()
    {
        int[] States = PlayerData.Instance.GetSkillState();

        // Skill slot 3 raises capacity by a percentage: with Value 20, a capacity of 50 becomes 50
        // × 1.2 = 60. At skill level 0 the capacity stays unchanged.
        if (IDTool.GetCurLevel(States[3]) == 0) return;

        float Value = SkillData.Instance.GetAttriValue(States[3]);

        MineWeaponVol *= (1 + Value / 100);
    }

    public void SetNoTarget()
    {
        IsCarrying = false;
    }
    /// <summary>
    /// 去采矿； 
    /// </summary>
    /// <param name="Target"></param>
    public void GoTarget(Transform Target)
    {
        // The target is stored even while carrying, so after unloading the worker heads for the
        // latest target rather than the old one.
        MineSupTrans = Target;
        if (IsCarrying) return;
        IsInBase = false;
        (Move as MineWeaponMove).MoveToMineSup(Target);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (IsDead)
        {
            return;
        }

        if (other.CompareTag("Mine"))
        {
            if (IsCarrying)
            {
                return;
            }

            Mine mine = other.GetComponent<Mine>();
            DoMining(mine);
            // 开始采集
        }
        else if (other.CompareTag("Supply"))
        {
            // A supply touched away from base counts as a load to bring home; touched at base, it
            // only calls MoveToBase.
            if (!IsInBase)
            {
                IsCarrying = true;
            }
            (Move as MineWeaponMove).MoveToBase();
        }
        else if (other.GetComponent<MineWeaponFactory>() != null)
        {
            IsInBase = true;
            IsCarrying = false;
            UnLoadMine();
        }
    }

    public void DoMining(Mine Mine)
    {
        // When GameControl reports the ore store full, the worker goes home without taking
        // anything.
        bool Full = GameControl.Instance.IsFullMine();
        if (Full)
        {
            (Move as MineWeaponMove).MoveToBase();
        }
        else
        {
            Move.StopMove();
            // Mine.Mining caps the take at what the mine has left and may recycle the mine.
            CurMineCount = Mine.Mining(MineWeaponVol);
            IsCarrying = true;
            SetLittleMine(Mine);
            StartCoroutine("IEDoMining");
            ParticleEffect.gameObject.SetActive(true);
            ParticleEffect.Play();
        }
    }


    IEnumerator IEDoMining()
    {
        HOTween.To(LittleMine, 1f, new TweenParms().Prop("localScale", new Vector3(1, 1, 1)));
        // Random.value lies in 0..1, so the pause lasts between 1 and 3 seconds.
        yield return new WaitForSeconds(1f + Random.value * 2f);
        (Move as MineWeaponMove).MoveToBase();
        ParticleEffect.gameObject.SetActive(false);
        ParticleEffect.Stop();
    }


    /// <summary>
    /// 矿石外形变化； 
    /// </summary>
    /// <param name="TarMine"></param>
    private void SetLittleMine(Mine TarMine)
    {
        if (TarMine != null)
        {
            int TarId = TarMine.Id;
            int CurLevel = IDTool.GetCurLevel(TarId);
            // A target at level 1–3 picks green, 4–6 red and 7–9 purple; a higher level keeps the
            // previous sprite.
            if (CurLevel <= 3)
            {
                LittleMine.GetComponent<tk2dSprite>().SetSprite("little_mine_green");

            }
            else if (CurLevel <= 6)
            {
                LittleMine.GetComponent<tk2dSprite>().SetSprite("little_mine_red");
            }
            else if (CurLevel <= 9)
            {
                LittleMine.GetComponent<tk2dSprite>().SetSprite("little_mine_purple");
            }
        }
        LittleMine.gameObject.SetActive(true);
        // Starting from zero scale lets IEDoMining grow the nugget to full size over one second.
        LittleMine.transform.localScale = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// 卸载矿石
    /// </summary>
    public void UnLoadMine()
    {
        // A worker arriving empty-handed, for example after touching a supply, goes straight back
        // out. Otherwise the ore is credited once and the count is reset before the unload
        // animation, so a second trigger adds nothing.
        if (CurMineCount == 0f)
        {
            GoTarget(MineSupTrans);
        }
        else
        {
            GameControl.Instance.AddCurMine(CurMineCount);
            CurMineCount = 0f;
            StartCoroutine("IEUnLoadMine");

        }
    }


    IEnumerator IEUnLoadMine()
    {
        HOTween.To(LittleMine, 1f, new TweenParms().Prop("localScale", new Vector3(0, 0, 0)));
        Move.StopMove();

        yield return new WaitForSeconds(1f + Random.value * 2f);
        LittleMine.gameObject.SetActive(false);
        GoTarget(MineSupTrans);

    }


}
