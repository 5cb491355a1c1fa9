// Stand-in for the Bmob cloud SDK (cn.bmob.*): table objects, the field reader/writer and the query; the backend is not rebuilt, it talks to no network.
using System.Collections.Generic;

namespace cn.bmob.io
{
	/// <summary>A row of a cloud table; the game's subclasses put and read their own fields.</summary>
	public class BmobTable
	{
		public string objectId { set; get; }
		public string createdAt { set; get; }

		public virtual void write(BmobOutput output, bool all)
		{
		}

		public virtual void readFields(BmobInput input)
		{
			objectId = input.getString("objectId");
			createdAt = input.getString("createdAt");
		}
	}

	/// <summary>A row of the _User table.</summary>
	public class BmobUser : BmobTable
	{
		public static BmobUser CurrentUser { internal set; get; }

		public string username { set; get; }
		public string password { set; get; }
		public string email { set; get; }
		public string sessionToken { set; get; }

		public override void write(BmobOutput output, bool all)
		{
			base.write(output, all);
			output.Put("username", username);
			output.Put("password", password);
			output.Put("email", email);
		}

		public override void readFields(BmobInput input)
		{
			base.readFields(input);
			username = input.getString("username");
			email = input.getString("email");
			sessionToken = input.getString("sessionToken");
		}
	}

	/// <summary>Collects the fields a row's write() puts. A null value is not sent.</summary>
	public class BmobOutput
	{
		internal readonly Dictionary<string, string> Fields = new Dictionary<string, string>();

		public void Put(string name, string value)
		{
			if (value != null)
				Fields[name] = value;
		}
	}

	/// <summary>The fields of a stored row, as readFields() sees them.</summary>
	public class BmobInput
	{
		private readonly Dictionary<string, string> fields;

		internal BmobInput(Dictionary<string, string> fields)
		{
			this.fields = fields;
		}

		public string getString(string name)
		{
			string value;
			return fields.TryGetValue(name, out value) ? value : null;
		}
	}

	/// <summary>Conditions of a Find: every column must equal its value.</summary>
	public class BmobQuery
	{
		internal readonly Dictionary<string, string> Equal = new Dictionary<string, string>();

		public void WhereEqualTo(string column, object value)
		{
			Equal[column] = value == null ? null : value.ToString();
		}
	}
}
