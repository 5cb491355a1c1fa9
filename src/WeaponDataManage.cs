/*
 * Builds and holds the weapon entries under ItemContainer and coordinates selection across them.
 * InitWeaponData must run first, because every other method walks the array it fills, and each
 * entry reaches back here through the weaponDataManage reference it assigns.
 */
using UnityEngine;

public class WeaponDataManage : MonoBehaviour {
	public LevelLockBoard WeaponLock;
	
	public UpgradeInfo UpgradeInfoBox;
	
	public Transform ItemContainer;
	
	WeaponItem[] weaponItems;
	
	/// <summary>
	/// baseIds needs at least one entry per child of ItemContainer. An entry whose current level is
	/// 0 is locked, and flag selects the first entry.
	/// </summary>
	public void InitWeaponData(int[] baseIds,bool flag){
		
		weaponItems = new WeaponItem[ItemContainer.childCount];
		
		for(int i=0;i<weaponItems.Length;i++){
			weaponItems[i] = ItemContainer.GetChild(i).GetComponent<WeaponItem>();
			weaponItems[i].InitWeaponItem(baseIds[i]);
			weaponItems[i].weaponDataManage = this;
			weaponItems[i].upgrageInfo = UpgradeInfoBox;
			weaponItems[i].BaseIndex = i;
			
			if(IDTool.GetCurLevel(baseIds[i])==0){
				weaponItems[i].LockWeaponItem();
			}else{
				weaponItems[i].UnlockWeaponItem();
			}
		}
		
		if(flag)SelectWeaponItem(0);
	}
	
	public void SelectWeaponItem(int index){
		
		UnSelectAllWeaponItem();
		
		weaponItems[index].SelectWeaponItem();
	}
	
	public void UnSelectAllWeaponItem(){
		
		int[] selectedBaseIds = PlayerData.Instance.GetSelectedBaseIds();
		
		for(int i=0;i<weaponItems.Length;i++){
			weaponItems[i].UnSelectWeaponItem();
			
			// Locked entries are reset to the base id at the same index in the player's selected
			// ids.
			if(IDTool.GetCurLevel(weaponItems[i].BaseId) == 0){
				weaponItems[i].InitWeaponItem(selectedBaseIds[i]);
			}
		}
	}
	
	public void UpgradeWeaponItem(int OldbaseId){
		for(int i=0;i<weaponItems.Length;i++){
			if(weaponItems[i].BaseId == OldbaseId){
				weaponItems[i].UpgradeWeaponItem();
				break;
			}
		}
	}
	
	public void ChangeSelectedWeaponItem(int oldBaseId,int newBaseId){
		for(int i=0;i<weaponItems.Length;i++){
			if(weaponItems[i].BaseId==oldBaseId){
				weaponItems[i].InitWeaponItem(newBaseId);
				break;
			}
		}
	}

}
