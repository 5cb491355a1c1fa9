// Stand-in for the Bmob cloud SDK (cn.bmob.*): the answers, the error and the callback type; the backend is not rebuilt, it talks to no network.
using System;
using System.Collections.Generic;

namespace cn.bmob.response
{
	public class CreateCallbackData
	{
		public string objectId;
		public string createdAt;
	}

	public class UpdateCallbackData
	{
		public string updatedAt;
	}

	public class QueryCallbackData<T>
	{
		public List<T> results = new List<T>();
	}
}

namespace cn.bmob.exception
{
	public class BmobException : Exception
	{
		public BmobException(string message) : base(message)
		{
		}
	}
}

namespace cn.bmob.http
{
	/// <summary>Answer of a request: the response, or null and the failure.</summary>
	public delegate void BmobCallback<T>(T resp, cn.bmob.exception.BmobException exception);
}
