/*
 * Fills the level-select panel for the player's current level: number, stars for the active mode,
 * boss and enemy previews, possible gifts, description and hard-mode lock. SetData is the single
 * refresh path; InitData and both mode buttons set PlayerData's GameModel first and then call it,
 * so stars follow the chosen mode. StartPos, ItemWidth and ItemScale are shared layout values
 * rewritten by the boss and gift sections, and BossNumber carries the boss count from SetBossType
 * into enemy placement. Hard mode needs the player past the unlock level and three normal-mode
 * stars here; the same test drives the lock icon and the refusal tip.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class SelectLevelDataManage : MonoBehaviour
{
    public tk2dTextMesh LevelText;//关卡数
    public Transform Di;//帝
    public Transform Guan;//关
    public Transform StarsLight;
    public Transform EnemyTypeTran;
    public Transform BossTypeTran;
    public Transform GiftTypeTran;
    public Transform BossTextTran;

    public GameObject LevelDescription;

    public Transform HardModelTip;

    public GameObject HardBtn;
    public GameObject CommonBtn;

    public GameObject ModelLock;

    /// <summary>
    /// Read from PlayerData on every SetData; the hard-mode gate checks this level's normal-mode
    /// stars.
    /// </summary>
    private int CurLevel;

    private float StartPos;
    private float ItemWidth;
    private float ItemScale;
    /// <summary>
    /// Written by SetBossType and read by SetEnemyType, so SetBossType must run first.
    /// </summary>
    private int BossNumber;

    #region 困难模式切换

    //困难模式按钮
    public void HardBtnOnClick()
    {
        AudioManger.Instance.ButtonClick();
        // Two gates in order: a game level at or below the unlock level shows tip 2004, otherwise
        // fewer than three normal stars shows tip 2005; either returns with the mode unchanged.
        if (PlayerData.Instance.GetGameLevel() <= UnLockLevelData.Instance.GetHardModelUnLockLevel())
        {
            string tipStr = TutorialDiaData.Instance.GetWorld(2004);
            SetHardModelTipText(tipStr);
            ShowHardModelTip();
            return;
        }
        if (PlayerData.Instance.GetGameLevelStarByLevel(CurLevel,PlayerData.PlayGameModel.Normal) < 3)
        {
            string tipStr = TutorialDiaData.Instance.GetWorld(2005);
            SetHardModelTipText(tipStr);
            ShowHardModelTip();
            return;
        }
        PlayerData.Instance.GameModel = PlayerData.PlayGameModel.Difficult;
        // SetData resets the buttons to normal lit and hard dim, so these SetBtn calls must follow
        // it.
        SetData();
        SetBtn(HardBtn, true);
        SetBtn(CommonBtn, false);
    }

    private void SetHardModelTipText(string text)
    {
        HardModelTip.GetChild(0).GetComponent<TextMesh>().text = text;
        HardModelTip.GetChild(0).GetComponent<TextLayer>().ApplyWordEffect();
    }

    private void ShowHardModelTip()
    {
        // Killing any running tween first lets a repeat click restart the popup instead of
        // stacking animations.
        HOTween.Kill(HardModelTip.transform);
        HardModelTip.gameObject.SetActive(true);
        HardModelTip.localScale=Vector3.one;
        // Grows the tip from zero to full scale over 0.5 s, then the callback chain takes over.
        HOTween.From(HardModelTip, 0.5f, new TweenParms().Prop("localScale", Vector3.zero)
                                                .Ease(EaseType.Linear)
                                                .OnComplete(ShowHardModelTipCallBack));
    }

    public void ShowHardModelTipCallBack()
    {
        // After a 3 s pause the tip shrinks over 0.5 s, so it stays up about 4 s in all.
        HOTween.To(HardModelTip, 0.5f, new TweenParms().Prop("localScale", Vector3.zero)
                                                .Ease(EaseType.Linear)
                                                .Delay(3f)
                                                .OnComplete(HideHardModelTip));
    }

    public void HideHardModelTip()
    {
         // Cancels a grow or a delayed shrink still running and closes the tip in 0.1 s before
         // deactivating it.
         HOTween.Kill(HardModelTip);
         HOTween.To(HardModelTip, 0.1f, new TweenParms().Prop("localScale", Vector3.zero)
                                                .Ease(EaseType.Linear)
                                                .OnComplete(HideHardModelTipCallBack));
    }

    private void HideHardModelTipCallBack()
    {
        HardModelTip.gameObject.SetActive(false);
    }

    public void CommonBtnOnClick()
    {
        AudioManger.Instance.ButtonClick();
        PlayerData.Instance.GameModel = PlayerData.PlayGameModel.Normal;
        SetData();
        SetBtn(CommonBtn, true);
        SetBtn(HardBtn, false);
    }
    #endregion

    public void InitData()
    {
        PlayerData.Instance.GameModel = PlayerData.PlayGameModel.Normal;
        SetData();
    }

    private void SetData()
    {
        CurLevel = PlayerData.Instance.GetCurrentLevel();
        SetLevel(CurLevel);
        SetStar(PlayerData.Instance.GetGameLevelStarByLevel(CurLevel,PlayerData.Instance.GameModel));
        // Boss layout must come before enemies, because SetEnemyType places items using
        // BossNumber.
        SetBossType(CurLevel);
        SetEnemyType(CurLevel);
        SetGiftType(CurLevel);
        SetDescription(LevelData.Instance.GetLevelDescription(CurLevel));
        SetDifficultModel(CurLevel);
        SetBtn(CommonBtn, true);
        SetBtn(HardBtn, false);
        // Any open tip is hidden without animation on refresh.
        HardModelTip.gameObject.SetActive(false);
    }

    private void SetBtn(GameObject Btn, bool IsLight)
    {
        Color color;
        if (IsLight)
        {
            // Lit buttons use full white and dim ones 60% grey, on the button and its first child;
            // only lit buttons show their second child.
            color = new Color(1, 1, 1, 1);
        }
        else
        {
            color = new Color(0.6f, 0.6f, 0.6f, 1);
        }
        Btn.GetComponent<tk2dSprite>().color = color;
        Btn.transform.GetChild(0).GetComponent<tk2dSprite>().color = color;
        if (IsLight)
        {
            Btn.transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            Btn.transform.GetChild(1).gameObject.SetActive(false);
        }
    }

    public void SetBossType(int level)
    {
        int[] Types = LevelData.Instance.GetBossType(level);
        // Without bosses both boss rows are hidden and BossNumber becomes 0, so enemy layout
        // ignores them.
        if (Types == null)
        {
            BossTextTran.gameObject.SetActive(false);
            BossTypeTran.gameObject.SetActive(false);
            BossNumber = 0;
            return;
        }
        BossTextTran.gameObject.SetActive(true);
        BossTypeTran.gameObject.SetActive(true);

        BossNumber = Types.Length;

        // Layouts exist for one or two bosses: one sits at x 220, two sit at 90 and 220, with the
        // label moved left to match.
        switch (BossNumber)
        {
            case 1:
                BossTextTran.localPosition = new Vector3(115, 55, 0);
                StartPos = 220;
                ItemWidth = 130;
                break;
            case 2:
                BossTextTran.localPosition = new Vector3(-15, 55, 0);
                StartPos = 90;
                ItemWidth = 130;
                break;

        }

        for (int i = 0; i < BossNumber; i++)
        {
            Transform item = BossTypeTran.FindChild(i.ToString());
            item.localPosition = new Vector3(StartPos + i * ItemWidth, 0, 0);
            item.gameObject.SetActive(true);

            EnemyItem itemDatas = item.GetComponent<EnemyItem>();
            string bodySprite = AttackerData.Instance.GetAttackerBodySpriteName(Types[i]);
            itemDatas.SetBodySprite(bodySprite);

            Vector3[] posList = AttackerData.Instance.GetGunPos(Types[i]);

            string gunSprite = AttackerData.Instance.GetAttackerHeadSpriteName(Types[i]);
            // The weapon type from the boss id decides which gun sprites and effects the preview
            // shows.
            int weaponType = IDTool.GetWeaponType(Types[i]);
            switch (weaponType)
            {
                case 4://自爆机
                    itemDatas.HideCenterGun();
                    itemDatas.HideLeftGun();
                    itemDatas.HideRightGun();
                    itemDatas.ShowBodyRunEffect("Enemy_ExplosionAnim");
                    break;
                case 8://空中部队首领
                    // This case reads three gun positions: index 1 for the center gun, and 0 and 2
                    // for the side guns at 0.7 scale.
                    itemDatas.BodySprite.SortingOrder = 50;
                    itemDatas.SetGunSprite(gunSprite, posList[1]);
                    itemDatas.SetLeftGunSprite(gunSprite, posList[0], 0.7f);
                    itemDatas.SetRightGunSprite(gunSprite, posList[2], 0.7f);
                    itemDatas.ShowBodyRunEffect("Enemy_BigPlane");
                    break;
                case 9://地面部队首领
                    itemDatas.HideCenterGun();
                    itemDatas.HideLeftGun();
                    itemDatas.HideRightGun();
                    break;
                case 7://空中运输机
                    itemDatas.BodySprite.SortingOrder = 50;
                    itemDatas.SetGunSprite("enemy_transport_circle", new Vector3(0, -42, 0));
                    itemDatas.SetLeftGunSprite("enemy_transport_circle", new Vector3(-31, 30, 0), 1f);
                    itemDatas.SetRightGunSprite("enemy_transport_circle", new Vector3(31, 30, 0), 1f);
                    itemDatas.ShowBodyRunEffect("enemy_transport1");
                    itemDatas.ShowFlyCenterEffect();
                    itemDatas.ShowFlyLeftRightEffect();
                    break;
                default:
                    itemDatas.SetGunSprite(gunSprite, posList[0]);
                    itemDatas.HideLeftGun();
                    itemDatas.HideRightGun();
                    itemDatas.ShowBodyRunEffect(bodySprite);
                    break;
            }
        }

        // Two boss slots exist, named "0" and "1"; those beyond BossNumber are hidden.
        for (int i = BossNumber; i < 2; i++)
        {
            BossTypeTran.FindChild(i.ToString()).gameObject.SetActive(false);
            
        }
    }

    public void SetEnemyType(int level)
    {
        int[] Types = LevelData.Instance.GetEnemyType(level);
        if (Types == null)
            LogCat.LogError("敌人类型为空");
        // Small enemies fill slots first and middle ones after, so slot numbers follow that split,
        // not the order in Types.
        List<int> smallEnemy = new List<int>();
        List<int> NomalEnemy = new List<int>();
        for (int i = 0; i < Types.Length; i++)
        {
            if (IDTool.IsMiddleEnemy(Types[i]))
            {
                NomalEnemy.Add(Types[i]);
            }
            else
            {
                smallEnemy.Add(Types[i]);
            }
        }

        // PositionTool gets both group sizes and the boss count; its list is indexed by the
        // running slot number num.
        List<Vector3> posList = PositionTool.GetPositionList(smallEnemy.Count, NomalEnemy.Count, BossNumber);
        int num = 0;
        for (int i = 0; i < smallEnemy.Count; i++)
        {
            

            Transform item = EnemyTypeTran.FindChild(num.ToString());
            item.localPosition = posList[num];
            item.gameObject.SetActive(true);

            EnemyItem itemDatas = item.GetComponent<EnemyItem>();

            // smallEnemy[i] is read, so the order of small and middle enemies in Types does not matter.
            string bodySprite = AttackerData.Instance.GetAttackerBodySpriteName(smallEnemy[i]);
            itemDatas.SetBodySprite(bodySprite);

            // Small enemies of this type get a fixed circle sprite at the center and the fly
            // effect instead of their own head sprite.
            if (IDTool.GetWeaponType(smallEnemy[i]) == 3)//空中攻击机
            {
                itemDatas.SetGunSprite("enemy_plane_circle", Vector3.zero);
                itemDatas.HideLeftGun();
                itemDatas.HideRightGun();
                itemDatas.ShowFlyCenterEffect();

            }
            else
            {
                itemDatas.SetGunSprite(AttackerData.Instance.GetAttackerHeadSpriteName(smallEnemy[i]), AttackerData.Instance.GetGunPos(smallEnemy[i])[0]);
                itemDatas.HideLeftGun();
                itemDatas.HideRightGun();
                itemDatas.ShowBodyRunEffect(bodySprite);
                
            }
            num++;
        }
        for (int i = 0; i < NomalEnemy.Count; i++)
        {
            

            Transform item = EnemyTypeTran.FindChild(num.ToString());
            item.localPosition = posList[num];
            item.gameObject.SetActive(true);

            EnemyItem itemDatas = item.GetComponent<EnemyItem>();

            string bodySprite = AttackerData.Instance.GetAttackerBodySpriteName(NomalEnemy[i]);
            itemDatas.SetBodySprite(bodySprite);

            // Middle enemies of type 3 get side circles at x -40 and 40 and the middle-plane
            // effect; no center gun is set here.
            if (IDTool.GetWeaponType(NomalEnemy[i]) == 3)//武装运输机
            {
                
                itemDatas.SetLeftGunSprite("enemy_transport_circle", new Vector3(-40, 10, 0), 1f);
                itemDatas.SetRightGunSprite("enemy_transport_circle", new Vector3(40, 10, 0), 1f);
                itemDatas.ShowBodyRunEffect("Enemy_MidPlane");
                itemDatas.ShowFlyLeftRightEffect();

            }
            else
            {
                // Here NomalEnemy[i] is read, so this does not rely on the ordering of Types.
                itemDatas.SetGunSprite(AttackerData.Instance.GetAttackerHeadSpriteName(NomalEnemy[i]), AttackerData.Instance.GetGunPos(NomalEnemy[i])[0]);
                itemDatas.HideLeftGun();
                itemDatas.HideRightGun();
                itemDatas.ShowBodyRunEffect(bodySprite);

            }
            num++;
        }

        // Six enemy slots exist; the two groups together fill exactly Types.Length of them, so
        // every slot from there up is hidden.
        for (int i = Types.Length; i < 6; i++)
        {
            EnemyTypeTran.FindChild(i.ToString()).gameObject.SetActive(false);

        }
    }

    public void SetGiftType(int level)
    {
        int[] Types = LevelData.Instance.GetGiftType(level);
        if (Types == null )
        {
            GiftTypeTran.gameObject.SetActive(false);
            return;
        }
        GiftTypeTran.gameObject.SetActive(true);

        // Each layout centres the row at x 0: three gifts sit at -150, 0, 150; five run from -230
        // to 230 in steps of 115 at scale 0.7.
        switch (Types.Length)
        {
            case 5:
                StartPos = -230;
                ItemWidth = 115;
                ItemScale = 0.7f;
                break;
            case 4:
                StartPos = -195;
                ItemWidth = 130;
                ItemScale = 0.8f;
                break;
            case 3:
                StartPos = -150;
                ItemWidth = 150;
                ItemScale = 0.8f;
                break;
            case 2:
                StartPos = -75;
                ItemWidth = 150;
                ItemScale = 0.8f;
                break;
            case 1:
                StartPos = 0;
                ItemWidth = 150;
                ItemScale = 0.8f;
                break; 
        }

        for (int i = 0; i < Types.Length; i++)
        {
            Transform item = GiftTypeTran.FindChild("GiftItem" + i);
            item.gameObject.SetActive(true);
            item.transform.localScale = new Vector3(ItemScale, ItemScale, 1);

            // Only x changes; each item keeps its y.
            item.localPosition = new Vector3(StartPos + i * ItemWidth, item.localPosition.y, 0);
            GiftItemData ItemDatas=item.GetComponent<GiftItemData>();
            if (IDTool.IsDebris(Types[i]))
            {
                ItemDatas.SetGiftSprite(WreckageData.Instance.GetWreckageSprite(Types[i]));
                ItemDatas.SetStar(IDTool.GetStep(WreckageData.Instance.GetBaseId(Types[i])));
            }
            else
            {
                ItemDatas.SetGiftSprite(BaseData.Instance.GetPackageSprite(Types[i]));
                ItemDatas.SetStar(IDTool.GetStep(Types[i]));       
            }
        }
        // Five gift slots exist; those past the list are hidden.
        for (int i = Types.Length; i < 5; i++)
        {
            GiftTypeTran.FindChild("GiftItem" + i).gameObject.SetActive(false);
        }
    }

    public void SetDifficultModel(int level)
    {
        // Uses the same two conditions as HardBtnOnClick for the given level; failing either shows
        // the lock.
        if (PlayerData.Instance.GetGameLevel() <= UnLockLevelData.Instance.GetHardModelUnLockLevel() || PlayerData.Instance.GetGameLevelStarByLevel(level,PlayerData.PlayGameModel.Normal) < 3)
        ModelLock.SetActive(true);
        else
        ModelLock.SetActive(false);
    }


    public void SetDescription(string des)
    {
        LevelDescription.GetComponent<TextMesh>().text = des;
        LevelDescription.GetComponent<TextLayer>().ApplyWordEffect();
    }

    public void SetLevel(int level)
    {
        LevelText.text = level.ToString();
        // One-digit levels place the two side labels at x -65 and 65; longer numbers use -75 and
        // 75.
        if (level < 10)
        {
            Di.localPosition = new Vector3(-65, 0);
            Guan.localPosition = new Vector3(65, 0);
        }
        else
        {
            Di.localPosition = new Vector3(-75, 0);
            Guan.localPosition = new Vector3(75, 0);
        }
    }

    public void SetStar(int num)
    {
        // All stars are cleared first, so a lower count after a mode switch drops the earlier
        // stars; then the first num children are lit.
        foreach (Transform trans in StarsLight)
        {
            trans.gameObject.SetActive(false);
        }
        for(int i=0;i<num;i++)
        {
            StarsLight.GetChild(i).gameObject.SetActive(true);
        }
    }
}
