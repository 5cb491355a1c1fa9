/*
 * Scrolls four cloud sprites downward at 20 units per second. Each cloud starts at a random height
 * and shows one of four random sprites. Once a cloud drops below y -1450, it gets a new random
 * sprite and re-enters above 1450, keeping its x. With a full pass of about 2900 units, a cloud
 * wraps roughly every 145 seconds.
 */
using UnityEngine;

public class GameCloud : MonoBehaviour
{

	public SpriteRenderer Cloud1;
	public SpriteRenderer Cloud2;
	public SpriteRenderer Cloud3;
	public SpriteRenderer Cloud4;

	public Sprite SpriteCloud1;
	public Sprite SpriteCloud2;
	public Sprite SpriteCloud3;
	public Sprite SpriteCloud4;

	private Sprite CurCloud;

	private Vector3 SpeedVec3 = new Vector3 (0, -20f, 0);

	// Use this for initialization
	void Start ()
	{
		SetRandCloud (Cloud1);
		SetRandCloud (Cloud2);
		SetRandCloud (Cloud3);
		SetRandCloud (Cloud4);
		SetRanStartPos (Cloud1);
		SetRanStartPos (Cloud2);
		SetRanStartPos (Cloud3);
		SetRanStartPos (Cloud4);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Translate moves along each cloud's own axes, so down means the cloud's local down.
		Cloud1.transform.Translate (SpeedVec3 * Time.deltaTime);
		Cloud2.transform.Translate (SpeedVec3 * Time.deltaTime);
		Cloud3.transform.Translate (SpeedVec3 * Time.deltaTime);
		Cloud4.transform.Translate (SpeedVec3 * Time.deltaTime);

		if (Cloud1.transform.localPosition.y < -1450) {
			SetRandCloud (Cloud1);
			SetRandPos (Cloud1);
		}
		if (Cloud2.transform.localPosition.y < -1450) {
			SetRandCloud (Cloud2);
			SetRandPos (Cloud2);
		}
		if (Cloud3.transform.localPosition.y < -1450) {
			SetRandCloud (Cloud3);
			SetRandPos (Cloud3);
		}
		if (Cloud4.transform.localPosition.y < -1450) {
			SetRandCloud (Cloud4);
			SetRandPos (Cloud4);
		}

	}

	private void SetRanStartPos(SpriteRenderer Cloud){
		Cloud.gameObject.SetActive(true);
		Vector3 Temp = Cloud.transform.localPosition;
		// Random.value is in [0,1], so clouds start anywhere in y -800 to 800.
		Temp.y = -800 + Random.value * 1600;
		Cloud.transform.localPosition = Temp;
	}

	private void SetRandPos(SpriteRenderer Cloud){
		Vector3 Temp = Cloud.transform.localPosition;
		// The re-entry height is 1450 to 1550, which staggers clouds that wrap on the same frame.
		Temp.y = 1450 + Random.value * 100;
		Cloud.transform.localPosition = Temp;
	}

	private void SetRandCloud(SpriteRenderer Cloud){
		float Temp = Random.value;
		float Per = 0.25f;
		string CloudName = string.Empty;
		// Each sprite covers a quarter of the range, so 0.6 picks SpriteCloud3. Random.value can
		// return exactly 1.0, which matches no branch, and then the sprite last stored in CurCloud
		// is reused.
		if(Temp <Per){
			CurCloud = SpriteCloud1;
		}else if(Temp < 2 * Per){
			CurCloud = SpriteCloud2;
		}else if(Temp < 3 * Per){
			CurCloud = SpriteCloud3;
		}else if(Temp < 4 * Per){
			CurCloud = SpriteCloud4;
		}
		Cloud.sprite = CurCloud;
	}
}
