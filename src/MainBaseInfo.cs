/*
 * Shows the player's main base: its sprite and gun heads, level, step stars, and three stats (HP,
 * attacker power, mining volume), each drawn as a green bar for now and a blue bar for the next
 * level, both measured against the step's top level. UpgradeMainBaseData fills the shared fields
 * (BaseId, CurLevel, MaxLevel, cost, the add* deltas and the *Pos label positions), and
 * SetTextEffectPos then writes the "+N" labels from those fields. On an upgrade click the labels
 * float up using the deltas of the level just bought. Only afterwards is BaseId advanced by one
 * and the data recomputed for the following level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class MainBaseInfo : MonoBehaviour {
	
	public tk2dSprite MainBase;
	
	public Transform Heads;	
	
	public EasyFontTextMesh LevelText;
	
	public ProgressBar HPProgress;
	
	public EasyFontTextMesh HP;
	public EasyFontTextMesh HPEffectText;
	
	public ProgressBar AttackerPowerProgress;
	public EasyFontTextMesh AttackerPower;
	public EasyFontTextMesh AttackerPowerEffectText;
	
	public ProgressBar MiningVolumeProgress;
	public EasyFontTextMesh MiningVolume;
	public EasyFontTextMesh MiningVolumeEffectText;
	
	public Transform StarsFont;
	public TextMesh MaxStepLevel;
	
	public tk2dSprite CostType;
	public EasyFontTextMesh Cost;
	
	public GameObject MaxLevelPart;
	
	public GameObject NoMaxLevelPart;
	
	public tk2dSprite UpgradeText;
	
	public ParticleSystem ParticleEffect;
	
	
	public LevelLockBoard LevelLock;
	
	
	
	/// <summary>
	/// Id of the base now shown; the next level's data is always read at BaseId+1.
	/// </summary>
	private int BaseId;
	private int AttackerId;
	private int MiningId;
	private int CurLevel;
	private int MaxLevel;
	
	/// <summary>
	/// Cost of the next level, cached by SetCostType and SetCost and charged by
	/// MainBaseUpgradeOnClick.
	/// </summary>
	private int CostTypeInt;
	private int CostInt;

    /// <summary>
    /// Rounded stat gain from the current level to the next; it is shown as "+N" or "-N" in the
    /// effect labels.
    /// </summary>
    private int addHP;
    private int addAttackerPower;
    private int addMiningVolume;
	
	/// <summary>
	/// Number of stars to show, read by ShowStarAnimation.
	/// </summary>
	private int CurStep;
	
	/// <summary>
	/// Once an upgrade click sets it, nothing in this class clears it, so from then on SetStarLevel
	/// shows stars at once instead of animating them.
	/// </summary>
	private bool IsUpgrade=false;
    /// <summary>
    /// UI动画特效数据
    /// </summary>
	private Vector3 FromPos = new Vector3(-10,0,0);
	/// <summary>
	/// ShowTime is the rise of a gain label; HalfShowTime is both the delay and the length of its
	/// fade.
	/// </summary>
	private Vector3 ToPos = new Vector3(-10,40,0);
	private float ShowTime = 1.0f;
	private float HalfShowTime = 0.5f;
	/// <summary>
	/// Label positions worked out by GetTextEffectPos and applied by SetTextEffectPos.
	/// </summary>
	private Vector3 HPPos;
	private Vector3 AttackerPowerPos;
	private Vector3 MiningVolumePos;
	
	
	
	/// <summary>
	/// The labels are positioned only after all stats are computed, because SetTextEffectPos reads
	/// the add* and *Pos fields they fill.
	/// </summary>
	public void InitMainBaseData(int baseId){
		UpgradeMainBaseData(baseId);
		SetTextEffectPos();
	}
	
	/// <summary>
	/// 升级武器数据，不包括动画
	/// </summary>
	
	private void UpgradeMainBaseData(int baseId)
	{
		// The order matters: CurLevel and MaxLevel must be set before SetHP, SetAttackerPower,
		// SetMiningVolume and SetCostData, which compare them.
		this.BaseId = baseId;
		CurLevel = IDTool.GetCurLevel(BaseId);
		MaxLevel = BaseData.Instance.GetMaxLevel(BaseId);
		AttackerId = IDTool.GetAttackerId(BaseId);
		MiningId = IDTool.GetMiningId(BaseId);
		
		SetMainBase(BaseData.Instance.GetBodySpriteName(BaseId));
		SetGunHeads(BaseData.Instance.GetGunPos(BaseId));
			
		SetLevel(IDTool.GetStepLevel(BaseId));
		SetMaxStepLevel(IDTool.GetThisStepTopLevel(BaseId));
		SetUpgradeText(IDTool.IsStepTopLevelId(BaseId));
		
		ResetStarLevel();
		SetStarLevel(IDTool.GetStep(BaseId));
		
		SetHP();
		SetAttackerPower();
		SetMiningVolume();
		SetCostData();
	}
	
	
	/// <summary>
	/// If the stored main base changed while this panel was hidden, it rebuilds everything.
	/// </summary>
	void OnEnable(){
		if(BaseId != PlayerData.Instance.GetMainBaseState()){
			InitMainBaseData(PlayerData.Instance.GetMainBaseState());
		} else{
			SetAttackerPower();
			SetMiningVolume();
		}
		
		
		
	}
	
	/// <summary>
	/// Adds the attribute value of skill slot 0 as a flat bonus, but only when that skill's level
	/// is not zero.
	/// </summary>
	private float AddSkillAttackerPower(float value){
		int[] SkillStates = PlayerData.Instance.GetSkillState();
		if(IDTool.GetCurLevel(SkillStates[0]) != 0){
			float skillValue =	SkillData.Instance.GetAttriValue(SkillStates[0]);
			value += skillValue;
		}
		return value;
	}
	
	/// <summary>
	/// Applies skill slot 3 as a percent multiplier when that skill's level is not zero: a value of
	/// 20 turns 50 into 50*1.2 = 60.
	/// </summary>
	private float AddSkillMiningVolume(float value){
		int[] SkillStates = PlayerData.Instance.GetSkillState();
		if(IDTool.GetCurLevel(SkillStates[3]) != 0){
			float skillValue =	SkillData.Instance.GetAttriValue(SkillStates[3]);
			value *= (1 + (skillValue/100));
		}
		return value;
	}
	
	/// <summary>
	/// Returns early when the sprite is unchanged, so a level-up within the same step neither
	/// re-scales nor re-animates the body.
	/// </summary>
	private void SetMainBase(string spriteName){
        if (string.Compare(spriteName, MainBase.CurrentSprite.name) == 0)
        {
            return;
        }
		MainBase.SetSprite(spriteName);
		// Sprites wider than 150 units are shrunk to 150 wide: a width of 300 gives scale 0.5.
		float size = MainBase.GetBounds().size.x;
		if(size>150){
			MainBase.transform.localScale = new Vector3(150/size,150/size);
		}
        // The pop and particle effects play only when BaseId starts a new step, that is, when
        // BaseId-1 lies in another step.
        if (IDTool.GetStep(BaseId) == IDTool.GetStep(BaseId - 1))
        {
            return;
        }
        // Coroutines cannot start on an inactive object, so the effects are skipped while the
        // panel is hidden.
        if (gameObject.activeInHierarchy)
        {
            HOTween.From(MainBase.transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(2, 2, 1)).Ease(EaseType.EaseInBack).OnComplete(ShakeBase));

            StartCoroutine(ShowParticleEffect());

        }
	}
	
	/// <summary>
	/// Starts the particles 0.2 s after the pop tween begins and turns them off after 2 s.
	/// </summary>
	private IEnumerator ShowParticleEffect(){
		yield return new WaitForSeconds(0.2f);
		ParticleEffect.gameObject.SetActive(true);
		ParticleEffect.Play();
		yield return new WaitForSeconds(2f);
		ParticleEffect.gameObject.SetActive(false);
		ParticleEffect.Stop();
	}
	
	
	private void SetLevel(int level){
		LevelText.Text = "LV "+level;
	}
	
	private void SetMaxStepLevel(int level){
		MaxStepLevel.text = level.ToString();
	}
	
	/// <summary>
	/// At a step's top level the button shows "advanced", since the next click moves to the next
	/// step.
	/// </summary>
	public void SetUpgradeText(bool IsStepTopLevel)
	{
		if(IsStepTopLevel){
			UpgradeText.SetSprite("advanced");
		}
		else{
			UpgradeText.SetSprite("upgrade");
		}
	}
	
	private void ShakeBase(){
		MainBase.transform.GetComponent<Shake>().Play(1f,3f);
	}
	
	/// <summary>
	/// CurStep is stored before branching because the coroutine reads it later.
	/// </summary>
	public void SetStarLevel(int step){
		CurStep = step;
        // The coroutine is started by name so that ResetStarLevel can stop it by name.
        if (gameObject.activeInHierarchy && !IsUpgrade)
        {
            StartCoroutine("ShowStarAnimation");
        }
        else
        {
            // Turns on the first CurStep stars at once; a step larger than the child count just
            // lights them all.
            for(int i = 0 ; i < StarsFont.childCount ; i ++){
                if(i >= CurStep){
                    break;
                }
                StarsFont.GetChild(i).gameObject.SetActive(true);
            }
		}
	}
	
	private void ResetStarLevel(){
		// Stops a star animation still running, so it cannot light stars after they are reset.
		StopCoroutine("ShowStarAnimation");
        for (int i = 0; i < StarsFont.childCount; i++)
        {
            StarsFont.GetChild(i).gameObject.SetActive(false);
        }
	}

	
	private IEnumerator ShowStarAnimation(){
		
        // Waits 0.5 s, then lights one star every 0.2 s: step 3 lights stars at 0.5, 0.7 and 0.9
        // s.
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < StarsFont.childCount; i++)
        {
            if (i >= CurStep)
            {
                break;
            }
            StarsFont.GetChild(i).gameObject.SetActive(true);
            yield return new WaitForSeconds(0.2f);
        }
	}
	#region 设置升级数据
	
	/// <summary>
	/// Both bars are fractions of the step top level's HP, then scaled by GetPercentData: HP 400
	/// against a top of 1000 gives 0.4 before scaling.
	/// </summary>
	private void SetHP()
	{
		float HP = BaseData.Instance.GetHP(BaseId);
		float NextLevelHP = BaseData.Instance.GetNextLevelHP(BaseId);
		float StepTopLevelHP = BaseData.Instance.GetStepTopLevelHP(BaseId);
		
		float greenPercent = (HP/StepTopLevelHP);
		float NextLevelPercent = (NextLevelHP/StepTopLevelHP);
		
		int realHP = (int)Mathf.Round(HP);
		this.HP.Text = ""+realHP;
		HPProgress.SetGreenBar(DataTool.GetPercentData(BaseId, greenPercent));
		float BluePercent = DataTool.GetPercentData(BaseId, NextLevelPercent);
		HPProgress.SetBlueBar(BluePercent);
		
		// At a step's top level, the gain label compares against the first level of the next step
		// (BaseId+1) instead of the next-level value used for the bar.
		if(IDTool.IsStepTopLevelId(BaseId))
		{
			// At max level it returns before addHP and HPPos are updated; SetTextEffectPos hides
			// the labels then anyway.
			if(CurLevel>=MaxLevel){
				return;
			}
			NextLevelHP = BaseData.Instance.GetHP(BaseId+1);
		}
		int realNextHP = (int)Mathf.Round(NextLevelHP);
        addHP = realNextHP - realHP;
        HPPos = GetTextEffectPos(BluePercent, addHP);
	}
	
	private void SetAttackerPower()
	{
		float AttackHP = AttackerData.Instance.GetHP(AttackerId);	
		float AttackAttack = AttackerData.Instance.GetAttack(AttackerId);	
		float AttackSpeed = AttackerData.Instance.GetAttackSpeed(AttackerId);	
		int maxAttackerNum = BaseData.Instance.GetAttackerNum(BaseId);	
		
		float NextAttackHP = AttackerData.Instance.GetNextLevelHP(AttackerId);	
		float NextAttackAttack = AttackerData.Instance.GetNextLevelAttack(AttackerId);
		float NextAttackSpeed = AttackerData.Instance.GetNextLevelAttackSpeed(AttackerId);
		int NextMaxAttackerNum = BaseData.Instance.GetNextLevelAttackerNum(BaseId);
		
		float StepTopAttackHP = AttackerData.Instance.GetStepTopLevelHP(AttackerId);	
		float StepTopAttackAttack = AttackerData.Instance.GetStepTopLevelAttack(AttackerId);	
		float StepTopAttackSpeed = AttackerData.Instance.GetStepTopLevelAttackSpeed(AttackerId);
		int StepTopMaxAttackerNum = BaseData.Instance.GetStepTopLevelAttackerNum(BaseId);
		
		AttackAttack = this.AddSkillAttackerPower(AttackAttack);
		NextAttackAttack = this.AddSkillAttackerPower(NextAttackAttack);
		StepTopAttackAttack = this.AddSkillAttackerPower(StepTopAttackAttack);
		
		// Power = (HP/6 + attack) / attack speed * attacker count: HP 60, attack 10, speed 0.5 and
		// count 2 give (10+10)*2*2 = 80.
		float CurAttackerPower = (AttackHP/6.0f + AttackAttack) * (1/AttackSpeed) * maxAttackerNum;
		float NextAttackerPower = (NextAttackHP/6.0f + NextAttackAttack) * (1/NextAttackSpeed) * NextMaxAttackerNum;
		float StepTopAttackerPower = (StepTopAttackHP/6.0f + StepTopAttackAttack) * (1/StepTopAttackSpeed) * StepTopMaxAttackerNum;
		
		
		float greenPercent = CurAttackerPower/StepTopAttackerPower;
		float NextLevelPercent = NextAttackerPower/StepTopAttackerPower;
		int realAttackerPower = (int)Mathf.Round(CurAttackerPower);
		
		AttackerPower.Text = ""+realAttackerPower;
		AttackerPowerProgress.SetGreenBar(DataTool.GetPercentData(BaseId, greenPercent));
	    float BluePercent = DataTool.GetPercentData(BaseId, NextLevelPercent);
		AttackerPowerProgress.SetBlueBar(BluePercent);
		
		// At a step's top level the next value is recomputed from the next step's first level,
		// skill bonus included, so the label shows the real gain.
		if(IDTool.IsStepTopLevelId(BaseId))
		{
			if(CurLevel>=MaxLevel){
				return;
			}
			
			NextAttackHP = AttackerData.Instance.GetHP(AttackerId+1);	
			NextAttackAttack = this.AddSkillAttackerPower(AttackerData.Instance.GetAttack(AttackerId+1));
			NextAttackSpeed = AttackerData.Instance.GetAttackSpeed(AttackerId+1);
			NextMaxAttackerNum = BaseData.Instance.GetAttackerNum(BaseId+1);
			
			NextAttackerPower = (NextAttackHP/6.0f + NextAttackAttack) * (1/NextAttackSpeed) * NextMaxAttackerNum; 
		}
		int nextNumAttackerPower = (int)Mathf.Round(NextAttackerPower);
		addAttackerPower = nextNumAttackerPower - realAttackerPower;
		AttackerPowerPos = GetTextEffectPos(BluePercent, addAttackerPower);
		
	}
	
	private void SetMiningVolume()
	{
		// Volume is per-unit mine volume times the base's mining count, for the current, next and
		// step-top levels alike.
		float NumMiningVol = MiningData.Instance.GetMineVol(MiningId)*BaseData.Instance.GetMiningNum(BaseId);
		float NextNumMiningVol = MiningData.Instance.GetNextLevelMineVol(MiningId)*BaseData.Instance.GetNextLevelMiningNum(BaseId);
		float StepTopNumMiningVol = MiningData.Instance.GetStepTopLevelMineVol(MiningId)*BaseData.Instance.GetStepTopLevelMiningNum(BaseId);
		
		NumMiningVol = AddSkillMiningVolume(NumMiningVol);
		NextNumMiningVol = AddSkillMiningVolume(NextNumMiningVol);
		StepTopNumMiningVol = AddSkillMiningVolume(StepTopNumMiningVol);
		
		float greenPercent = (NumMiningVol/StepTopNumMiningVol);
		float NextLevelPercent = (NextNumMiningVol/StepTopNumMiningVol);
		
		int realMiningVolume = (int)Mathf.Round(NumMiningVol);
		
		MiningVolume.Text = ""+realMiningVolume;
		MiningVolumeProgress.SetGreenBar(DataTool.GetPercentData(BaseId, greenPercent));
		float BluePercent = DataTool.GetPercentData(BaseId, NextLevelPercent);
		MiningVolumeProgress.SetBlueBar(BluePercent);
		
		if(IDTool.IsStepTopLevelId(BaseId))
		{
			if(CurLevel>=MaxLevel){
				return;
			}
			// At a step's top level the gain is taken from the next step's first level.
			NextNumMiningVol = AddSkillMiningVolume(MiningData.Instance.GetMineVol(MiningId+1)*BaseData.Instance.GetMiningNum(BaseId+1));
		}
		int realNextMiningVolume = (int)Mathf.Round(NextNumMiningVol);
        addMiningVolume = realNextMiningVolume - realMiningVolume;
		MiningVolumePos = GetTextEffectPos(BluePercent, addMiningVolume);
		
		// With no gain the blue bar is hidden; a later SetBlueBar call shows it again.
		if(addMiningVolume <=0){
			MiningVolumeProgress.DisableBlueBar();
		}
			
	}
	
	#endregion
	
	/// <summary>
	/// Places one child of Heads per given position and turns it on, so Heads needs at least as
	/// many children; null or empty input leaves the heads as they are.
	/// </summary>
	private void SetGunHeads(Vector3[] gunPos){
		if(gunPos == null || gunPos.Length==0){
			return;
		}
		
        for (int i = 0; i < gunPos.Length; i++)
        {
            Heads.GetChild(i).localPosition = gunPos[i];
            Heads.GetChild(i).gameObject.SetActive(true);
        }
	}
	#region 设置升级花费数据
	
	
	/// <summary>
	/// At max level it shows the max-level part in place of the cost part; otherwise the price
	/// comes from the next level, BaseId+1.
	/// </summary>
	private void SetCostData()
	{
		if(CurLevel >= MaxLevel){
			MaxLevelPart.SetActive(true);
			NoMaxLevelPart.SetActive(false);
			return;
		}
		MaxLevelPart.SetActive(false);
		NoMaxLevelPart.SetActive(true);
		SetCostType(BaseData.Instance.GetCostType(BaseId+1));
		SetCost(BaseData.Instance.GetCostNum(BaseId+1));
	}
	
	/// <summary>
	/// 0 means gold; any other value shows the jewel sprite.
	/// </summary>
	private void SetCostType(int type){
		CostTypeInt = type;
		if(type == 0){
			// 金币
			CostType.SetSprite("golden");
		}else{
			CostType.SetSprite("jewel");
		}
	}
	
	
	private void SetCost(int cost){
		CostInt = cost;
		Cost.Text = cost.ToString();
	}
		
	#endregion
	
	/// <summary>
	/// Cancels a reset still pending from an earlier click, so rapid clicks restart the effect from
	/// the resting positions.
	/// </summary>
	private void ShowTextEffect(){
		
		CancelInvoke("SetTextEffectPos");
		SetTextEffectPos();
		ShowTextEffectItem(HPEffectText);
		ShowTextEffectItem(AttackerPowerEffectText);
		ShowTextEffectItem(MiningVolumeEffectText);
		// After the rise and fade finish, plus 0.05 s, the labels are put back in place with
		// opaque colors and the new deltas.
		Invoke("SetTextEffectPos",ShowTime+0.05f);
	}
	
	private void ShowTextEffectItem(EasyFontTextMesh e){
		// Kills tweens on both the transform and the text mesh, so the colors and position do not
		// fight earlier tweens.
		HOTween.Kill(e.transform);
		HOTween.Kill(e);
		// Rises 40 units over ShowTime from wherever the label stands now.
		Vector3 toPos = e.transform.localPosition + new Vector3(0,40,0);
		HOTween.To(e.transform,ShowTime,new TweenParms().Prop("localPosition",toPos));
		// Over the second half the green text and its shadow fade to zero alpha.
		HOTween.To(e,HalfShowTime,new TweenParms().Prop("FontColorTop",new Color(40/255.0f,249/255.0f,111/255.0f,0)).Delay(HalfShowTime));
		HOTween.To(e,HalfShowTime,new TweenParms().Prop("FontColorBottom",new Color(40/255.0f,249/255.0f,111/255.0f,0)).Delay(HalfShowTime));
		HOTween.To(e,HalfShowTime,new TweenParms().Prop("ShadowColor",new Color(0,0,0,0)).Delay(HalfShowTime));
		
	}
	
	private void SetTextEffectPos(){
		
	
		// At max level there is no next gain, so the three labels are hidden.
		if(CurLevel >= MaxLevel){
			HPEffectText.gameObject.SetActive(false);
			AttackerPowerEffectText.gameObject.SetActive(false);
			MiningVolumeEffectText.gameObject.SetActive(false);
			
		}else{
			HPEffectText.gameObject.gameObject.SetActive(true);
			AttackerPowerEffectText.gameObject.gameObject.SetActive(true);
			MiningVolumeEffectText.gameObject.gameObject.SetActive(true);
			
			SetTextPosItem(HPEffectText, addHP,HPPos); 
			SetTextPosItem(AttackerPowerEffectText, addAttackerPower,AttackerPowerPos); 
			SetTextPosItem(MiningVolumeEffectText, addMiningVolume,MiningVolumePos); 
		}
	}
	
	/// <summary>
	/// Each call restores full alpha, undoing the fade from ShowTextEffectItem.
	/// </summary>
	private void SetTextPosItem(EasyFontTextMesh e,float addValue,Vector3 pos){
		e.FontColorTop = new Color(40/255.0f,249/255.0f,111/255.0f,1);
		e.FontColorBottom = new Color(40/255.0f,249/255.0f,111/255.0f,1);
		e.ShadowColor = new Color(0,0,0,1);
        // A negative gain prints as "-" plus its absolute value; zero and positive values get "+".
        if (addValue < 0)
        {
            e.Text = "-" + Mathf.Abs(addValue);	
        }else{
			e.Text = "+"+ addValue;  	
		}
		
		e.transform.localPosition = pos;
	}
	
	/// <summary>
	/// Every stat uses HPProgress's blue bar span. x = From + (To - From) * progress + 119, then
	/// capped by GetMaxPosX: a span of 0 to 100 at 0.3 gives 149, capped to 125 for a gain of 5.
	/// </summary>
	private Vector3 GetTextEffectPos(float Progress,float addValue){
        if (Progress < 1)
        {
            float realPercent = HPProgress.BlueBarTo - HPProgress.BlueBarFrom;
            float percentX = realPercent * Progress + HPProgress.BlueBarFrom;

            return new Vector3(GetMaxPosX(119 + percentX, addValue), 0, 0);
        }
        else
        {
            // When the next level fills the bar, the label sits at a fixed x of 80.
            return new Vector3(80, 0, 0);
        }
 
	}
	
	/// <summary>
	/// Wider numbers get a lower cap on x: 100 for gains of 100 or more, 112 for gains of 10 to 99,
	/// and 125 otherwise.
	/// </summary>
	private float GetMaxPosX(float x,float value){
		if(value >= 100){
			if(x>100){
				return 100;
			}else{
				return x;
			}
		}else if(value >= 10 ){
			if(x>112){
				return 112;
			}else{
				return x;
			}
		}else{
			if(x>125){
				return 125;
			}else{
				return x;
			}	
		}
	}

	/// <summary>
	/// Checks in this order: max level, then the advance lock, then funds. Nothing is charged until
	/// every check passes.
	/// </summary>
	public void MainBaseUpgradeOnClick() 
	{	
		if(CurLevel >= MaxLevel)
		{
			return;
		}
		AudioManger.Instance.Play("ButtonClick");
        // Advancing to the next step is blocked while CanAdvanced returns non-zero; that value is
        // shown on the lock board.
        if (IDTool.IsStepTopLevelId(BaseId))
        {
            int CanAdvanced = IDTool.CanAdvanced(BaseId);
            if (CanAdvanced != 0)
            {
                LevelLock.Show(CanAdvanced, new Vector3(75, 360, 0));
                return;
            }
        }
        // If funds are short, it shows the need tip and returns without charging.
        if (CostTypeInt == 0)
        {
            if (PlayerData.Instance.GetGolden() < CostInt)
            {
                UpgradeNeedTips.Instance.Show(UpgradeNeedTips.NeedType.Golden);
                return;
            }
            PlayerData.Instance.ReduceGolden(CostInt);
        }
        else
        {
            if (PlayerData.Instance.GetJewel() < CostInt)
            {
                UpgradeNeedTips.Instance.Show(UpgradeNeedTips.NeedType.Jewel);
                return;
            }
            PlayerData.Instance.ReduceJewel(CostInt);
        }


		// This must run before UpgradeMainBaseData, so the labels float up with the gains of the
		// level just bought.
		ShowTextEffect();

        IsUpgrade = true;
		UpgradeMainBaseData(BaseId+1);
		
		// BaseId already holds the new id here, so the upgraded base is the one saved and
		// reported.
		PlayerData.Instance.SetMainBaseState(BaseId);
		
		NewAchievementCheckManage.Instance.Check(NewAchievementType.UpgradeWeaponCount,1);
        //收集事件
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Upgrade_Base,new string[]{"花费类型",CostTypeInt.ToString(),
        "花费",CostInt.ToString(),"升级到",BaseId.ToString()});
	}
	
}
