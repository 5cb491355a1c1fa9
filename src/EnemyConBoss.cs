/*
 * Runs a pooled boss that starts as three spinning child weapons and, after a timed merge, becomes
 * one large boss plane. SetData resets both halves. InitPlaneBoss hides the boss and disables its
 * colliders, then InitPlaneChildren places and arms the children. Update steps through ComState:
 * once the boss is within CheckDisdance of the world origin it hands off to the StartCom
 * coroutine, which gathers the children and switches to Coming. Coming cross-fades the sprites
 * over ComTime seconds, and ComAfter turns the boss toward the origin, with Fire arming its guns
 * when that turn ends. Recycle tears both halves down and despawns the object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class EnemyConBoss : EnemyWeapon {
	public tk2dClippedSprite TimeArticle;
	public ParticleSystem ParticleEffect;
	
	public tk2dSprite[] BossSprite;
	public tk2dSprite[] ChildrenSprite;

	public Transform EnemyPlaneBoss;
	public Transform Children;

    public EnemyWeapon[] ChildrenWeapon;
    public  EnemyWeapon BossWeapon;

	public Transform CenterPoint;

    private bool IsStartCom;
    private bool IsRotate;
    /// <summary>
    /// Degrees per second the children group spins about Z while merging.
    /// </summary>
    private float AngleSpeed = 50.0f;
    /// <summary>
    /// Seconds the merge lasts; also the divisor for the progress bar and the cross-fade.
    /// </summary>
    private float ComTime = 12;
    /// <summary>
    /// Gun colliders gathered during init so they can be switched as a group: the children's go off
    /// when the merge starts, and the boss's go on only in Fire.
    /// </summary>
    private List<Collider> ChildrenGunCollider = new List<Collider>();
    private List<Collider> BossGunCollider = new List<Collider>();
    private ComState CurComState;

    private Transform BossShadow;
    private float ComSpeed;
    private float CheckDisdance;

    private Transform SelfTransform;
    /// <summary>
    /// none is a parked state in which Update does nothing. It is set while StartCom runs and again
    /// once the final turn has started, so each transition fires once.
    /// </summary>
    enum ComState {
        ComBefore = 0 ,
        Coming ,
        ComAfter,
        none
    }

    /// <summary>
    /// Seconds of merge elapsed, from 0 up to ComTime.
    /// </summary>
    private float Accumulattime = 0;

    /// <summary>
    /// Unit direction from the world origin to the boss in the XY plane, taken when the merge ends.
    /// </summary>
    private Vector3 PlaneDir;
    		
	/// <summary>
	/// Resets every piece of state so a pooled object starts a fresh fight from ComBefore.
	/// </summary>
	public override void SetData(int weaponId)
	{
        SelfTransform = transform;
        ComSpeed = 50;
        Id = weaponId;
        CurComState = ComState.ComBefore;
        IsStartCom = false;
        IsRotate = false;
        // InitPlaneBoss runs first because InitPlaneChildren reads BossWeapon.DamageCal.Maxhp
        // after BossWeapon.SetData has run.
        InitPlaneBoss();
        InitPlaneChildren();
        ParticleEffect.gameObject.SetActive(false);
        // Distance from the world origin at which Update starts the merge; it is compared against
        // position.magnitude.
        CheckDisdance = 600.0f;
        Accumulattime = 0;
        GetComponent<EnemyMarkMove>().Init(Id);
        ComTime = 12;
        Accumulattime = 0;
        // Empty progress bar; it stays hidden until StartCom shows it.
        ShowTimeArticle(0.0f);
    }

    /// <summary>
    /// Leaves the boss hidden, unhittable and marked dead until the merge finishes.
    /// </summary>
    private void InitPlaneBoss() {
        TimeArticle.transform.parent.gameObject.SetActive(false);
        TimeArticle.gameObject.SetActive(false);
        EnemyPlaneBoss.localRotation = Quaternion.identity;
        BossGunCollider.Clear();
        BossWeapon.Id = this.Id;
        BossWeapon.SetData(BossWeapon.Id);
        EnemyPlaneBoss.gameObject.SetActive(false);
        EnemyPlaneBoss.gameObject.collider.enabled = false;
        // The shadow must be the fourth child of the boss plane.
        BossShadow = EnemyPlaneBoss.GetChild(3);
        BossShadow.gameObject.SetActive(false);
        // The gun count comes from the data table's gun positions for this id. Each gun needs a
        // matching child under Heads, whose scope and attack are added at the same index to
        // ScopeList and AttackList.
        if (BossWeapon.Heads != null && AttackerData.Instance.GetGunPos(BossWeapon.Id) != null)
        {
            BossWeapon.ScopeList.Clear();
            BossWeapon.AttackList.Clear();
            BossWeapon.gunsCount = AttackerData.Instance.GetGunPos(BossWeapon.Id).Length;
            for (int i = 0; i < BossWeapon.gunsCount; i++)
            {
                WeaponScope scope = BossWeapon.Heads.GetChild(i).GetComponent<WeaponScope>();
                scope.SetData(BossWeapon.Id);
                BossWeapon.ScopeList.Add(scope);
                WeaponAttack attack = BossWeapon.Heads.GetChild(i).GetComponent<WeaponAttack>();
                attack.SetData(BossWeapon.Id);
                BossWeapon.AttackList.Add(attack);
                // Boss gun colliders start disabled, and Fire is the only place that turns them
                // on.
                BossWeapon.Heads.GetChild(i).collider.enabled = false;
                BossGunCollider.Add(BossWeapon.Heads.GetChild(i).GetComponent<Collider>());
            }
        }
        else
        {
            BossWeapon.gunsCount = 0;
        }
        // IsDead stays true until Update reaches the end of Coming.
        BossWeapon.IsDead = true;
        // Alpha 0 hides the boss sprites so that CompositeEffect can fade them in.
        for (int i = 0; i < BossSprite.Length; i++) {
            SetSpriteEffect(BossSprite[i],0);
        }
            
    }
    
    private void InitPlaneChildren()
    {
        Children.localRotation = Quaternion.identity;
        // Colliders collected on the previous spawn are disabled before the list is rebuilt below.
        foreach (Collider col in ChildrenGunCollider) {
            col.enabled = false;
        }
        ChildrenGunCollider.Clear();
        //设置位置
        ChildrenWeapon[0].transform.localPosition = new Vector3(0,40,0);
        // Together with slot 0 at (0, 40), these make a triangle around the group's centre, so at
        // least three children are needed.
        ChildrenWeapon[1].transform.localPosition = new Vector3(-68,-40,0);
        ChildrenWeapon[2].transform.localPosition = new Vector3(68,-40,0);
        for (int i = 0; i < ChildrenWeapon.Length; i++)
        {
            ChildrenWeapon[i].gameObject.SetActive(true);
            ChildrenWeapon[i].gameObject.collider.enabled = true;
            // Every child uses this one fixed weapon id, whatever the boss id is.
            ChildrenWeapon[i].Id = 213101;
            ChildrenWeapon[i].IsComBossChild = true;
            ChildrenWeapon[i].SetData(ChildrenWeapon[i].Id);
            // Each child gets the boss's Maxhp as both its current and its maximum health.
            ChildrenWeapon[i].DamageCal.Hp = BossWeapon.DamageCal.Maxhp;
            ChildrenWeapon[i].DamageCal.Maxhp = BossWeapon.DamageCal.Maxhp;
            if (ChildrenWeapon[i].Heads != null && AttackerData.Instance.GetGunPos(ChildrenWeapon[i].Id) != null)
            {
                ChildrenWeapon[i].ScopeList.Clear();
                ChildrenWeapon[i].AttackList.Clear();
                ChildrenWeapon[i].gunsCount = AttackerData.Instance.GetGunPos(ChildrenWeapon[i].Id).Length;
                for (int j = 0; j < ChildrenWeapon[i].gunsCount; j++)
                {
                    WeaponScope scope = ChildrenWeapon[i].Heads.GetChild(j).GetComponent<WeaponScope>();
                    scope.SetData(ChildrenWeapon[i].Id);
                    ChildrenWeapon[i].ScopeList.Add(scope);
                    WeaponAttack attack = ChildrenWeapon[i].Heads.GetChild(j).GetComponent<WeaponAttack>();
                    attack.SetData(ChildrenWeapon[i].Id);
                    ChildrenWeapon[i].AttackList.Add(attack);
                    ChildrenWeapon[i].Heads.GetChild(j).collider.enabled = true;
                    ChildrenGunCollider.Add(ChildrenWeapon[i].Heads.GetChild(j).GetComponent<Collider>());
                }
            }
            else
            {
                ChildrenWeapon[i].gunsCount = 0;
            }
            // IsDead is the flag that GetChildrenCount counts.
            ChildrenWeapon[i].IsDead = false;
            // Re-shows the group, which Update hides when the merge ends.
            Children.gameObject.SetActive(true);
        }
        // Children start fully opaque and fade to 0 during the merge.
        for (int i = 0; i < ChildrenSprite.Length; i++) {
            SetSpriteEffect(ChildrenSprite[i],1.0f);
        }
    }

    private void ShowTimeArticle(float rate) {
        // The clip's top-right X follows rate, with Y at 1, so the visible width of the bar runs
        // from nothing at 0 to full at 1.
        TimeArticle.clipTopRight = new Vector2(rate,1.0f);
    }

    private int GetChildrenCount() {
        // Counts the children whose IsDead is false, giving a value from 0 to
        // ChildrenWeapon.Length.
        int total = 0;
        for (int i = 0; i < ChildrenWeapon.Length; i++) {
            if (!ChildrenWeapon[i].IsDead) {
                total++;
            }
        }
        return total;
    }

    void Update() {
        switch (CurComState) {
            case ComState.ComBefore:
                // Distance is measured from the world origin; at 600 units or less the merge
                // begins.
                if (SelfTransform.position.magnitude <= CheckDisdance) {
                    //开始
                    Move.MoveToTarget(null,400.0f);
                    // Parking in none keeps this branch from firing again on later frames while
                    // StartCom runs.
                    CurComState = ComState.none;
                    StartCoroutine(StartCom());
                   
                }
                break;
            case ComState.Coming:
                // Example: after 3 s of a 12 s merge, the bar is at 0.25, the children's alpha is
                // 0.75 and the boss's alpha is 0.25.
                if (Accumulattime < ComTime)
                {
                    Accumulattime += Time.deltaTime;
                    ShowTimeArticle(Accumulattime / ComTime);
                    Children.Rotate(new Vector3(0, 0, AngleSpeed * Time.deltaTime));
                    CompositeEffect();
                }
                else {
                    // Merge done: the children vanish and the boss becomes live and hittable, but
                    // its guns stay off until Fire.
                    CurComState = ComState.ComAfter;
                    BossShadow.gameObject.SetActive(true);
                    Children.gameObject.SetActive(false);
                    BossWeapon.IsDead = false;
                    ParticleEffect.gameObject.SetActive(false);
                    EnemyPlaneBoss.collider.enabled = true;
                    // Direction from the origin to the boss, flattened to the XY plane; it is
                    // negated below so the boss faces the origin.
                    PlaneDir = transform.position;
                    PlaneDir.z = 0.0f;
                    PlaneDir.Normalize();
                }
                break;
            case ComState.ComAfter:
                {
                    // Parked again so the turn tween starts only once.
                    CurComState = ComState.none;
                    // Turns transform.up toward -PlaneDir over 1 s, then calls Fire.
                    HOTween.To(transform,1.0f,new TweenParms().Prop("up",-PlaneDir).OnComplete(Fire));
                }
                break;
            case ComState.none:
            default:
                break;
        }
    }

    /// <summary>
    /// Tween callback that arms the boss's guns only after the turn is complete.
    /// </summary>
    private void Fire() {
        foreach (Collider col in BossGunCollider) {
            col.enabled = true;
        }
    }
    /// <summary>
    /// Changes only the alpha and keeps the sprite's RGB.
    /// </summary>
    private void SetSpriteEffect(tk2dSprite s, float a) {
        Color color = s.color;
        color.a = a;
        s.color = color;
    }

    /// <summary>
    /// Cross-fade in which the children's alpha and the boss's alpha always add up to 1.
    /// </summary>
    private void CompositeEffect() {
        for (int i = 0; i < ChildrenSprite.Length; i++) {
            SetSpriteEffect(ChildrenSprite[i],1.0f - (Accumulattime / ComTime));
        }
        for (int i = 0; i < BossSprite.Length; i++) {
            SetSpriteEffect(BossSprite[i],(Accumulattime / ComTime));
        }
    }
    private IEnumerator StartCom()
    {
        for (int i = 0;i < ChildrenWeapon.Length;i++) {
            // Each child tweens halfway toward CenterPoint over 0.5 s; for example, a child at (0,
            // 40) with the centre at (0, 0) ends at (0, 20).
            Vector3 targetpos = (ChildrenWeapon[i].transform.position + CenterPoint.position) / 2.0f;
            HOTween.To(ChildrenWeapon[i].transform, 0.5f, new TweenParms().Prop("position",targetpos));
            for(int j = 0;j < ChildrenWeapon[i].gunsCount;j++) {
                WeaponScope Scope = ChildrenWeapon[i].Heads.GetChild(j).GetComponent<WeaponScope>();
                // Clearing each scope's targets, together with disabling the gun colliders below,
                // takes the children out of combat during the merge.
                Scope.TargetList.Clear();
            }
        }
        
        foreach (Collider collder in ChildrenGunCollider) {
            collder.enabled = false;
        }
        // Matches the 0.5 s gather tween.
        yield return new WaitForSeconds(0.5f);

        // The boss object appears, still at alpha 0 and without its collider, one second before
        // the merge timer starts.
        SetIsRotate();
        yield return new WaitForSeconds(1.0f);
        EnemyPlaneBoss.collider.enabled = false;
        ParticleEffect.gameObject.SetActive(true);
        ParticleEffect.Play();
        // Update starts counting Accumulattime only from this point.
        CurComState = ComState.Coming;

        TimeArticle.transform.parent.gameObject.SetActive(true);
        TimeArticle.gameObject.SetActive(true);
    }


    private void SetIsRotate() {
        IsRotate = true;
        EnemyPlaneBoss.gameObject.SetActive(true);
    }
    /// <summary>
    /// Puts the object back in the pool only when it is active. KillEnemyCount goes up on every
    /// call, so calling this twice counts the kill twice.
    /// </summary>
    public override void Recycle(bool IsDestory = false) {
        // Children are marked dead, lose IsComBossChild, stop acting and are hidden.
        for (int i = 0; i < ChildrenWeapon.Length; i++)
        {
            ChildrenWeapon[i].IsDead = true;
            ChildrenWeapon[i].IsComBossChild = false;
            ChildrenWeapon[i].StopAllAction();
            ChildrenWeapon[i].transform.gameObject.SetActive(false);
        }
        BossWeapon.StopAllAction();
        EnemyPlaneBoss.GetComponent<EnemyMarkMove>().Recycle();
        GameControl.Instance.KillEnemyCount++;
        EnemyPlaneBoss.gameObject.SetActive(false);
        // The explosion is placed at the boss's position and chosen by BossWeapon.Id.
        ExplosionPool.Instances.PlaceExplosion(transform.position, ExplosionPool.Instances.GetNameById(BossWeapon.Id), BossWeapon.Id);
        if (gameObject.activeSelf)
        {
            PathologicalGames.PoolManager.Pools["WeaponPool"].Despawn(transform);
        }
    }
}
