// Stands in for the Facebook.Unity SDK: init succeeds; the player is signed out unless the host names a user (FB.StandInUserId); graph reads give that user's name and picture and empty lists; app requests answer cancelled.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}

	public interface IGraphResult : IResult
	{
		IDictionary<string, object> ResultDictionary { get; }
	}

	public interface ILoginResult : IResult { }

	public interface IAppRequestResult : IResult { }

	class Result : IGraphResult, ILoginResult, IAppRequestResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public string RawResult { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; }
	}

	public class AccessToken
	{
		public string TokenString { get; private set; }
		public string UserId { get; private set; }
		static AccessToken current;
		static SdkCallbacks session;
		public static AccessToken CurrentAccessToken { get { return session != null ? current : null; } }

		internal static void SignIn(string userId)
		{
			current = userId == null ? null : new AccessToken { UserId = userId, TokenString = "standin-" + userId };
			session = SdkCallbacks.Session;
		}
	}

	public static class FB
	{
		// Host: the user id a login signs in as; null leaves login cancelled.
		public static string StandInUserId;

		static SdkCallbacks initSession;
		public static bool IsInitialized { get { return initSession != null; } }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void Init(Action onInitComplete = null, Action<bool> onHideUnity = null)
		{
			SdkCallbacks.Later(() =>
			{
				initSession = SdkCallbacks.Session;
				if (onInitComplete != null) onInitComplete();
			});
		}

		public static void ActivateApp() { Debug.Log("FB ActivateApp"); }

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			Debug.Log("FB event " + logEvent + " " + valueToSum);
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<ILoginResult> callback)
		{
			SdkCallbacks.Later(() =>
			{
				AccessToken.SignIn(StandInUserId);
				var r = IsLoggedIn
					? new Result { RawResult = "{\"user_id\":\"" + StandInUserId + "\"}" }
					: new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" };
				if (callback != null) callback(r);
			});
		}

		public static void LogOut() { AccessToken.SignIn(null); }

		// The graph knows the signed-in user alone: "/me" gives its id and first name, "/me/picture" its picture's
		// address; a list (friends, requests) is empty, and a signed-out SDK reads nothing.
		public static void API(string query, HttpMethod method, Action<IGraphResult> callback)
		{
			Debug.Log("FB " + method + " " + query);
			AccessToken me = AccessToken.CurrentAccessToken;
			string path = query.Split('?')[0];
			var answer = new Dictionary<string, object> { { "data", new List<object>() } };
			if (me != null && path == "/me")
				answer = new Dictionary<string, object> { { "id", me.UserId }, { "first_name", "User" + me.UserId } };
			else if (me != null && path == "/me/picture")
				answer["data"] = new Dictionary<string, object> { { "url", "https://graph.facebook.com/" + me.UserId + "/picture?type=large" } };
			SdkCallbacks.Later(() =>
			{
				var r = new Result { RawResult = Newtonsoft.Json.JsonConvert.SerializeObject(answer), ResultDictionary = answer };
				if (callback != null) callback(r);
			});
		}

		// No dialog can be shown, so no request is sent: the answer is a cancelled dialog.
		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
			int? maxRecipients = null, string data = "", string title = "", Action<IAppRequestResult> callback = null)
		{
			Debug.Log("FB app request: " + message);
			SdkCallbacks.Later(() =>
			{
				if (callback != null) callback(new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" });
			});
		}
	}
}
