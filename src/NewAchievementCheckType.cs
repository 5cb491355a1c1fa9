// CheckType column of NewAchievementData: which achievement list a row belongs to.
public enum NewAchievementCheckType
{
	XinShou = 1,	// beginner
	TiaoZhan = 2,	// challenge
	MeiRi = 3,		// daily
	AllFinish = 4	// bonus for finishing every achievement of one list (rows 99-101)
}
