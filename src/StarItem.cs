/*
 * One star row of a result screen. It writes a description line and a percent line, and reapplies
 * the TextLayer word effect and TextOutline after every text change. SetPercentWithEffect counts
 * the percent up from 0 with HOTween and redraws the text on each update, while the progress bar
 * and particles are handed to their own components.
 */
using UnityEngine;
using Holoville.HOTween;

public class StarItem : MonoBehaviour {
    public GameObject ContentText;
    public GameObject PercentText;
    public TaskProgressBar ProgressBar;
    public GameObject LightStar;
    public ParticleSystem StarPS;

    private float ShowTime = 1.2f;
    [HideInInspector]
    public int origPercent;

    public void SetContent(string des) {
        ContentText.GetComponent<TextMesh>().text = des;
        ContentText.GetComponent<TextLayer>().ApplyWordEffect();
        ContentText.GetComponent<TextOutline>().ApplyTextOutline();
    }

    /// <summary>
    /// The percent is a fraction, so 0.734 gives a target of 73. origPercent is tweened by its
    /// field name as a string, so renaming it breaks the tween.
    /// </summary>
    public void SetPercentWithEffect(float percent) {
        origPercent = 0;
        HOTween.To(this, ShowTime, new TweenParms().
            Prop("origPercent", Mathf.RoundToInt(percent * 100)).OnUpdate(ChangePercentTextAnimation));
    }

    void ChangePercentTextAnimation() {
        PercentText.GetComponent<TextMesh>().text = origPercent + "%";
        PercentText.GetComponent<TextLayer>().ApplyWordEffect();
        PercentText.GetComponent<TextOutline>().ApplyTextOutline();
    }

    /// <summary>
    /// Writes to the same PercentText that the count-up animation overwrites.
    /// </summary>
    public void SetDescription(string des) {
        PercentText.GetComponent<TextMesh>().text = des;
        PercentText.GetComponent<TextLayer>().ApplyWordEffect();
        PercentText.GetComponent<TextOutline>().ApplyTextOutline();
    }

    public void SetProgressWithEffect(float percent) {
        ProgressBar.SetPercentWithEffect(percent);
    }

    public void ShowParticleEffect() {
        StarPS.Play();
    }
}
