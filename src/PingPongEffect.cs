using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Attention pulse on a lobby button that has something new. Show(count) swells the button and
/// back count times, and repeats that burst every RepeatTime seconds until Stop.
/// </summary>
public class PingPongEffect : MonoBehaviour
{
	public float PulseTime = 0.15f;
	public float RepeatTime = 2f;
	public Vector3 PulseScale = new Vector3(1.2f, 1.2f, 1);

	private int PulseCount;

	public void Show(int count)
	{
		Stop();
		PulseCount = count;
		InvokeRepeating("Pulse", 0, RepeatTime);
	}

	private void Pulse()
	{
		// Two yoyo loops make one pulse: out to PulseScale and back to 1.
		HOTween.To(transform, PulseTime, new TweenParms().Prop("localScale", PulseScale).Loops(PulseCount * 2, LoopType.Yoyo).Ease(EaseType.Linear));
	}

	public void Stop()
	{
		CancelInvoke("Pulse");
		HOTween.Kill(transform);
		transform.localScale = new Vector3(1, 1, 1);
	}
}
