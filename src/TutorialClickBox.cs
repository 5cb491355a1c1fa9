using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Tutorial Onclick in Prefab
/// </summary>
public class TutorialClickBox : MonoBehaviour
{
    public Tutorial Tutor;

    /// <summary>
    /// Each click on the click box advances the tutorial by one step.
    /// </summary>
    public void OnClick()
    {
        Tutor.OnClick();
    }
}
