// Stand-in for the Prime31 Facebook plugin: an in-memory Facebook with its own users, friends, scores, requests and posts.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class Facebook : P31RestKit
	{
		public static Facebook instance { get; private set; } = new Facebook ();

		// The service's data, open for tests to read.
		public FacebookFriend me = new FacebookFriend { id = "1000", name = "Robin" };
		public List<FacebookFriend> friends = new List<FacebookFriend> ();
		public Dictionary<string, long> scores = new Dictionary<string, long> ();
		public List<Dictionary<string, object>> requests = new List<Dictionary<string, object>> ();
		public List<Dictionary<string, object>> posts = new List<Dictionary<string, object>> ();
		public List<string> permissions = new List<string> ();
		public bool isSessionOpen;
		/// <summary>
		/// Set by a test: the user cancels the next logins.
		/// </summary>
		public bool refuseLogin;

		private int _lastId = 5000;

		public Facebook ()
		{
			AddFriend ("1001", "Anna");
			AddFriend ("1002", "Ben");
			AddFriend ("1003", "Chloe");
			scores ["1001"] = 12;
			scores ["1002"] = 5;
			scores ["1003"] = 20;
			AddRequest ("1001", me.id, ((int)FacebookGameRequestActionType.playlife).ToString (), "Hey! Here's a energy!");
			AddRequest ("1002", me.id, ((int)FacebookGameRequestActionType.askforlife).ToString (), "Hey! Can you send me some energies?");
		}

		/// <summary>
		/// A fresh service, logged out, with its first users, scores and requests.
		/// </summary>
		public static void Reset ()
		{
			instance = new Facebook ();
		}

		#region Calls for tests and the service itself
		public void AddFriend (string id, string name)
		{
			friends.Add (new FacebookFriend { id = id, name = name });
		}

		public void RemoveFriend (string id)
		{
			friends.RemoveAll (friend => friend.id == id);
		}

		public string AddRequest (string fromId, string toId, string data, string message)
		{
			string id = NextId ();
			requests.Add (new Dictionary<string, object> {
				{ "id", id },
				{ "from", User (fromId) },
				{ "to", User (toId) },
				{ "data", data },
				{ "message", message }
			});
			return id;
		}

		public string AddPost (string path, Dictionary<string, object> parameters)
		{
			var post = new Dictionary<string, object> (parameters);
			post ["id"] = NextId ();
			post ["path"] = path;
			posts.Add (post);
			return (string)post ["id"];
		}

		internal void OpenSession (string[] newPermissions)
		{
			isSessionOpen = true;
			foreach (string permission in newPermissions) {
				if (!permissions.Contains (permission)) {
					permissions.Add (permission);
				}
			}
		}

		internal void CloseSession ()
		{
			isSessionOpen = false;
			permissions.Clear ();
		}

		private string NextId ()
		{
			return (++_lastId).ToString ();
		}

		private Dictionary<string, object> User (string id)
		{
			FacebookFriend user = id == me.id ? me : friends.Find (friend => friend.id == id);
			return new Dictionary<string, object> { { "id", id }, { "name", user != null ? user.name : null } };
		}
		#endregion

		#region Plugin API
		public void getMe (Action<string, FacebookMeResult> completionHandler)
		{
			if (!isSessionOpen) {
				completionHandler ("No open session", null);
				return;
			}
			completionHandler (null, new FacebookMeResult { id = me.id, name = me.name });
		}

		public void getFriends (Action<string, FacebookFriendsResult> completionHandler)
		{
			if (!isSessionOpen) {
				completionHandler ("No open session", null);
				return;
			}
			var result = new FacebookFriendsResult ();
			foreach (FacebookFriend friend in friends) {
				result.data.Add (new FacebookFriend { id = friend.id, name = friend.name });
			}
			completionHandler (null, result);
		}

		public void graphRequest (string path, Action<string, object> completionHandler)
		{
			graphRequest (path, HTTPVerb.GET, null, completionHandler);
		}

		public void graphRequest (string path, HTTPVerb httpMethod, Action<string, object> completionHandler)
		{
			graphRequest (path, httpMethod, null, completionHandler);
		}

		/// <summary>
		/// Answers "{app}/scores" and "me/apprequests" (GET), "{request id}" (DELETE) and "me/{edge}" (POST).
		/// </summary>
		public void graphRequest (string path, HTTPVerb httpMethod, Dictionary<string, object> parameters, Action<string, object> completionHandler)
		{
			// Each reply here is handed over inside the call, from the in-memory data; the plugin
			// sends the request to the Graph API and the handler runs later.
			if (debugRequests) {
				Debug.LogFormat ("Facebook:graphRequest - {0} {1}", httpMethod, path);
			}
			if (!isSessionOpen) {
				completionHandler ("No open session", null);
				return;
			}

			string[] parts = path.Split ('/');
			var data = new List<object> ();
			// Any first segment counts as the app here, and scores follow the dictionary's order
			// unsorted, where Facebook's reply lists them from the highest score down.
			if (httpMethod == HTTPVerb.GET && parts.Length == 2 && parts [1] == "scores") {
				foreach (var score in scores) {
					if (score.Key == me.id || friends.Exists (friend => friend.id == score.Key)) {
						data.Add (new Dictionary<string, object> { { "user", User (score.Key) }, { "score", score.Value } });
					}
				}
			} else if (httpMethod == HTTPVerb.GET && path == "me/apprequests") {
				foreach (var request in requests) {
					if ((string)((IDictionary)request ["to"]) ["id"] == me.id) {
						data.Add (request);
					}
				}
			} else if (httpMethod == HTTPVerb.DELETE && parts.Length == 1) {
				int count = requests.RemoveAll (request => (string)request ["id"] == path);
				if (count == 0) {
					completionHandler ("Unknown object: " + path, null);
				} else {
					completionHandler (null, new Dictionary<string, object> { { "success", true } });
				}
				return;
			} else if (httpMethod == HTTPVerb.POST && parts.Length == 2 && parts [0] == "me") {
				completionHandler (null, new Dictionary<string, object> { { "id", AddPost (path, parameters ?? new Dictionary<string, object> ()) } });
				return;
			} else {
				// Any other path or verb fails here, while the plugin passes every graph request
				// on to Facebook.
				completionHandler ("Unsupported request: " + httpMethod + " " + path, null);
				return;
			}
			completionHandler (null, new Dictionary<string, object> { { "data", data } });
		}

		/// <summary>
		/// Needs a session with publish_actions; the score becomes my score for the app.
		/// </summary>
		public void postScore (int score, Action<bool> completionHandler)
		{
			bool succeed = isSessionOpen && permissions.Contains ("publish_actions");
			if (succeed) {
				scores [me.id] = score;
			}
			completionHandler (succeed);
		}

		public void postImage (byte[] image, string message, Action<string, object> completionHandler)
		{
			if (!isSessionOpen || image == null || image.Length == 0) {
				completionHandler (isSessionOpen ? "No image" : "No open session", null);
				return;
			}
			completionHandler (null, new Dictionary<string, object> { { "id", AddPost ("me/photos", new Dictionary<string, object> { { "message", message }, { "image", image } }) } });
		}

		public void postMessage (string message, Action<string, object> completionHandler)
		{
			graphRequest ("me/feed", HTTPVerb.POST, new Dictionary<string, object> { { "message", message } }, completionHandler);
		}

		public void postMessageWithLinkAndLinkToImage (string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
		{
			graphRequest ("me/feed", HTTPVerb.POST, new Dictionary<string, object> {
				{ "message", message },
				{ "link", link },
				{ "name", linkName },
				{ "picture", linkToImage },
				{ "caption", caption }
			}, completionHandler);
		}
		#endregion
	}
}
