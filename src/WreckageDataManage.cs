/*
 * Builds the wreckage grid in the package screen and pages through it. InitWreckageData creates
 * one item slot per package limit, fills slots from PlayerData's id and count arrays, and sizes
 * the scroll area from the grid. OnEnable re-reads PlayerData and refreshes slots only when the
 * data changed. Drags and the left and right buttons all end in ChangeToPos, which tweens the
 * scroll value to a page position and then updates the arrows and page dot.
 */
using UnityEngine;
using Holoville.HOTween;
using System;

public class WreckageDataManage : MonoBehaviour
{
#region 外部赋值
	public tk2dUIScrollableArea ScrollableArea;
	public Transform WreckageContainer;
	public GameObject Left;
	public GameObject Right;
	public Transform PagePoint;
#endregion
	
#region 内部变量
	
	#region Private
	private int WreckageCount;
	private WreckageItem[] WreckageItemArray;
	/// <summary>
	/// Cached copies of PlayerData's wreckage ids and per-id counts, matched by index. Null means
	/// no wreckage, and CheckAndRefreshWreckage compares fresh data against these.
	/// </summary>
	private int[] WreckageIdArray = null;
	private int[] WreckageIdNumArray = null;

	private PackageWreckageDataManage PackageWreckageScript;
	private Grid grid;
	
	/// <summary>
	/// Scroll values at press and at release, compared to decide whether a drag turns the page.
	/// </summary>
	private float DownPosValue;
	private float ReleasePosValue;
	
	/// <summary>
	/// Set by LeftBtn and RightBtn and cleared when the tween ends, so repeated button presses
	/// cannot stack tweens. Drags do not check it.
	/// </summary>
	private bool IsChangeing = false;
	private Vector3 FirstItemPos = new Vector3(-225, 160, 0);
	#endregion
	
	#region Public
	/// <summary>
	/// Public so HOTween can tween it by name; each update copies it into the scroll value.
	/// </summary>
	[HideInInspector] public float origValue;
	#endregion
	
#endregion

#region 组件对象



#endregion

#region 类生命周期及系统调用
	
	public void InitWreckageData(PackageWreckageDataManage packageWreckageScript)
	{
		this.PackageWreckageScript = packageWreckageScript;
		WreckageIdArray = PlayerData.Instance.GetWreckageState();
		WreckageIdNumArray = PlayerData.Instance.GetWreckageNumState();
		WreckageCount = PlayerData.Instance.GetPackageLimitNum();
		WreckageItemArray = new WreckageItem[WreckageCount];
		
		UnityEngine.Object objPrefab = Resources.Load("UIScene/Package/WreckageItem");
		for (int i = 0; i < WreckageCount; i++)
		{
			Transform item = ((GameObject)Instantiate(objPrefab)).transform;
			item.parent = this.WreckageContainer;
			item.name = "WreckageItem" + i;
			item.localPosition = FirstItemPos;
			WreckageItemArray[i] = item.GetComponent<WreckageItem>();
			WreckageItemArray[i].WreckageScript = this;
			
			// Slots past the end of the data, or every slot when there is no data, are left as the
			// prefab made them.
			if(WreckageIdArray != null && i < WreckageIdArray.Length)
			{
				WreckageItemArray[i].SetWreckage(WreckageIdArray[i],WreckageIdNumArray[i]);
			}
		}
		
		grid = this.WreckageContainer.GetComponent<Grid>();
		grid.ApplySortEffect();
		if (WreckageCount > grid.EachPageItemNum)
		{
			// The content spans every page but the first. With cellWidth 150, 4 columns per page
			// and 3 pages, it is 150 * 4 * 2 = 1200. One page or less needs no scrolling.
			ScrollableArea.ContentLength = (grid.cellWidth * (grid.EachPageItemWidthNum * (grid.PageCount - 1)));
		}
		else
		{
			ScrollableArea.ContentLength = 0f;
		}
		
	}
	
	void OnEnable()
	{
		ScrollableArea.OnRelease += PackageOnRelease;
		ScrollableArea.OnDown += PackageOnDown;
		
		// Picks up changes made to the wreckage data while this screen was hidden.
		CheckAndRefreshWreckage();		
	}
	
	void OnDisable()
	{
		ScrollableArea.OnRelease -= PackageOnRelease;
		ScrollableArea.OnDown -= PackageOnDown;
	}
	
	private void PackageOnDown(tk2dUIScrollableArea scrollableArea)
	{
		DownPosValue = scrollableArea.Value;
	}

