// Stand-in for the Bmob cloud SDK (cn.bmob.*): the cloud's tables, kept in a JSON file under Application.persistentDataPath and seeded from BmobSeed.json; the backend is not rebuilt, it talks to no network.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace cn.bmob.tools
{
	/// <summary>The cloud's tables: table name to rows; a row is column to text.</summary>
	public class BmobTables : Dictionary<string, List<Dictionary<string, string>>>
	{
		public const string FileName = "BmobCloud.json";

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, FileName); }
		}

		/// <summary>The saved tables, or on first use the seed (saved at once).</summary>
		public static BmobTables Load()
		{
			if (File.Exists(FilePath))
				return JsonSerializer.Deserialize<BmobTables>(File.ReadAllText(FilePath));
			BmobTables tables = Seed();
			tables.Save();
			return tables;
		}

		public void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			JsonSerializerOptions options = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
			File.WriteAllText(FilePath, JsonSerializer.Serialize(this, options));
		}

		public List<Dictionary<string, string>> Rows(string table)
		{
			List<Dictionary<string, string>> rows;
			if (!TryGetValue(table, out rows))
				this[table] = rows = new List<Dictionary<string, string>>();
			return rows;
		}

		public Dictionary<string, string> Row(string table, string objectId)
		{
			return Rows(table).Find(r => r.GetValueOrDefault("objectId") == objectId);
		}

		public static string NewObjectId()
		{
			const string chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
			char[] id = new char[8];
			for (int i = 0; i < id.Length; i++)
				id[i] = chars[System.Random.Shared.Next(chars.Length)];
			return new string(id);
		}

		public static string Now()
		{
			return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}

		/// <summary>Reads the embedded BmobSeed.json. A value {"$resource": "Data/X"} is the text of that bundled TextAsset.</summary>
		static BmobTables Seed()
		{
			BmobTables tables = new BmobTables();
			using (Stream seed = typeof(BmobTables).Assembly.GetManifestResourceStream("BmobSeed.json"))
			{
				foreach (KeyValuePair<string, JsonNode> table in JsonNode.Parse(seed).AsObject())
				{
					List<Dictionary<string, string>> rows = tables.Rows(table.Key);
					foreach (JsonNode row in table.Value.AsArray())
					{
						Dictionary<string, string> fields = new Dictionary<string, string>();
						foreach (KeyValuePair<string, JsonNode> field in row.AsObject())
						{
							JsonObject resource = field.Value as JsonObject;
							fields[field.Key] = resource != null
								? ((TextAsset)Resources.Load((string)resource["$resource"])).text
								: (string)field.Value;
						}
						rows.Add(fields);
					}
				}
			}
			return tables;
		}
	}
}
