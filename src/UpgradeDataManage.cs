/*
 * Keeps the upgrade screen's weapon list, main base panel and upgrade info in step with the
 * player's selected bases and writes selection changes back to PlayerData.
 */
using UnityEngine;

public class UpgradeDataManage : MonoBehaviour {
	
	public WeaponDataManage Weapon;
	public UpgradeInfo UpgradeInfoBox;
	public MainBaseInfo MainBaseInfoBox;
	

	private int MainBaseId;
	private int[] BaseSelectedIds;
	
	public void InitUpgradeData()
	{
		MainBaseId = PlayerData.Instance.GetMainBaseState();
		BaseSelectedIds = PlayerData.Instance.GetSelectedBaseIds();
		
		Weapon.InitWeaponData(BaseSelectedIds,true);
	
		
		MainBaseInfoBox.InitMainBaseData(MainBaseId);
		
		UpgradeInfoBox.InitUpgradeInfo(0);
		// Gives the info box a link back here for its upgrade and change calls.
		UpgradeInfoBox.upgradeDataManage = this;
	}

	public void ShowUpgradeBox(int baseId){
		int index = PlayerData.Instance.GetSameTypeBaseIndex(baseId);
		
		Weapon.SelectWeaponItem(index);
	}
	
	public void UpgradeBase(int OldbaseId){
		
		Weapon.UpgradeWeaponItem(OldbaseId);
		// The upgraded base replaces the old one in the selection as OldbaseId+1.
		PlayerData.Instance.SetSelectedBaseId(OldbaseId,OldbaseId+1);

		
	}
	
	public void ChangeSelectedBase(int oldBaseId,int newBaseId){
		
		Weapon.ChangeSelectedWeaponItem(oldBaseId,newBaseId);	
		PlayerData.Instance.SetSelectedBaseId(oldBaseId,newBaseId);			
	}
	
	
	void OnEnable(){
		CheckAndRefresh();
	}
	
	/// <summary>
	/// Relies on InitUpgradeData having filled the cached array. It rebuilds the list and refreshes
	/// the info only if some selected id differs from the cached one.
	/// </summary>
	private void CheckAndRefresh(){
		bool IsChange = false;
		int[] BaseSelectedIds = PlayerData.Instance.GetSelectedBaseIds();
		for(int i = 0 ; i < BaseSelectedIds.Length ; i ++){
			if(BaseSelectedIds[i] != this.BaseSelectedIds[i]){
				IsChange = true;
				break;
			}
		}
		if(!IsChange){
			return;
		}
		this.BaseSelectedIds = BaseSelectedIds;
		Weapon.InitWeaponData(BaseSelectedIds,false);
		UpgradeInfoBox.RefreshUpgradeInfo();
	}
}