	private void PackageOnRelease(tk2dUIScrollableArea scrollableArea)
	{
		ReleasePosValue = scrollableArea.Value;
		
		// An unchanged value means a tap, so no tween starts.
		if(DownPosValue == ReleasePosValue)
		{
			return;
		}
			
		if(DownPosValue > ReleasePosValue)
		{
			// A page is 1/(PageCount - 1) of the scroll range, and a drag must exceed
			// 1/(2*(PageCount + 1)) to turn it. With 3 pages these are 0.5 and 0.125, so a drag
			// from 0.5 to 0.3 goes to 0, and a drag from 0.5 to 0.45 snaps back to 0.5. The step
			// is taken from the press value, so a long drag still moves one page.
			if(DownPosValue - ReleasePosValue > 1f/(2*(grid.PageCount+1)))
			{
				ChangeToPos(DownPosValue - 1f/(grid.PageCount - 1));
			}
			else
			{
				ChangeToPos(DownPosValue);
			}
		}		
		else if(ReleasePosValue - DownPosValue > 1f/(2*(grid.PageCount+1)))
		{
			ChangeToPos(DownPosValue + 1f/(grid.PageCount - 1));
		}
		else
		{
			ChangeToPos(DownPosValue);
		}
	}
	
	private void ChangeToPos(float value)
	{
		origValue = ScrollableArea.Value;
		
		// Tweens from the current scroll value to the target over 0.2 seconds.
		HOTween.To(this,0.2f,new TweenParms().Prop("origValue", value).
			OnUpdate(ChangeAnim).OnComplete(ChangeAnimEnd));
	}
	
	private void ChangeAnim()
	{
		ScrollableArea.Value = origValue;
	}
	
	private void ChangeAnimEnd()
	{
		IsChangeing = false;
		// Each arrow hides near its end of the scroll range.
		Left.SetActive(ScrollableArea.Value > 0.01f);
		Right.SetActive(ScrollableArea.Value < 1f );
		
		int count = 0;
		if(ScrollableArea.Value < 0.01f)
		{
			count = 0;
		}
		else
		{
			// The page is the first i where the value is less than 0.01 above i's page position.
			// With 3 pages, 0.5 gives 1 and 1.0 gives 2. The dot moves 20 units per page.
			for (int i = 1 ; i < grid.PageCount ; i++)
			{
				if(ScrollableArea.Value - i*1f/(grid.PageCount - 1) < 0.01f)
				{
					count = i;
					break;
				}
			}
		}
		PagePoint.localPosition = new Vector3(count * 20,0);
	}
	
	public void LeftBtn()
	{
		if(IsChangeing)
		{
			return;	
		}
		IsChangeing = true;
		ChangeToPos(ScrollableArea.Value - 1f/(grid.PageCount - 1));
	}
	
	public void RightBtn()
	{
		if(IsChangeing)
		{
			return;		
		}
		IsChangeing = true;
		ChangeToPos(ScrollableArea.Value + 1f/(grid.PageCount-1));
	}
	
	public void ResetState()
	{
		// Jumps to the first page without a tween and leaves the arrows as they were.
		ScrollableArea.Value = 0f;
		PagePoint.localPosition = Vector3.zero;
	}
	
	private void CheckAndRefreshWreckage()
	{
		bool isNeedRefresh = false;
		int[] tempArray = PlayerData.Instance.GetWreckageState();
		int[] tempNumArray = PlayerData.Instance.GetWreckageNumState();
		// A refresh is needed when only one side is null, the lengths differ, or any id or count
		// differs at the same index.
		if(tempArray == null && WreckageIdArray == null)
		{
			isNeedRefresh = false;
		}
		else if(tempArray == null && WreckageIdArray != null || tempArray != null && WreckageIdArray == null)
		{
			isNeedRefresh = true;
		}
		else if(tempArray.Length != WreckageIdArray.Length)
		{
			isNeedRefresh = true;
		}
		else //长度一致
		{
			for (int i = 0; i < tempArray.Length; i++) 
			{
				if(tempArray[i] != WreckageIdArray[i])
				{
					isNeedRefresh = true;
					break;
				}
				
				if(tempNumArray[i] != WreckageIdNumArray[i])
				{
					isNeedRefresh = true;
					break;
				}
			}
		}
		
		if(isNeedRefresh == false)
		{
			return;	
		}
		

		WreckageIdArray = tempArray;
		WreckageIdNumArray = tempNumArray;
		
		// Every slot is rewritten: slots with data get the new id and count, and the rest are
		// emptied.
		for (int i = 0; i < WreckageCount; i++)
		{
			if(WreckageIdArray == null)
			{
				WreckageItemArray[i].ChangeToEmptyState();
				continue;
			}
			
			if(i < WreckageIdArray.Length)
			{
				WreckageItemArray[i].SetWreckage(WreckageIdArray[i],WreckageIdNumArray[i]);
			}
			else
			{
				WreckageItemArray[i].ChangeToEmptyState();
			}
		}
	}

	public ObjectDetailBox ClickToShowDetail(ObjectDetailType type, int objId)
	{
		// Forwards to the package script passed to InitWreckageData, so that method must run
		// first.
		return PackageWreckageScript.ClickToShowDetail(type, objId);
	}
#endregion

#region 其他方法



#endregion

}
