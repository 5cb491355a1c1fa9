// Stand-in for 2D Toolkit UI (tk2dUIItem, tk2dUIScrollableArea, tk2dUITweenItem): presses and drags come from the host, raising the events and messages a touch would; nothing is drawn.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public event Action OnDown;
	public event Action OnRelease;
	public event Action OnClick;

	/// <summary>Gets the SendMessageOn...MethodName messages; none are sent when it is null or a name is empty.</summary>
	public GameObject sendMessageTarget;
	public string SendMessageOnDownMethodName = "";
	public string SendMessageOnReleaseMethodName = "";
	public string SendMessageOnClickMethodName = "";

	/// <summary>A whole tap: down, release, click.</summary>
	public void HostPress()
	{
		HostDown();
		HostRelease();
		Raise(OnClick, SendMessageOnClickMethodName);
	}

	/// <summary>A finger goes down on the item.</summary>
	public void HostDown()
	{
		Raise(OnDown, SendMessageOnDownMethodName);
	}

	/// <summary>The finger leaves the item (a release with no click).</summary>
	public void HostRelease()
	{
		Raise(OnRelease, SendMessageOnReleaseMethodName);
	}

	/// <summary>The code's own way to tap the item.</summary>
	public void SimulateClick()
	{
		HostPress();
	}

	private void Raise(Action e, string methodName)
	{
		if (e != null)
		{
			e();
		}
		if (sendMessageTarget != null && !string.IsNullOrEmpty(methodName))
		{
			sendMessageTarget.SendMessage(methodName);
		}
	}
}

/// <summary>A dragged list: Value is the scroll position, 0..1 of ContentLength.</summary>
public class tk2dUIScrollableArea : MonoBehaviour
{
	public event Action<tk2dUIScrollableArea> OnDown;
	public event Action<tk2dUIScrollableArea> OnRelease;

	public float ContentLength;
	private float value;

	public float Value
	{
		get { return value; }
		set { this.value = Mathf.Clamp01(value); }
	}

	/// <summary>A finger goes down on the area; drag it by setting Value, then HostRelease.</summary>
	public void HostDown()
	{
		if (OnDown != null)
		{
			OnDown(this);
		}
	}

	public void HostRelease()
	{
		if (OnRelease != null)
		{
			OnRelease(this);
		}
	}
}

/// <summary>Scales its button while pressed; nothing is drawn, so it only holds enabled.</summary>
public class tk2dUITweenItem : MonoBehaviour
{
}
