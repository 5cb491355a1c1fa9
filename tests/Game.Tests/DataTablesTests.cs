using System.Collections.Generic;
using Xunit;

// The rules that the bundled tables feed, read through the game's own reader classes.
public class DataTablesTests
{
	[Fact]
	public void ABaseAtALevelLaunchesUnitsOfThatLevelAndPricesItsNextLevel()
	{
		Host.Start();
		Host.Player();
		int car = PlayerData.Instance.GetSelectedBaseIds()[0];

		// The unit of a base carries the base's level; its stats grow with that level.
		Assert.Equal(IDTool.GetCurLevel(car), IDTool.GetCurLevel(IDTool.GetAttackerId(car)));
		Assert.True(AttackerData.Instance.GetAttack(IDTool.GetAttackerId(car + 3)) > AttackerData.Instance.GetAttack(IDTool.GetAttackerId(car)));
		Assert.True(MiningData.Instance.GetMineVol(IDTool.GetMiningId(PlayerData.Instance.GetMainBaseState())) > 0);

		// An upgrade inside a step is paid in gold, read at the next level's id.
		Assert.Equal(0, BaseData.Instance.GetCostType(car + 1));
		Assert.Equal(0, BaseData.Instance.GetCostWeaponType(car + 1));
		// The advance from a step top is paid in jewels and a spare base of the step below, once the game level allows it.
		int top = IDTool.GetStepTopLevelIdByStep(car, 1);
		Assert.Equal(1, BaseData.Instance.GetCostType(top + 1));
		int material = BaseData.Instance.GetCostWeaponType(top + 1);
		Assert.Equal(IDTool.GetWeaponType(car), IDTool.GetWeaponType(material));
		Assert.Equal(IDTool.GetStep(top), IDTool.GetStep(material));
		Assert.Equal(9, IDTool.CanAdvanced(top));
	}

	[Fact]
	public void HardModeReadsItsOwnWavesOfShieldedEnemies()
	{
		Host.Start();
		Host.Player();
		int level = 2;

		PlayerData.Instance.GameModel = PlayerData.PlayGameModel.Normal;
		int waves = LevelData.Instance.GetWaveCount(level);
		List<LevelData.WaveInfo> normal = LevelData.Instance.GetWaveInfo(level, 1);
		int enemy = int.Parse(EnemyFormationData.Instance.GetFormation(normal[0].FormatIndex));

		PlayerData.Instance.GameModel = PlayerData.PlayGameModel.Difficult;
		List<LevelData.WaveInfo> hard = LevelData.Instance.GetWaveInfo(level, 1);
		int shielded = int.Parse(EnemyFormationData.Instance.GetFormation(hard[0].FormatIndex));

		Assert.Equal(waves, LevelData.Instance.GetWaveCount(level));
		Assert.False(IDTool.IsShield(enemy));
		Assert.True(IDTool.IsShield(shielded));
		Assert.Equal(enemy, IDTool.GetNotShieldID(shielded));
		Assert.True(float.Parse(AttackerData.Instance.GetShiedScale(enemy)) > 0);
		Assert.True(LevelData.Instance.GetWaveInterval(level, 1) > 0);
		PlayerData.Instance.GameModel = PlayerData.PlayGameModel.Normal;
	}

	[Fact]
	public void DrawsFollowThePoolWeightsAndEveryTenthGoldDrawUsesTheSpecialPool()
	{
		Host.Start();
		Host.Player();
		UnityEngine.Random.seed = 7;
		for (int draw = 1; draw <= 20; draw++)
		{
			int row = GiftPoolManage.Instance.GetGLGift();
			Assert.Equal(draw % 10 == 0 ? "GLSpecial" : "GLCommon", LotteryData.Instance.GetGiftClass(row));
			AssertPrizeExists(LotteryData.Instance.GetGiftId(row));
		}
		for (int draw = 1; draw <= 10; draw++)
			AssertPrizeExists(LotteryData.Instance.GetGiftId(GiftPoolManage.Instance.GetJLGift()));

		// A won level rolls one prize from each of its four award pools; a roll of id 0 gives nothing.
		List<int> gifts = GiftPoolManage.Instance.GetGiftListByLevel(1);
		Assert.InRange(gifts.Count, 1, 4);
		gifts.ForEach(AssertPrizeExists);
	}

	static void AssertPrizeExists(int id)
	{
		Assert.NotEqual(0, id);
		if (IDTool.IsDebris(id))
			Assert.True(WreckageData.Instance.GetTargetNum(id) > 0 && BaseData.Instance.GetPackageSprite(WreckageData.Instance.GetBaseId(id)) != "");
		else
			Assert.NotEqual("", BaseData.Instance.GetPackageSprite(id));
	}

	[Fact]
	public void AnEventAdvancesTheAchievementsOfItsGroupInTheListOfThePhase()
	{
		Host.Start();
		Host.Player();
		NewAchievementCheckManage check = NewAchievementCheckManage.Instance;

		// Beginner phase: the beginner row and the first challenge row of the group count.
		check.Check(NewAchievementType.FirstCreatCarBase, 1);
		check.Check(NewAchievementType.CrossGameLevel, 1);
		Assert.Equal(1f, PlayerData.Instance.GetXinShouState(1));
		Assert.Equal(1f, PlayerData.Instance.GetTiaoZhanState(1));
		Assert.Equal(0f, PlayerData.Instance.GetMeiRiState(0));

		// Daily phase: the template's first daily id belongs to that group, so its slot counts too.
		PlayerData.Instance.SetNewAchieveState("MeiRi");
		check.Check(NewAchievementType.CrossGameLevel, 1);
		Assert.Equal(2f, PlayerData.Instance.GetTiaoZhanState(1));
		Assert.Equal(1f, PlayerData.Instance.GetMeiRiState(0));

		// A claim counts toward the category bonus of rows 99-101.
		check.Check(NewAchievementType.FinishAllMeiRiAchieve, 1);
		Assert.Equal(1, PlayerData.Instance.GetAllFinishState((int)NewAchievementCheckType.MeiRi));
	}
}
