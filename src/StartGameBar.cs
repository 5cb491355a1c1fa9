/*
 * Plays the level banner at the start and end of a level. StartGameAction writes the current level
 * number, spaces the DI and Guan pieces to fit it, and runs IEStartAction. EndGameAction runs the
 * same coroutine for the end. The coroutine drops the Board in from above with a bounce, holds it,
 * and slides it off downward. It then either launches enemies and the base manager at the start,
 * or opens the score box at the end. A lost game skips the banner and opens the score box at once.
 * Particle and level effects are timed with Invoke alongside the board.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class StartGameBar : MonoBehaviour {
    public GameObject Board;
    public tk2dTextMesh TextLabel;
    public GameObject Back;
    public Transform DI;
    public Transform Guan;
    public Transform LevelEffect;
    public GameObject Start;
    public GameObject End;

    public void StartGameAction() {
        PublicSceneObject.IsReceiveAndroidBackKeyEvent = false;

        Start.SetActive(true);
        End.SetActive(false);

        int level = PlayerData.Instance.GetCurrentLevel();
        TextLabel.text = level.ToString();
        TextLabel.Commit();

        // Two-digit levels (10 and up) push the pieces out to ±115 instead of ±86, which leaves
        // room for the wider number.
        if (level > 9) {
            DI.localPosition = new Vector3(-115, 0, 0);
            Guan.localPosition = new Vector3(115, 0, 0);
        }
        else {
            DI.localPosition = new Vector3(-86, 0, 0);
            Guan.localPosition = new Vector3(86, 0, 0);
        }
        StartCoroutine(IEStartAction(true, false));
    }

    public void EndGameAction(bool isWin) {
        PublicSceneObject.IsReceiveAndroidBackKeyEvent = false;

        Start.SetActive(false);
        End.SetActive(true);

        StartCoroutine(IEStartAction(false, isWin));
    }


    IEnumerator IEStartAction(bool isStart, bool isWin) {
        
        // On a loss the score box opens immediately and the banner and effects are never shown.
        if (!isStart && !isWin) {
            FindObjectOfType<GameUIControl>().ShowScoreBox(isWin);
            yield break;
        }

        // Timed from the coroutine start: particles play at 0.1 s and the level effect at 0.6 s,
        // just as the 0.6 s drop ends.
        Invoke("ShowParticleEffect", 0.1f);
        Invoke("ShowLevelEffect", 0.6f);

        Board.SetActive(true);
        Back.SetActive(true);
        Board.transform.position = new Vector3(0, 750, 0);
        HOTween.To(Board.transform, 0.6f, new TweenParms().
            Prop("position", Vector3.zero).
            Ease(EaseType.EaseOutBounce));

        // Timeline: the drop ends at 0.6 s, the board is held until 2 s, the 0.4 s exit runs, and
        // the board is hidden at 2.5 s.
        yield return new WaitForSeconds(2f);

        HOTween.To(Board.transform, 0.4f, new TweenParms().
            Prop("position", new Vector3(0, -750, 0)));

        yield return new WaitForSeconds(0.5f);

        Back.SetActive(false);
        Board.SetActive(false);

        if (isStart) {
            FindObjectOfType<EnemyControl>().LaunchEnemy();
            FindObjectOfType<CreatBaseManage>().Launch();
        }
        else {
            FindObjectOfType<GameUIControl>().ShowScoreBox(isWin);
        }
    }

    void ShowParticleEffect() {
        LevelEffect.FindChild("GK").GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// Shows the kaishi1 and kaishi2 children for 1.1 s; the children are found by name, so
    /// renaming them breaks this and HideLevelEffect.
    /// </summary>
    void ShowLevelEffect() {
        LevelEffect.FindChild("kaishi1").gameObject.SetActive(true);
        LevelEffect.FindChild("kaishi2").gameObject.SetActive(true);
        Invoke("HideLevelEffect", 1.1f);
    }

    void HideLevelEffect() {
        LevelEffect.FindChild("kaishi1").gameObject.SetActive(false);
        LevelEffect.FindChild("kaishi2").gameObject.SetActive(false);
    }

}
