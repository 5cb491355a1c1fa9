/*
 * Drives one weapon entry in the list: it draws the weapon sprite, its gun heads and its level for
 * a base id, and tracks lock and selection state. Clicks go through WeaponItemClick, which asks
 * the owning WeaponDataManage to clear every entry before selecting this one. While IsLock is set,
 * select and unselect do nothing.
 */
using UnityEngine;

public class WeaponItem : MonoBehaviour {
	public tk2dSprite Weapon;
	public Transform Heads;
	public Transform LevelText;
	public tk2dSprite BackGround;
	public Transform YellowArrow;	
	public GameObject LockShadow;
	[HideInInspector]
	public int BaseId;
	[HideInInspector]
	public int BaseIndex;
	[HideInInspector]
	public UpgradeInfo upgrageInfo;
	[HideInInspector]
	public WeaponDataManage weaponDataManage;
	
	string AttackerId,MiningId;
	bool IsLock = true;
	bool IsSelected ;
	
	public void InitWeaponItem(int baseId){
		
		BaseId = baseId;
		
		AttackerId = BaseData.Instance.GetAttackerId(BaseId);
		MiningId =  BaseData.Instance.GetMiningId(BaseId);
		
		// With neither id set, the base's own body and heads are used. Otherwise an attacker
		// supplies body and heads, and a mining id, checked after it, replaces the body, so when
		// both are set the mining body shows with the attacker's heads.
		if(string.IsNullOrEmpty(AttackerId) && string.IsNullOrEmpty(MiningId)){
			
			SetWeapon( BaseData.Instance.GetBodySpriteName(BaseId));
			
			SetWeaponHeads(BaseData.Instance.GetGunPos(BaseId),BaseData.Instance.GetHeadSpriteName(BaseId));
			
		}else{
			
			if(!string.IsNullOrEmpty(AttackerId)){
				
				SetWeapon(AttackerData.Instance.GetAttackerBodySpriteName(int.Parse(AttackerId)));
				
				SetWeaponHeads(AttackerData.Instance.GetGunPos(int.Parse(AttackerId)),
								AttackerData.Instance.GetAttackerHeadSpriteName(int.Parse(AttackerId)));
				
			}
			
			if(!string.IsNullOrEmpty(MiningId)){
				
				SetWeapon(MiningData.Instance.GetMiningBodySpriteName(int.Parse(MiningId)));
				
			}
			
		}
			
		SetLevel(BaseId);
	}
	
	public void SetWeapon(string spriteName){
		Weapon.SetSprite(spriteName);
		// Sprites wider than 60 units are scaled down evenly to that width, so a width of 120
		// gives a scale of 0.5.
		float weaponWidth = Weapon.GetBounds().size.x;
		if(weaponWidth>60f){
			Weapon.transform.localScale = new Vector3(60f/weaponWidth,60f/weaponWidth,1f); 
		}
	}
	
	public void SetWeaponHeads(Vector3[] gunPos,string headSpriteName){
		
		// On any missing input the heads keep what they showed before. Head children beyond the
		// number of positions are hidden, so three children and two positions leave the third one
		// off.
		if(Heads == null || gunPos==null || gunPos.Length == 0 || string.IsNullOrEmpty(headSpriteName)) return;
		
		for(int i=0;i<Heads.childCount;i++){
			if(i<gunPos.Length){
				Heads.GetChild(i).localPosition = gunPos[i];
				Heads.GetChild(i).GetComponent<tk2dSprite>().SetSprite(headSpriteName);
				Heads.GetChild(i).gameObject.SetActive(true);
			}else{
				Heads.GetChild(i).gameObject.SetActive(false);
			}
		}
		
	}
	
	public void SetLevel(int baseId){
		LevelText.GetComponent<TextMesh>().text = "LV "+IDTool.GetStepLevel(baseId);
	}
	
	public void UnSelectWeaponItem(){
		
		if(IsLock)return;
		
		IsSelected = false;
		transform.collider.enabled = true;
		
		BackGround.SetSprite("weapon_choose_board");
		

	}
	
	public void SelectWeaponItem(){
		
		if(IsLock)return;
		
		IsSelected = true;
		// With its collider off, a selected entry takes no clicks until UnSelectWeaponItem turns
		// the collider back on.
		transform.collider.enabled = false;
		
		BackGround.SetSprite("weapon_selecting_board");
		
		YellowArrow.localPosition = new Vector3(-123f,transform.localPosition.y) ;
		YellowArrow.gameObject.SetActive(true);
		
		
		PlayerData.Instance.SetUpgradeLockState(BaseIndex,1);
	}
	
	public void LockWeaponItem(){
		
		IsLock = true;
		IsSelected = false;
		
		BackGround.SetSprite("weapon_choose_board");
		
		LockShadow.SetActive(true);
	}
	
	public void UnlockWeaponItem(){
		
		if(!IsLock)return ;
		
		IsLock = false;
		
		IsSelected = false;
		
		LockShadow.SetActive(false);
		
		transform.collider.enabled = true;
		
	}
	
	public void UpgradeWeaponItem(){
		InitWeaponItem(BaseId+1);
	}
	
	public void WeaponItemClick(){
		
		if(IsSelected)return ;
		
		if(IsLock){
			weaponDataManage.WeaponLock.WeaponShow(BaseId,new Vector3(-35f,transform.localPosition.y+34f,0));
			return;
		}
		
		AudioManger.Instance.Play("ButtonClick");
		
		upgrageInfo.ShowUpgradeInfo(BaseIndex);
	
		// All entries are cleared before this one is selected, because clearing also resets this
		// entry.
		weaponDataManage.UnSelectAllWeaponItem();
		
		SelectWeaponItem();
		
	}
	
}
