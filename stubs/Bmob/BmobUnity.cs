// Stand-in for the Bmob cloud SDK (cn.bmob.*): the BmobUnity component and its calls, doing the real work on the tables of BmobTables; the backend is not rebuilt, it talks to no network.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using cn.bmob.exception;
using cn.bmob.http;
using cn.bmob.io;
using cn.bmob.response;
using cn.bmob.tools;

namespace cn.bmob.api
{
	/// <summary>The cloud client. Every call answers at once, through its callback.</summary>
	public class BmobUnity : MonoBehaviour
	{
		/// <summary>
		/// ApplicationId is never read in this stub. The real Bmob client uses the application id
		/// to identify the app to Bmob's servers.
		/// </summary>
		public string ApplicationId;

		/// <summary>
		/// Each call here loads the whole table file from disk and saves it after a change. The
		/// real SDK instead sends the request to Bmob's servers and answers in the callback only
		/// after the network reply arrives.
		/// </summary>
		public void Create(string table, BmobTable data, BmobCallback<CreateCallbackData> callback)
		{
			BmobTables tables = BmobTables.Load();
			Dictionary<string, string> row = Written(data, true);
			row["objectId"] = BmobTables.NewObjectId();
			row["createdAt"] = BmobTables.Now();
			tables.Rows(table).Add(row);
			tables.Save();
			callback(new CreateCallbackData { objectId = row["objectId"], createdAt = row["createdAt"] }, null);
		}

		public void Find<T>(string table, BmobQuery query, BmobCallback<QueryCallbackData<T>> callback) where T : BmobTable, new()
		{
			QueryCallbackData<T> resp = new QueryCallbackData<T>();
			foreach (Dictionary<string, string> row in BmobTables.Load().Rows(table))
			{
				bool match = true;
				foreach (KeyValuePair<string, string> where in query.Equal)
					match &= row.GetValueOrDefault(where.Key) == where.Value;
				if (match)
					resp.results.Add(Read<T>(row, false));
			}
			callback(resp, null);
		}

		public void Get<T>(string table, string objectId, BmobCallback<T> callback) where T : BmobTable, new()
		{
			Dictionary<string, string> row = BmobTables.Load().Row(table, objectId);
			if (row == null)
				callback(null, new BmobException("object not found for " + objectId));
			else
				callback(Read<T>(row, false), null);
		}

		public void Signup<T>(T user, BmobCallback<T> callback) where T : BmobUser, new()
		{
			BmobTables tables = BmobTables.Load();
			if (tables.Rows("_User").Exists(r => r.GetValueOrDefault("username") == user.username))
			{
				callback(null, new BmobException("username '" + user.username + "' already taken."));
				return;
			}
			Dictionary<string, string> row = Written(user, true);
			row["objectId"] = BmobTables.NewObjectId();
			row["createdAt"] = BmobTables.Now();
			tables.Rows("_User").Add(row);
			tables.Save();
			callback(Read<T>(row, false), null);
		}

		public void Login<T>(string username, string password, BmobCallback<T> callback) where T : BmobUser, new()
		{
			BmobTables tables = BmobTables.Load();
			Dictionary<string, string> row = tables.Rows("_User").Find(r => r.GetValueOrDefault("username") == username);
			if (row == null || row.GetValueOrDefault("password") != password)
			{
				callback(null, new BmobException("username or password incorrect."));
				return;
			}
			row["sessionToken"] = Guid.NewGuid().ToString("N");
			tables.Save();
			T user = Read<T>(row, true);
			BmobUser.CurrentUser = user;
			callback(user, null);
		}

		public void UpdateUser(string objectId, BmobUser user, string sessionToken, BmobCallback<UpdateCallbackData> callback)
		{
			BmobTables tables = BmobTables.Load();
			Dictionary<string, string> row = tables.Row("_User", objectId);
			if (row == null || sessionToken == null || row.GetValueOrDefault("sessionToken") != sessionToken)
			{
				callback(null, new BmobException("invalid session token."));
				return;
			}
			foreach (KeyValuePair<string, string> field in Written(user, false))
				row[field.Key] = field.Value;
			row["updatedAt"] = BmobTables.Now();
			tables.Save();
			callback(new UpdateCallbackData { updatedAt = row["updatedAt"] }, null);
		}

		/// <summary>Cloud functions. "GetTime" answers NowTime from this machine's clock.</summary>
		public void Endpoint<T>(string name, BmobCallback<T> callback)
		{
			object answer = null;
			if (name == "GetTime")
			{
				Hashtable time = new Hashtable();
				time["NowTime"] = DateTime.Now.ToString("yyyy:MM:dd:HH:mm:ss", CultureInfo.InvariantCulture);
				answer = time;
			}
			if (answer is T)
				callback((T)answer, null);
			else
				callback(default(T), new BmobException("cloud function '" + name + "' not found."));
		}

		static Dictionary<string, string> Written(BmobTable data, bool all)
		{
			BmobOutput output = new BmobOutput();
			data.write(output, all);
			output.Fields.Remove("objectId");
			output.Fields.Remove("createdAt");
			output.Fields.Remove("updatedAt");
			output.Fields.Remove("sessionToken");
			return output.Fields;
		}

		/// <summary>A new T read from a row. The password never goes out; the session token only to Login.</summary>
		static T Read<T>(Dictionary<string, string> row, bool withToken) where T : BmobTable, new()
		{
			Dictionary<string, string> fields = new Dictionary<string, string>(row);
			fields.Remove("password");
			if (!withToken)
				fields.Remove("sessionToken");
			T item = new T();
			item.readFields(new BmobInput(fields));
			return item;
		}
	}
}
