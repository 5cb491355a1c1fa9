/*
 * Shows the tutorial's speech box. Text is looked up by id through TutorialDiaData, set on a
 * TextMesh and given its word effect, and the box can either fly in from off screen to a given
 * position or keep its place.
 */
using UnityEngine;
using Holoville.HOTween;

public class TutorialDialogue : MonoBehaviour
{
    public TextMesh Text;
    public tk2dSprite Actor; //人物

    public void SetText(float x, float y, int ID)
    {
        Vector3 Pos = new Vector3(x, y, 0.0f);
        // Starting from x = -1000 makes every SetText(x, y, id) call slide the box in over 0.6 s,
        // independent of time scale.
        transform.position = new Vector3(-1000.0f, 0.0f, 0.0f);
        HOTween.To(transform, 0.6f, new TweenParms().Prop("position", Pos).UpdateType(UpdateType.TimeScaleIndependentUpdate).Ease(EaseType.EaseInOutBack));

        SetText(TutorialDiaData.Instance.GetWorld(ID));
    }

    public void SetTextByID(int ID)
    {
        SetText(TutorialDiaData.Instance.GetWorld(ID));
    }

    public void SetText(string text)
    {
        Show();
		Text.text = text;
		Text.GetComponent<TextLayer>().ApplyWordEffect();
    }

    public void SetActor(string Acotor)
    {
        Actor.SetSprite(Acotor);
    }

    public void SetDialoguePos(Vector3 Pos)
    {
        transform.position = Pos;
    }

    /// <summary>
    /// Set Dialogue Actived
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Set Dialogue dieactived
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
