/// <summary>
/// The event an achievement counts. Each value is the Group column of that achievement's rows in
/// NewAchievementData, and must stay below 38 (NewAchievementCheckManage's group count).
/// </summary>
public enum NewAchievementType
{
	CrossGameLevel = 0,
	GetGameLevelStar = 1,
	First3StarGameLevel = 2,
	Star0CrossGameLevel = 3,
	CrossGameLevelFail = 4,
	Cross10NormalGameLevel = 5,
	Cross10DiffGameLevel = 6,
	CrossDiffGameLevelCount = 7,
	KillEnemyCount = 8,
	AllKillCount = 9,
	KillBomberEnemyCount = 10,
	KillBossEnemyCount = 11,
	KillSelfExplosionEnemyCount = 12,
	KillTransportEnemyCount = 13,
	RebornCount = 14,
	FirstCreatCarBase = 15,
	Creat6Base = 16,
	Car5Level = 17,
	Tank5Level = 18,
	Plane5Level = 19,
	Weapon2Step = 20,
	LaserStep = 21,
	UpgradeWeaponCount = 22,
	UpgradeSkill = 23,
	GetGolden = 24,
	SpentGold = 25,
	BuyJewel = 26,
	SpentJewel = 27,
	GetEnergyCount = 28,
	GetStepWreckage = 29,
	GetStepEnergyObj = 30,
	GoldenLotteryCount = 31,
	JewelLotteryCount = 32,
	Meiri3StarCount = 33,
	FinishAllXinShouAchieve = 34,
	FinishAllTiaoZhanAchieve = 35,
	FinishAllMeiRiAchieve = 36
}
