/*
 * One row of the award list holds a type string and an amount string and shows the matching sprite
 * and label. A type of "Jewel" means jewels, and any other type means gold. Clicking the row
 * credits the player and slides the row off to x=800. The row then hides itself and asks its
 * AwardDataManage to lay out the list again. SetAwardType must run before SetAwardNum because the
 * label text depends on the stored type.
 */
using UnityEngine;
using Holoville.HOTween;

public class AwardItem : MonoBehaviour {
	public GameObject AwardDesc;
	public GameObject AwardNum;
	public tk2dSprite AwardType;
	
	private string AwardTypeStr;
	private string AwardNumStr;
	[HideInInspector]
	public AwardDataManage awardDataManage;
	
	/// <summary>
	/// This position is passed to ReFreshAwardData to tell it which row left the list.
	/// </summary>
	private int Index;
	private int AwardId;
	[HideInInspector]
	public bool CanGetAwardOnClick = true;
	[HideInInspector]
	public float ShowTime = 0.4f;

	public void SetAwardDesc(string desc)
	{
		AwardDesc.GetComponent<TextMesh>().text = desc + "！";
		AwardDesc.GetComponent<TextLayer>().ApplyWordEffect();
	}
	
	public string GetAwardNum()
	{
		return AwardNumStr;
	}
	
	/// <summary>
	/// The stored type chooses the prefix for the label, so SetAwardType has to be called first.
	/// </summary>
	public void SetAwardNum(string num)
	{
		AwardNumStr = num;
		if(AwardTypeStr.CompareTo("Jewel")==0)
		{
			AwardNum.GetComponent<TextMesh>().text = "宝石x" + num;
			AwardNum.GetComponent<TextLayer>().ApplyWordEffect();
		}
		else
		{
			AwardNum.GetComponent<TextMesh>().text = "金币x" + num;
			AwardNum.GetComponent<TextLayer>().ApplyWordEffect();
		}
	}
	
	public string GetAwardType()
	{
		return AwardTypeStr;
	}
	
	public void SetAwardType(string type)
	{
		AwardTypeStr = type;
		if(type.CompareTo("Jewel")==0)
		{
			AwardType.SetSprite("jewel");
		}
		else
		{
			AwardType.SetSprite("golden");
		}	
	}
	
	public void SetIndex(int index)
	{
		Index = index;
	}
	
	public int GetAwardId()
	{
		return AwardId;
	}
	
	public void SetAwardId(int id)
	{
		AwardId = id;
	}
	
	public void GetAwardOnClick()
	{
		AudioManger.Instance.Play("ButtonClick");
		if(!CanGetAwardOnClick)
		{
			return;
		}
		CanGetAwardOnClick = false;
		
		// AwardNumStr must be a decimal integer string, because int.Parse throws otherwise.
		if(AwardTypeStr.CompareTo("Jewel")==0)
		{
			PlayerData.Instance.AddJewelByGame(int.Parse(AwardNumStr));
		}
		else
		{
			PlayerData.Instance.AddGoldenByGame(int.Parse(AwardNumStr));
		}
		// The row slides to x=800 over ShowTime (0.4s by default) and keeps its y position.
		HOTween.To(transform, ShowTime, 
			new TweenParms()
                                .Prop("localPosition", 
                                      new Vector3(800, transform.localPosition.y, 0))
				.OnComplete(ReFreshAwardItem));
	}
	
	/// <summary>
	/// Clearing the flag again lets the row be reused, and hiding it before ReFreshAwardData keeps
	/// it out of the recount.
	/// </summary>
	private void ReFreshAwardItem()
	{
		CanGetAwardOnClick = true;
		gameObject.SetActive(false);
		awardDataManage.ReFreshAwardData(Index);
	}
}
