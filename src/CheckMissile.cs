/*
 * Keeps a missile loaded on a weapon's launcher. After StartCheckMissie, Check runs every 2
 * seconds and places a new pooled missile under the first child whenever that fire point has no
 * children. Disabling the component stops the checks and allows StartCheckMissie to start them
 * again.
 */
using UnityEngine;

public class CheckMissile : MonoBehaviour { 
	
    public Weapon weapon;
    public WeaponMissieAttack MissiAttack;
	private int WeaponId;
	private Transform MTrans;
	private Transform FirePos;
    private Vector3 BornPos;            //死亡时的位置
	private bool IsStarte;
	private GameObject BulletPanel;

	/// <summary>
	/// 在自动攻击启用时再调用
	/// </summary>
	public void StartCheckMissie()
	{
		if (!IsStarte)
		{
			IsStarte=true;
			MTrans=transform;
			FirePos = MTrans.GetChild(0);
			WeaponId = weapon.Id;
			InvokeRepeating("Check",0,2);
		}
	}
	
	void OnDisable()
	{
		CancelInvoke("Check");
		IsStarte=false;
	}

	void Check()
	{
		if( FirePos.childCount < 1)
		{
			BulletPool.Instace.PlaceMissile(WeaponId,null,Vector3.zero,FirePos,MissiAttack);
        } 
	}
}
