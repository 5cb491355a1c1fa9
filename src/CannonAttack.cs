/*
 * Drives one base cannon turret. A target point passed to Fire makes the head turn toward it over
 * several frames, then fire a shell with a recoil animation, then cool down. Update acts as the
 * state machine: Brotate runs UpdateRotate, which raises ISCanFire when the turn ends; ISCanFire
 * starts MoveTo and sets BCooldown; BCooldown counts Accumulativetime up to Cooldowntime. SetData
 * must run first, because it caches the head transform, the Base script and the original local
 * position. CannonManager reads BCooldown and calls Fire and ResetCooldown.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class CannonAttack : MonoBehaviour {

	private GameObject CooldownObj;
	private tk2dClippedSprite Cooldowntk2dClippedSprite;
	private Vector3 CooldownPos; 

	/// <summary>
	/// 头部transform
	/// </summary>
	private Transform HeadTransform;

	public enum CannonState //炮台状态
	{
		Automatic, //自动
		Manual	   //手动
	}

	/// <summary>
	/// 当前状态
	/// </summary>
	public CannonState CurState;

	/// <summary>
	/// 是否允许转动
	/// </summary>
	bool Brotate;

	/// <summary>
	/// 旋转角度
	/// </summary>
	private float Angle;

	/// <summary>
	/// 旋转速度
	/// </summary>
	float AngleSpeed=300;

	/// <summary>
	/// 累积角度
	/// </summary>
	private float AccumulativeAngle;

	/// <summary>
	/// 是否允许发射
	/// </summary>
	bool ISCanFire;

	/// <summary>
	/// 目标
	/// </summary>
	Vector3 TargetPos;

	/// <summary>
	/// 处于冷却状态
	/// </summary>
	[HideInInspector]
	public bool BCooldown;

	/// <summary>
	/// 冷却时间
	/// </summary>
	[HideInInspector]
	public float Cooldowntime=2;

	/// <summary>
	/// 累计时间
	/// </summary>
	private float Accumulativetime;

	/// <summary>
	/// 射击速度怕
	/// </summary>
	int Speed=800;

	GameObject MapObj;
	
	/// <summary>
	/// 初始伤害
	/// </summary>
	[HideInInspector]
	public float Damage=50;
	
	/// <summary>
	/// 炮弹原来位置
	/// </summary>
	private Vector3 OrigPos;

	Base BaseScript;

	/// <summary>
	/// Loads attack and cooldown for baseId from BaseData and sets the manager-wide switch time to
	/// twice the cooldown, so a 2 s cooldown gives 4 s. The owning Base is found two parents up.
	/// </summary>
	public void SetData(int baseId)
	{
		MapObj = GameObject.Find ("GameMap");
		Damage = BaseData.Instance.GetAttack (baseId);
		Cooldowntime = BaseData.Instance.GetCDTime (baseId);
		CannonManager.Instacne.StateSwtichTime = 2 * Cooldowntime;

		BaseScript = transform.parent.parent.GetComponent<Base>();
		HeadTransform = transform;
		HeadTransform.up=Vector3.up;
		ISCanFire=false;
		Brotate=false;
		OrigPos = HeadTransform.localPosition;
		CurState = CannonState.Automatic;
		BCooldown = false;

		AddSkillAttribute ();
	}
	
	/// <summary>
	/// 冷却
	/// </summary>
	/// <returns><c>true</c>, if down was cooled, <c>false</c> otherwise.</returns>
	public bool IsAttack()
	{ 
		// True only when the turret is not cooling down, not turning, and the manager's
		// IsAutomaticle flag is set.
		if(!BCooldown&&!Brotate&&CannonManager.Instacne.IsAutomaticle)
			return true;
		return false;
	} 

	/// <summary>
	/// 技能加成
	/// </summary>
	void AddSkillAttribute()
	{
		int[] IdArray =  PlayerData.Instance.GetSkillState();
		// Slot 4 of the player's skill array supplies this damage bonus. At level 0 nothing is
		// added.
		if(IDTool.GetCurLevel(IdArray[4]) == 0)
			return;
		float Additiveamount=SkillData.Instance.GetAttriValue(IdArray[4]);
		Damage += Additiveamount;
	}

	void Update()
	{   
		if(Brotate)
		{
			UpdateRotate ();
		}
		if(ISCanFire)
		{ 
			ISCanFire=false;
			BCooldown=true;
			StartCoroutine(MoveTo());
		}
		// The cooldown ends on the first frame after Accumulativetime reaches Cooldowntime, and
		// the counter then restarts from 0.
		if(BCooldown)
		{
			if(Accumulativetime < Cooldowntime)
			     Accumulativetime += Time.deltaTime;
			else{
				Accumulativetime = 0;
				BCooldown = false; 
			}

		} 
	}

	public void ResetCooldown()
	{
		BCooldown = false;
		Accumulativetime = 0;
	}

	/// <summary>
	/// 发射
	/// </summary>
	/// <returns>The to.</returns>
	IEnumerator MoveTo()
	{   
		yield return new WaitForSeconds(0.1f);
		AudioManger.Instance.Play("Cannon");
		// Recoil pushes the head 10 units back against its facing, measured in the parent's local
		// space so it can be added to OrigPos. It springs back after another 0.1 s.
		Vector3 Dir=HeadTransform.parent.transform.InverseTransformDirection(transform.up);
		Vector3 ToPos = OrigPos-Dir*10;
		HOTween.To(HeadTransform,0.2f,new TweenParms().Prop("localPosition",ToPos).Ease(EaseType.EaseOutSine)); 
		// The shell spawns at the head's first child, and the muzzle effect appears 5 units
		// further along that child's up axis.
		BulletPool.Instace.PlaceCanonBullet(BaseScript.BaseId,TargetPos,HeadTransform.GetChild(0).position, this);

		ExplosionPool.Instances.PlaceGunEyeEffect(HeadTransform.GetChild(0).position+(HeadTransform.GetChild(0).up*5), HeadTransform.GetChild(0).up, "CannonQianYan");
		 
		yield return new WaitForSeconds(0.1f);
		HOTween.To(HeadTransform,0.6f,new TweenParms().Prop("localPosition",OrigPos).Ease(EaseType.EaseOutQuint));
	}

	/// <summary>
	/// 开火
	/// </summary>
	public void Fire(Vector3 ScrenSpacePos)
	{     
		if(MapObj == null)
			MapObj = GameObject.Find ("GameMap");

		// The point is converted into GameMap local space and flattened to z 0. The turn speed is
		// reset to 150 before GetAngle, so its sign starts positive on every shot.
		TargetPos = MapObj.transform.InverseTransformPoint(ScrenSpacePos);
		#region 博会
		TargetPos.z=0;
		AccumulativeAngle=0;
		AngleSpeed=150;
		GetAngle();
		Brotate=true; 
		#endregion
	}
	
	/// <summary>
	/// 获取当前角度
	/// </summary>
	/// <returns>The angle.</returns>
	private float GetAngle()
	{
		// Produces a signed turn from -180 to 180 degrees and makes AngleSpeed negative for
		// clockwise turns. For example, with the head facing up and the target straight right, the
		// cross product's z is -1, so Angle_360 returns 270. That becomes -90, and AngleSpeed
		// becomes -150.
		Vector3 Temp=TargetPos-HeadTransform.position;
		Temp.z=0;
		Temp.Normalize();
		Angle=Angle_360(HeadTransform.up,Temp);
		if(Angle>180)
			Angle = Angle - 360;
		if(Angle < 0)
			AngleSpeed = -AngleSpeed;
		return Angle;
	}

	private void UpdateRotate()
	{  
		// The head rotates frame by frame until the accumulated angle reaches the wanted one. Any
		// overshoot from the last frame is removed by snapping up straight at the target before
		// firing is allowed.
		if(Mathf.Abs(AccumulativeAngle) < Mathf.Abs(Angle))
		{
			AccumulativeAngle+=AngleSpeed*Time.deltaTime;
			HeadTransform.Rotate(Vector3.forward*AngleSpeed*Time.deltaTime);
		}else{
			
			Vector3 CurTempPos = TargetPos;
			Vector3 Temp=CurTempPos-HeadTransform.position;
			Temp.z=0;
			Temp.Normalize();
			HeadTransform.up=Temp;
			ISCanFire=true;  
			Brotate=false;
		}
	}

	/// <summary>
	/// 用以获取两个向量的夹角 
	/// </summary>
	/// <returns>The angle_360.</returns>
	/// <param name="from_">From_.</param>
	/// <param name="to_">To_.</param>
	private float Angle_360(Vector3 from_, Vector3 to_)
	{
		// A positive z on the cross product means a counterclockwise turn, which widens
		// Vector3.Angle's 0 to 180 result to 0 to 360.
		if(Vector3.Cross(from_,to_).z>0)
		{ 
			return Vector3.Angle(from_,to_); 
		}
		else
		{ 
			return 360-Vector3.Angle(from_,to_); 
		}
	}
}
