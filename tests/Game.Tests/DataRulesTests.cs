/*
 * Checks the data layer: a table file written during the test and read through StepDataRule, the
 * meaning IDTool gives to id digits, and a player save stored as DES ciphertext and found again
 * after a restart.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class DataRulesTests
{
	class Table : StepDataRule
	{
		public Table(string file) { InitData(file); }
		public string Cell(string column, int id) { return GetProperty(column, id); }
	}

	/// <summary>
	/// Host.Start runs first, and then the resources folder is moved to persistentDataPath and the
	/// table is written under Data there. Resources.Load tries .txt first, so the path
	/// Data/TestTable finds TestTable.txt. The caller's finally block points the folder back at the
	/// bundled Resources so later tests read the real tables.
	/// </summary>
	static Table Load(string text)
	{
		Host.Start();
		EngineHost.ResourcesFolder = Path.Combine(Application.persistentDataPath, "Resources");
		Directory.CreateDirectory(EngineHost.ResourcesFolder + "/Data");
		File.WriteAllText(EngineHost.ResourcesFolder + "/Data/TestTable.txt", text);
		return new Table("Data/TestTable");
	}

	[Fact]
	public void CsvRowsAreSplitOnCarriageReturnAndReadByIdAndColumn()
	{
		Table table = Load("Id,Name,List,HPOrig,HPGV\r\n110101,car,1|2|3,500,50\r\n110106,tank,,900,10\r\n");
		try
		{
			Assert.Equal("car", table.Cell("Name", 110101));
			Assert.Equal(new[] { 1, 2, 3 }, ConvertTool.StringToAnyTypeArray<int>(table.Cell("List", 110101), '|'));
			Assert.Null(ConvertTool.StringToAnyTypeArray<int>(table.Cell("List", 110106), '|'));
			Assert.Equal("", table.Cell("Name", 999999));
			Assert.Equal(3, table.GetDataRow());

			// A stat is Orig + (level - step start) * GV, read from the step's row.
			Assert.Equal(650f, table.GetHP(110104));
			// The step top of 110102 is 110105, so 500 + (5 - 1) * 50 = 700; for 110109 the step
			// starts at 110106, giving 900 + (9 - 6) * 10 = 930.
			Assert.Equal(700f, table.GetStepTopLevelHP(110102));
			Assert.Equal(700f, table.GetNextLevelHP(110105));
			Assert.Equal(930f, table.GetHP(110109));
		}
		finally { EngineHost.ResourcesFolder = Path.Combine(System.AppContext.BaseDirectory, "Resources"); }
	}

	[Fact]
	public void IdDigitsGiveTypeStepAndLevel()
	{
		Assert.Equal(1, IDTool.GetWeaponType(111105));
		Assert.Equal(1111, IDTool.GetTotalType(111105));
		// By these values the last two digits form steps 1-5, 6-15 and 16-30: level 12 lies in
		// step 2, which starts at 06 and tops out at 15.
		Assert.Equal(111106, IDTool.GetStepId(111112));
		Assert.Equal(2, IDTool.GetStep(111112));
		Assert.Equal(111115, IDTool.GetStepTopLevelIdByStep(111112, 2));
		Assert.True(IDTool.IsStepTopLevelId(111130));
		Assert.Equal(111131, IDTool.GetNextStepId(111120));
	}

	[Fact]
	public void TheSaveIsKeptOnlyAsCiphertextAndFoundAgainOnTheNextStart()
	{
		Host.Start();
		Host.Player();
		string cipher = PlayerData.Instance.JsonDataDesStr;
		Assert.DoesNotContain("PhoneId", cipher);
		Assert.Contains("\"PhoneId\":\"test-device\"", DesCode.DecryptDES(cipher, DesCode.PassWord));
		int golden = PlayerData.Instance.GetGolden();
		PlayerData.Instance.SetGolden(golden + 25);
		PlayerData.Instance.SaveData();

		// The folder is set back after Host.Start, so the second Host.Player reads the save just
		// written; the extra 25 gold shows that it was found.
		string folder = Application.persistentDataPath;
		Host.Start();
		Application.persistentDataPath = folder;
		Host.Player();
		Assert.Equal(golden + 25, PlayerData.Instance.GetGolden());
	}
}
