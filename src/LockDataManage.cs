/*
 * Fills a lock notice with text looked up by id from TutorialDiaData, choosing the id by whether
 * skills or the lottery are locked.
 */
using UnityEngine;

public class LockDataManage : MonoBehaviour {
    public enum LockType
    {
        LockSkill,
        LockLottery
    }
    public GameObject DescText;
    public void SetDescText(LockType type)
    {
        // Any value outside the two cases leaves the text empty.
        string result = string.Empty;
        switch (type)
        {
            case LockType.LockSkill:
                result = TutorialDiaData.Instance.GetWorld(2202);
                break;
            case LockType.LockLottery:
                result = TutorialDiaData.Instance.GetWorld(2201);
                break;
        }
        DescText.GetComponent<EasyFontTextMesh>().Text = result;
    }
}
