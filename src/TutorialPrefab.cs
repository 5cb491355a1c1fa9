/*
 * Holds the overlay objects that Tutorial.SetChild copies into each tutorial.
 */
using UnityEngine;

public class TutorialPrefab : MonoBehaviour
{
    public GameObject Finger;
    public GameObject ClickBox;
    public GameObject BackBox;
    public GameObject FocusBox;
    public TutorialDialogue Dialogue;
}
