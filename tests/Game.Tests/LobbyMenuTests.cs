/*
 * Plays the lobby's menu boxes end to end. Each test opens a box by a tap or by
 * UIScene.UI.ShowBox, advances simulated time, and checks texts, the PlayerData profile and, for
 * cloud flows, rows in the local BmobTables store. Tests that start from LoadingScene seed the
 * profile or the cloud first and then enter through ToLobby. The rest set up through Host.Lobby's
 * callback.
 */
using UnityEngine;
using Xunit;

// The lobby's menu boxes: skills, achievements, daily sign-in, mail and notices, settings and audio.
public class LobbyMenuTests
{
	[Fact]
	public void ASkillRowIsUpgradedForGoldAndALockedStepTopShowsItsUnlockLevel()
	{
		// The last two digits of a state are its level: row 0's 100 becomes 101, shown as LV01,
		// and row 1 starts at level 5.
		SkillDataManage skills = SkillBox(new[] { 100, 105, 300, 400, 500, 600, 700, 800, 900, 1000, 1100, 1200 });
		Assert.Equal(12, skills.SkillItemContainer.childCount);
		// There are twelve rows of 135, and the scroll length covers the seven rows past the first
		// five: 7 × 135 = 945.
		Assert.Equal((12 - 5) * 135f, skills.ScrollableArea.ContentLength);

		Row(skills, 0).FindChild("SkillUpgradeBtn").GetComponent<tk2dUIItem>().HostPress();
		SkillItem car = Row(skills, 0).GetComponent<SkillItem>();
		Assert.Equal(900, PlayerData.Instance.GetGolden());
		Assert.Equal(101, PlayerData.Instance.GetSkillState()[0]);
		Assert.Equal("LV01", car.SkillLevelText.GetComponent<TextMesh>().text);
		Assert.Equal("战车攻击 +2", car.SkillDescText.GetComponent<TextMesh>().text);
		// The row now shows the next level's description and its cost of 200.
		Assert.Equal("200", car.Cost.GetComponent<tk2dTextMesh>().text);
		Assert.True(car.SkillLevelFront.GetChild(0).gameObject.activeSelf);

		// Level 5 is a step top; at game level 1 it stays locked until level 9 is passed.
		SkillItem locked = Row(skills, 1).GetComponent<SkillItem>();
		// A step-top row is priced in jewels. Pressing it only raises the tip that names the level
		// to pass; it spends nothing and leaves the state at 105. The tip hides again within four
		// seconds.
		Assert.Equal("jewel", locked.CostType.spriteName);
		Row(skills, 1).FindChild("SkillUpgradeBtn").GetComponent<tk2dUIItem>().HostPress();
		EngineHost.RunSeconds(0.6f);
		Assert.True(locked.UpgradeTip.gameObject.activeSelf);
		Assert.Equal("通关第9关后解锁", locked.UpgradeTipDesc.GetComponent<TextMesh>().text);
		Assert.Equal(100, PlayerData.Instance.GetJewel());
		Assert.Equal(105, PlayerData.Instance.GetSkillState()[1]);
		EngineHost.RunSeconds(4f);
		Assert.False(locked.UpgradeTip.gameObject.activeSelf);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void MusicAndSoundSwitchedOffAreSavedAndTheAudioObeysThemAndTheBackKeyLeaves()
	{
		Host.Lobby();
		Assert.Equal("", Program.Tap("SettingButton"));
		EngineHost.RunSeconds(0.5f);
		SettingDataManage setting = UIScene.UI.SettingBox.GetComponent<SettingDataManage>();
		Assert.StartsWith("版本号：1.0.0", setting.InfoText.GetComponent<TextMesh>().text);
		// The music knob sits at x 92 when on and at x 168 when off.
		Assert.Equal(new Vector3(92, 0, 0), setting.MusicToggle.Toggle.localPosition);
		// Music is started by hand so that switching it off has something to stop.
		AudioManger.Instance.PlayMusic("Background");
		Assert.Contains(AudioController.HostPlaying, a => a.IsMusic && a.audioID == "Background");

		Assert.Equal("", Program.Tap("MusicToggle"));
		Assert.Equal("", Program.Tap("SoundEffectToggle"));
		EngineHost.RunSeconds(1.5f);
		Assert.False(PlayerData.Instance.GetMusicOn());
		Assert.False(PlayerData.Instance.GetSoundEffectOn());
		Assert.Equal(new Vector3(168, 0, 0), setting.MusicToggle.Toggle.localPosition);
		Assert.Empty(AudioController.HostPlaying);
		// With both switches off, neither a click nor a new music request plays anything.
		AudioManger.Instance.ButtonClick();
		AudioManger.Instance.PlayMusic("Background");
		Assert.Empty(AudioController.HostPlaying);

		// Music switched back on starts the lobby's background music again.
		Assert.Equal("", Program.Tap("MusicToggle"));
		EngineHost.RunSeconds(0.5f);
		Assert.True(PlayerData.Instance.GetMusicOn());
		Assert.Contains(AudioController.HostPlaying, a => a.IsMusic && a.audioID == "Background");

		// The back key leaves for the level map.
		Program.BackKey();
		EngineHost.RunSeconds(0.5f);
		Assert.False(UIScene.UI.SettingBox.activeSelf);
		Assert.True(UIScene.UI.LevelSelectBox.activeSelf);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void TheLastBeginnerClaimOpensTheCategoryBonusWhichStartsTheDailiesAndTheDayRollsNewOnes()
	{
		Host.Start();
		LoadingScene.Load();
		EngineHost.RunSeconds(0.7f);
		// The saved profile: nine of the ten beginner achievements claimed, the first one reached.
		PlayerData.Instance.SetXinShouAlreadyGet(new[] { 2, 3, 4, 5, 6, 7, 8, 9, 10 });
		PlayerData.Instance.SetXinShouState(1, 1f);
		PlayerData.Instance.SetAllFinishState(1, 9);
		// The profile above is written before the lobby loads, so the lobby's boxes read it on
		// entry.
		ToLobby();
		FunctionDataManage badges = UIScene.UI.LevelSelectBox.GetComponent<FunctionDataManage>();
		NewAchievementDataManage box = UIScene.UI.Achievement.GetComponent<NewAchievementDataManage>();
		UIScene.UI.ShowBox(UIControl.BoxType.Achievement);
		EngineHost.RunSeconds(0.5f);
		// The badge counts the one reached but unclaimed row. The category bonus button stays
		// hidden until all ten rows are claimed.
		Assert.Equal("1", badges.AchievementNoteNum.text);
		Assert.False(box.GetAwardBtn.activeSelf);

		Transform first = box.XinShouItemContainer.GetChild(0).FindChild("XinShou0");
		first.FindChild("GetAwardBtn").GetComponent<tk2dUIItem>().HostPress();
		NewAchievementItem item = first.GetComponent<NewAchievementItem>();
		Assert.True(item.AlreadyGetText.activeSelf);
		// The claim adds 10 jewels (100 → 110) and brings the count to 10 of 10, which shows the
		// bonus button.
		Assert.Equal(110, PlayerData.Instance.GetJewel());
		Assert.Equal("10I10", box.StateInfo.text);
		Assert.True(box.GetAwardBtn.activeSelf);

		// The beginner bonus (row 99: 50 jewels) moves the screen to today's dailies.
		box.GetAwardBtn.GetComponent<tk2dUIItem>().HostPress();
		// 50 more jewels give 160. The beginner state ends, and row 99 is kept as category 1's
		// claim. The screen moves to five daily rows, none of them done, and the badge is gone.
		Assert.Equal(160, PlayerData.Instance.GetJewel());
		Assert.False(PlayerData.Instance.GetIsXinShouState());
		Assert.Equal(99, PlayerData.Instance.GetAllFinishAlreadyGet(1));
		Assert.True(box.MeiriItemContainer.gameObject.activeSelf);
		Assert.False(box.XinShouItemContainer.gameObject.activeSelf);
		Assert.Equal(5, box.MeiriItemContainer.GetChild(0).childCount);
		Assert.Equal("0I5", box.StateInfo.text);
		Assert.False(badges.AchievementNotePoint.activeSelf);

		// The cloud session's refresh rolls one daily from each pool once a new day began (at 5:00).
		EngineHost.RunSeconds(0.3f);
		int[] ids = PlayerData.Instance.GetMeiRiAchieveIds();
		// Before 5:00 no new day has begun, so the ids stay the first of each pool. From 5:00 on,
		// each of the five ids is drawn from its own pool, and the all-finish award is one of six
		// amounts, shown after "X". The ids also reach the cloud user's PlayerData, joined by "|".
		if (System.DateTime.Now.Hour >= 5)
		{
			int[][] pools = { new[] { 14, 72, 73, 74, 75, 76, 77, 78, 79 }, new[] { 14, 24, 25, 26, 30, 31, 35, 36, 80 },
				new[] { 18, 19, 20, 58, 81, 82, 83, 84, 85 }, new[] { 58, 86, 87, 88, 89, 90, 91, 92, 93 }, new[] { 62, 63, 64, 68, 94, 95, 96, 97, 98 } };
			for (int i = 0; i < 5; i++)
				Assert.Contains(ids[i], pools[i]);
			Assert.Contains(PlayerData.Instance.GetMeiRiAllFinishAwardNum(), new[] { 5, 10, 15, 40, 60, 100 });
			Assert.Equal("X" + PlayerData.Instance.GetMeiRiAllFinishAwardNum(), box.AwardNumText.text);
			Assert.Contains("\"MeiRiAchieveId\":\"" + string.Join("|", ids) + "\"", CloudUser()["PlayerData"]);
		}
		else
			Assert.Equal(new[] { 14, 24, 18, 58, 62 }, ids);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void NoticesArePagedAtLoginAndAMailAwardIsClaimedOnceIntoTheProfile()
	{
		Host.Start();
		cn.bmob.tools.BmobTables cloud = cn.bmob.tools.BmobTables.Load();
		cloud.Rows("Notic").Add(new System.Collections.Generic.Dictionary<string, string> { { "objectId", "Nt9b3L0r" }, { "Title", "活动" }, { "Content", "周末金币翻倍。" }, { "IsUsing", "y" } });
		cloud.Save();
		LoadingScene.Load();
		EngineHost.RunSeconds(2f);
		NoticeManager notice = LoadingScene.Notice;
		// Two seconds after loading, the notice board is up on its first page, and one press turns
		// it to the notice added above.
		Assert.True(notice.gameObject.activeSelf);
		Assert.Equal("公告", notice.Title.text);
		Assert.True(notice.BackBoard.activeSelf);
		LoadingScene.NoticeButton.HostPress();
		Assert.Equal("活动", notice.Title.text);
		Assert.Equal("周末金币翻倍。", notice.Content.text);

		EMailDataManage mail = ToLobby();
		FunctionDataManage badges = UIScene.UI.LevelSelectBox.GetComponent<FunctionDataManage>();
		// Two mails come from the seed, matching the award badge count of 2.
		Assert.Equal(2, mail.NoticeItemContainer.childCount);
		Assert.Equal("2", badges.AwardNoteNum.text);
		Assert.Equal("jewel", mail.NoticeItemList[0].TypeSprite.spriteName);

		mail.NoticeItemList[0].transform.FindChild("GetBtn").GetComponent<tk2dUIItem>().HostPress();
		EngineHost.RunSeconds(1f);
		// Claiming the jewel mail adds 20 jewels (100 → 120) and drops the mail from the list. The
		// other mail moves up to y 250, and the badge falls to 1. The claimed id and the new jewel
		// total are saved to the cloud user.
		Assert.Equal(120, PlayerData.Instance.GetJewel());
		Assert.Single(mail.NoticeItemList);
		Assert.Equal("新版本说明", mail.NoticeItemList[0].Title.text);
		Assert.Equal(new Vector3(0, 250, 0), mail.NoticeItemList[0].transform.localPosition);
		Assert.Equal("1", badges.AwardNoteNum.text);
		Assert.Contains("Em3fQ8wR", CloudUser()["EMailGet"]);
		Assert.Contains("\"Jewel\":120", CloudUser()["PlayerData"]);

		// The next start on this device lists only the mail not claimed yet.
		string device = Application.persistentDataPath;
		Host.Start();
		// Host.Start resets the host, so the data path is put back to reach the same saved data.
		Application.persistentDataPath = device;
		LoadingScene.Load();
		EngineHost.RunSeconds(0.7f);
		mail = ToLobby();
		Assert.Single(mail.NoticeItemList);
		Assert.Equal("新版本说明", mail.NoticeItemList[0].Title.text);
		Assert.Equal(120, PlayerData.Instance.GetJewel());
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void TheDaysFirstLobbyEntryShowsTheSignInBoxWhoseSlotPaysOnce()
	{
		SignInDataManage sign = null;
		// Runs during Host.Lobby's set-up: it keeps the sign-in box for later and opens a loading
		// door over the scene.
		Host.Lobby(ui =>
		{
			sign = ui.SignInBox.GetComponent<SignInDataManage>();
			// The loading door over the scene, opening as it does once the lobby has loaded.
			LoadingDor door = UIScene.Wire(Host.Add<LoadingDor>("LoadingDor"));
			EngineHost.Place(door.gameObject);
			door.OpenDor();
		});
		Assert.False(UIScene.UI.SignInBox.activeSelf);
		// The box is still shut at first and is up after 3.5 s, once the door has had time to
		// open.
		EngineHost.RunSeconds(3.5f);
		Assert.True(UIScene.UI.SignInBox.activeSelf);
		SignInItem first = sign.SignInContain.GetChild(0).GetComponent<SignInItem>();
		// Slot 1 pays 500 gold and slot 7 shows a weapon. This entry counts as sign-in 1.
		Assert.Equal("SignInBox_get", first.SignInBG.spriteName);
		Assert.Equal("golden", first.CostType.spriteName);
		Assert.Equal("500", first.Cost.text);
		SignInItem last = sign.SignInContain.GetChild(6).GetComponent<SignInItem>();
		Assert.True(last.WeaponType.gameObject.activeSelf);
		Assert.Equal(BaseData.Instance.GetPackageSprite(104106), last.WeaponType.spriteName);
		Assert.Equal(1, PlayerData.Instance.GetSignInTimes());

		int golden = PlayerData.Instance.GetGolden();
		UIScene.UI.SignInBox.transform.FindChild("GetAwardBtn").GetComponent<tk2dUIItem>().HostPress();
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(golden + 500, PlayerData.Instance.GetGolden());
		Assert.False(UIScene.UI.SignInBox.activeSelf);

		// The lobby entered again the same day keeps the box shut and shows the slot as collected.
		sign.InitSignData(UIScene.UI);
		EngineHost.RunSeconds(0.5f);
		Assert.False(UIScene.UI.SignInBox.activeSelf);
		Assert.True(first.HasSignIn.activeSelf);
		Assert.Equal(1, PlayerData.Instance.GetSignInTimes());
		Assert.Empty(Debug.Errors);
	}

	// The lobby loaded after the LoadingScene, its mail box opened.
	static EMailDataManage ToLobby()
	{
		Application.LoadLevel("UIScene");
		// One frame lets the lobby scene's objects start before the mail box is shown.
		EngineHost.RunFrames(1);
		UIScene.UI.ShowBox(UIControl.BoxType.AwardBox);
		EngineHost.RunSeconds(0.5f);
		return UIScene.UI.AwardBox.GetComponent<EMailDataManage>();
	}

	static System.Collections.Generic.Dictionary<string, string> CloudUser()
	{
		return cn.bmob.tools.BmobTables.Load().Rows("_User")[0];
	}

	internal static Transform Row(SkillDataManage skills, int i)
	{
		// Rows are named NewSkillItem plus their index, and FindChild returns null when none
		// matches.
		return skills.SkillItemContainer.FindChild("NewSkillItem" + i);
	}

	// The lobby with the skills at these levels, its skill box open.
	internal static SkillDataManage SkillBox(int[] skills)
	{
		// The skill states are set in the set-up callback, before the skill box is shown and
		// builds its rows.
		Host.Lobby(ui => PlayerData.Instance.SetSkillState(skills));
		UIScene.UI.ShowBox(UIControl.BoxType.SkillBox);
		EngineHost.RunSeconds(0.5f);
		return UIScene.UI.SkillBox.GetComponent<SkillDataManage>();
	}
}
