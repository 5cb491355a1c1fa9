/*
 * One dialog speaker panel: it swaps the actor sprite by name and sets the line's TextMesh text,
 * then reapplies the TextLayer word effect.
 */
using UnityEngine;


public class StoryDialogItem : MonoBehaviour {
    public tk2dSprite ActorSprite;
    public GameObject DialogContent;

    public void SetActorSprite(string name) {
        ActorSprite.SetSprite(name);
    }

    public void SetDialogContent(string content) {
        DialogContent.GetComponent<TextMesh>().text = content;
        DialogContent.GetComponent<TextLayer>().ApplyWordEffect();
    }
}
