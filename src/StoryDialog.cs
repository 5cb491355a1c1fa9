/*
 * Runs scripted dialog tied to a level and wave. ShowStoryDialog builds an id from the level and
 * wave and loads directions, text and sprite names from StoryDialogData. After the table's delay,
 * it pauses the game, switches to the dialog event layer and slides in a speaker panel for the
 * current line. DialogOnClick advances ShowIndex. After the last line, game speed resumes and the
 * event layer is reset. The tweens use time-scale-independent updates so they still run while the
 * game is paused. The collider is off while a panel animates and is re-enabled after a short
 * tween.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class StoryDialog : MonoBehaviour {
    public GameObject LeftActor;
    public GameObject RightActor;
    public GameObject SelfActor;
    public GameObject EnemyActor;

    List<int> DirectionList;
    List<string> ContentList;
    List<string> ActorList;
    float DelayTime;

    int DialogCount;
    int ShowIndex;
    StoryDialogItem DialogItem;

    float ShowBoxTime = 0.5f;

    Vector3 LeftHidePos = new Vector3(-1000, -390, 0);
    Vector3 LeftShowPos = new Vector3(40, -390, 0);
    Vector3 RightHidePos = new Vector3(1000, -390, 0);
    Vector3 RightShowPos = new Vector3(-40, -390, 0);
    bool ShowBeforeWave = true;
    BoxCollider collider;
    GameUIControl GameUIControlScript;

    /// <summary>
    /// The id packs level and wave: level 3 wave 5 gives 305, and level 3 end gives 350. Returns -1
    /// if any array is missing or the three lengths differ, and 0 when ready.
    /// </summary>
    int InitData(int level, int wave) {
        int id = level * 100 + wave;

        int[] directionArray = StoryDialogData.Instance.GetStroyDialogActorID(id);
        if (directionArray == null) {
            return -1;
        }
        DirectionList = new List<int>(directionArray);

        DelayTime = StoryDialogData.Instance.GetStoryDialogDelayTimeByDataTable(id);
        string[] contentArray = StoryDialogData.Instance.GetStoryDialogTextStr(id);
        if (contentArray == null) {
            return -1;
        }
        ContentList = new List<string>(contentArray);

        string[] actorArray = StoryDialogData.Instance.GetStoryDialogSpriteName(id);
        if (actorArray == null) {
            return -1;
        }
        ActorList = new List<string>(actorArray);

        DialogCount = ActorList.Count;

        if (ContentList.Count != DialogCount || DirectionList.Count != DialogCount) {
            return -1;
        }

        ShowIndex = 0;

        return 0;
    }

    /// <summary>
    /// The default wave 50 marks the end-of-level dialog; clearing ShowBeforeWave lets the wave-50
    /// check below pass.
    /// </summary>
    public void ShowStoryDialogGameEnd(int level, int wave = 50) {
        ShowBeforeWave = false;
        ShowStoryDialog(level, wave);
    }

    public void ShowStoryDialog(int level, int wave) {
        
        // Returns without showing anything when GetGameLevel is above GetCurrentLevel.
        if (PlayerData.Instance.GetGameLevel() > PlayerData.Instance.GetCurrentLevel()) {
            return;
        }

        if (InitData(level, wave) != 0) {
            return;
        }

        // InitData has already loaded the data, but wave-50 entries only play when this is reached
        // through ShowStoryDialogGameEnd.
        if (wave == 50 && ShowBeforeWave) {
            return;
        }


        Invoke("ShowStoryDialogDelay", DelayTime);
    }

    void ShowStoryDialogDelay() {
        
        // If the score box is already open when the delay ends, the dialog is dropped.
        if (GameUIControlScript.ScoreBox.activeSelf) {
            return;
        }
        GameUIControlScript.SetEventLayer(GameUIControl.EventLayer.DialogLayer);
        GameControl.Instance.SetTimeScale(0);
        ShowStoryDialog();
    }

    void ShowStoryDialog() {
        // Directions 0 and 2 slide SelfActor in on the left, and 1 and 3 slide EnemyActor in on
        // the right; any other value shows no panel.
        if (DirectionList[ShowIndex] == 0 || DirectionList[ShowIndex] == 2) {
            DialogItem = SelfActor.GetComponent<StoryDialogItem>();
            DialogItem.SetActorSprite(ActorList[ShowIndex]);
            DialogItem.SetDialogContent(ContentList[ShowIndex]);
            HOTween.To(SelfActor.transform, ShowBoxTime, new TweenParms().
                Prop("localPosition", LeftShowPos).
                UpdateType(UpdateType.TimeScaleIndependentUpdate).
                Ease(EaseType.EaseInOutBack).
                OnComplete(DelayClickBox));
        }
        else if (DirectionList[ShowIndex] == 1 || DirectionList[ShowIndex] == 3) {
            DialogItem = EnemyActor.GetComponent<StoryDialogItem>();
            DialogItem.SetActorSprite(ActorList[ShowIndex]);
            DialogItem.SetDialogContent(ContentList[ShowIndex]);
            HOTween.To(EnemyActor.transform, ShowBoxTime, new TweenParms().
                Prop("localPosition", RightShowPos).
                UpdateType(UpdateType.TimeScaleIndependentUpdate).
                Ease(EaseType.EaseInOutBack).
                OnComplete(DelayClickBox));
        }
    }

    /// <summary>
    /// Both panels snap back offscreen before the next line. With 3 lines, the third click makes
    /// ShowIndex 3, which equals DialogCount and ends the dialog.
    /// </summary>
    void NextStoryDialog() {
        SelfActor.transform.localPosition = LeftHidePos;
        EnemyActor.transform.localPosition = RightHidePos;

        if (ShowIndex == DialogCount) {
            GameUIControlScript.SetEventLayer(GameUIControl.EventLayer.Defaut);
            GameControl.Instance.ResumeGameSpeed();
            return;
        }

        ShowStoryDialog();
    }

    /// <summary>
    /// The collider is disabled before advancing, so one tap moves on only one line.
    /// </summary>
    void DialogOnClick() {
        AudioManger.Instance.ButtonClick();
        collider.enabled = false;
        ShowIndex++;
        NextStoryDialog();
    }

    /// <summary>
    /// The collider is fetched on every enable, but GameUIControl is looked up only until it is
    /// found.
    /// </summary>
    void OnEnable() {
        collider = GetComponent<BoxCollider>();
        if (GameUIControlScript == null) {
            GameUIControlScript = FindObjectOfType<GameUIControl>();
        }
       
        PublicSceneObject.IsReceiveAndroidBackKeyEvent = false;
    }

    void OnDisable() {
        PublicSceneObject.IsReceiveAndroidBackKeyEvent = true;
    }

    /// <summary>
    /// The 0.1 s scale tween to (1,1,1) acts as an unscaled timer that re-enables the collider when
    /// it completes.
    /// </summary>
    void DelayClickBox() {
        collider.enabled = false;
        HOTween.To(transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(1, 1, 1)).OnComplete(DelayClickBoxCallBack).UpdateType(UpdateType.TimeScaleIndependentUpdate));
    }

    void DelayClickBoxCallBack() {
        collider.enabled = true;
    }

}
