/*
 * Connects the game to Facebook through the Prime31 plugin. Awake registers for session and
 * login-failure events; Start, or a newly opened session, loads the player's profile, reconciles
 * the friend list, then pulls scores and app requests, and the request pull repeats every five
 * minutes. Static entry points post scores, stories, images and messages. When the player is not
 * logged in or lacks publish permission, several of them store their arguments in static fields
 * and record one pending NextAction, which OnSessionOpened replays once. Profile pictures are
 * saved as JPG files under persistentDataPath, keyed by Facebook ID, and PlayerPrefs holds fetch
 * timestamps, a score that failed to post and the last celebrate-story time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using Prime31;
namespace CalriRio;

public class GameFacebookManager : MonoBehaviour
{
	/// <summary>
	/// Logout deletes the two fetch timestamps; the cached offline score and the celebrate-story
	/// time are kept.
	/// </summary>
	private const string
	PREF_LAST_FETCH_MY_PROFILE_IMAGE_DATE_TIME = "GameFacebookLastFetchMyProfileImageDateTime",
	PREF_LAST_FETCH_FRIEND_PROFILE_IMAGES_DATE_TIME = "GameFacebookLastFetchFriendProfileImagesDateTime",
	PREF_CACHED_OFFLINE_SCORE = "GameFacebookCachedOfflineScore",
	PREF_LAST_POST_CELEBRARTE_STORY_DATE_TIME = "GameFacebookLastPostCelebrateStoryDateTime";

	/// <summary>
	/// Names the deferred call that OnSessionOpened replays. Only one can be pending, so a later
	/// deferral overwrites an earlier one along with its stored arguments.
	/// </summary>
	private enum NextAction
	{
		None,
		PostScore,
		PostScoreToWall,
		PostStory,
		PostImage,
		ShowSelectFriendsAskForRequestUI
	}

	/// <summary>
	/// Set in Awake. The static methods that read _instance._debugMode or the serialized URLs
	/// dereference it, so they need an awakened instance in the scene.
	/// </summary>
	private static GameFacebookManager _instance = null;
	private static NextAction _nextAction = NextAction.None;
	/// <summary>
	/// Arguments for the pending NextAction: _tmpScore serves both score posts, _tmpStrings holds
	/// [action, object, parameters] for PostStory or [filename, title] for PostImage, and
	/// _tmpAction holds PostImage's callback.
	/// </summary>
	private static int _tmpScore = 0;
	private static string[] _tmpStrings = null;
	private static Action<string, object> _tmpAction = null;

	/// <summary>
	/// Raised after a session opens and after Logout, so listeners can redraw login-dependent UI.
	/// </summary>
	public static event UnityAction loginStatusUpdatedEvent;
	/// <summary>
	/// Raised by ShowSelectFriendsUI with the list and mode to display; with no subscriber that
	/// call does nothing.
	/// </summary>
	public static event UnityAction<List<GameFacebookPlayer>, FacebookSelectFriendMode> selectFriendsUIShownEvent;

	/// <summary>
	/// When set, each session-opened event that finds publish_actions missing shows a prompt
	/// instead of replaying the pending NextAction.
	/// </summary>
	[SerializeField] private bool _askPublishPermissionOnLogin = false;
	[SerializeField] private string _appId = "YOUR_FACEBOOK_APP_ID";
	[SerializeField] private string _iconUrl = "http://assets.studio.example/images/3dtd/3dtd_icon.png";
	[SerializeField] private string _postUrl = "http://www.studio.example/3dtd";
	/// <summary>
	/// May contain {0}, which _postDescriptionLocalized fills with the localized product name.
	/// </summary>
	[SerializeField] private string _postDescription = "{0} is a 3D tower defense plus card collection strategy game.";
	[SerializeField] private string _appLinkUrl = "https://fb.me/YOUR_APP_LINK_ID";
	/// <summary>
	/// Prefix that PostStory joins with the caller's objectParameters to form the story object URL.
	/// </summary>
	[SerializeField] private string _storyObjectUrl = "http://www.studio.example/3dtd/objects/";
	[SerializeField] private string _askPublishPermissionTitle = "Almost There";
	[SerializeField] private string _askPublishPermissionSubtitle = "We need permission to save your level in Facebook, we won't spam your wall.";
	/// <summary>
	/// Sent as objectId on every game request built by SendGameRequest.
	/// </summary>
	[SerializeField] private string _gameRequestObjectId = "YOUR_GAME_REQUEST_OBJECT_ID";
	/// <summary>
	/// Turns on request debugging in the plugin and the verbose logs throughout this class.
	/// </summary>
	[SerializeField] private bool _debugMode = false;

	public static bool isLoggedIn { get { return FacebookCombo.isSessionValid(); } }
	private string _postDescriptionLocalized
	{
		get
		{
			// With the default text, the product name replaces {0}; text without a placeholder is
			// only passed through Localize.
			if (_postDescription.Contains("{0}"))
				return LocalizeUtils.LocalizeFormat(TermCategory.Social, _postDescription, LocalizeUtils.Localize(Application.productName));
			else
				return LocalizeUtils.Localize(TermCategory.Social, _postDescription);
		}
	}



	private void Awake()
	{
		_instance = this;
		
		(Facebook.instance as P31RestKit).debugRequests = _debugMode;
		
		// OnSessionOpened drives the post-login sequence; OnLoginFailed shows the error message.
		FacebookManager.sessionOpenedEvent += OnSessionOpened;
		FacebookManager.loginFailedEvent += OnLoginFailed;
	}

	private void Start()
	{
        // The plugin is initialized before isLoggedIn is read below.
        FacebookCombo.init();
		
		if (_debugMode)
			Debug.LogFormat("GameFacebookManager:Start - isLoggedIn={0}, GameFacebookState.myId={1}", isLoggedIn, GameFacebookState.myId);

		// A session that is still valid, with a known ID, refreshes data here without waiting for
		// OnSessionOpened.
		if (isLoggedIn && !string.IsNullOrEmpty(GameFacebookState.myId))
		{
			DateTime lastFetchDateTime = DateTimeUtils.GetPlayerPrefs(PREF_LAST_FETCH_MY_PROFILE_IMAGE_DATE_TIME);
			// Example: a timestamp saved 80 hours ago passes the 72-hour check. The new time is
			// stored before the download starts, so a failed download is not retried until another
			// 72 hours pass.
			if ((DateTime.Now - lastFetchDateTime).TotalHours >= 72)
			{
				DateTimeUtils.SetPlayerPrefs(PREF_LAST_FETCH_MY_PROFILE_IMAGE_DATE_TIME, DateTime.Now);
				FetchMyProfileImage();
			}

			GetFriends();

			// A score that failed to post earlier is retried on each start. PostScore's callback
			// deletes the key on success and rewrites it on failure.
			if (PlayerPrefs.HasKey(PREF_CACHED_OFFLINE_SCORE))
			{
				PostScore(PlayerPrefs.GetInt(PREF_CACHED_OFFLINE_SCORE));
			}
		}

		// Scheduled whether or not the player is logged in; GetRequests itself returns early when
		// there is no session.
		InvokeRepeating("GetRequests", 300, 300);// 5 min
	}

	// Use this to nested Login and ShowSelectFriendsUI
	public static void ShowSelectFriendsAskForRequestUI()
	{
		if (!GameFacebookManager.isLoggedIn)
		{
			Login();
			_nextAction = NextAction.ShowSelectFriendsAskForRequestUI;
		}
		else
		{
			ShowSelectFriendsUI(GameFacebookState.friendPlayers, FacebookSelectFriendMode.AskForRequest);
		}
	}

	public static void ShowSelectFriendsUI(List<GameFacebookPlayer> friendPlayers, FacebookSelectFriendMode selectMode)
	{
		if (selectFriendsUIShownEvent != null)
		{
			selectFriendsUIShownEvent(friendPlayers, selectMode);
		}
	}



	#region Log In / Out handling

	private static void UpdateLoginStatus()
	{
		if (loginStatusUpdatedEvent != null)
			loginStatusUpdatedEvent();
	}

	/// <summary>
	/// Only reports the failure. Any pending NextAction and its arguments stay stored for a later
	/// successful session.
	/// </summary>
	private void OnLoginFailed(P31Error error)
	{
		Debug.LogErrorFormat("GameFacebookManager:OnLoginFailed - error={0}", error);
		
		var message = new Message
		{
			title = LocalizeUtils.Localize(TermCategory.Message, "Login Failed"),
			content = LocalizeUtils.Localize(TermCategory.Message, "Please check your Internet connection and try again."),
		};
		message.Show();
	}
	
	private void OnSessionOpened()
	{
		if (_debugMode)
			Debug.Log("GameFacebookManager:OnSessionOpened()");

		// Listeners hear about the login before the profile request below completes.
		UpdateLoginStatus();
		
		// OnGetMeCompleted stores the player's ID and name, then fetches the profile image and the
		// friend list.
		Facebook.instance.getMe(OnGetMeCompleted);

		// The permission prompt takes precedence over the pending action. Because of the else-if,
		// _nextAction stays set and is replayed only on a later session-opened event that skips
		// this branch.
		if(_askPublishPermissionOnLogin && !CheckPublishPermission())
		{
            Message message = new Message
            {
                title = LocalizeUtils.Localize(TermCategory.Social, _askPublishPermissionTitle),
                content = LocalizeUtils.Localize(TermCategory.Social, _askPublishPermissionSubtitle),
				confirmCallback = RequestPublishPermission,
			};
			message.Show();
		}
		else if (_nextAction != NextAction.None)
		{
			if (_debugMode)
				Debug.LogFormat("GameFacebookManager:OnSessionOpened - nextAction={0}", _nextAction);
			
			// Cleared before the replayed call runs, so what it queues itself (such as a post
			// waiting for publish permission) stays queued for the next session-opened event.
			NextAction nextAction = _nextAction;
			_nextAction = NextAction.None;
			switch (nextAction)
			{
				case NextAction.PostScore:
					PostScore(_tmpScore, true);
					break;

				case NextAction.PostScoreToWall:
					PostScoreToWall(_tmpScore);
					break;

				case NextAction.PostStory:
					// _tmpStrings holds [actionName, objectName, objectParameters] here; PostStory
					// set it together with _nextAction.
					PostStory(_tmpStrings[0], _tmpStrings[1], _tmpStrings[2], true);
					break;

				case NextAction.PostImage:
					PostImage(_tmpStrings[0], _tmpStrings[1], _tmpAction);
					break;

				case NextAction.ShowSelectFriendsAskForRequestUI:
					// Replayed through the public entry point, so isLoggedIn is checked again
					// before the UI is shown.
					ShowSelectFriendsAskForRequestUI();
					break;

				default:
					break;
			}
		}
	}
	
	public static void Login()
	{
		if (_instance._debugMode)
			Debug.Log("GameFacebookManager:Login()");
		
		// Asks only for the read permission needed for the friend list; publish_actions is
		// requested separately by RequestPublishPermission.
		FacebookCombo.loginWithReadPermissions(new string[] { "user_friends" });
	}

	public static void Logout()
	{
		if (_instance._debugMode)
			Debug.Log("GameFacebookManager:Logout()");

        // The plugin session and the cached player data are cleared before listeners are told, so
        // their handlers read the logged-out state.
        FacebookCombo.logout();
        
		GameFacebookState.Reset();

		UpdateLoginStatus();

		// Removing the timestamps keeps the next account from inheriting the previous account's
		// fetch times.
		PlayerPrefs.DeleteKey(PREF_LAST_FETCH_MY_PROFILE_IMAGE_DATE_TIME);
		PlayerPrefs.DeleteKey(PREF_LAST_FETCH_FRIEND_PROFILE_IMAGES_DATE_TIME);
	}
	
	/// <summary>
	/// Returns true only when the current session lists publish_actions. When not logged in it
	/// returns false and requests nothing. With requestIfNeeded, a missing permission also starts
	/// RequestPublishPermission, and the return value still reports the state before that request.
	/// </summary>
	private static bool CheckPublishPermission(bool requestIfNeeded = false)
	{
		if (_instance._debugMode)
			Debug.LogFormat("GameFacebookManager:CheckPermissions({0})", requestIfNeeded);

		if (!isLoggedIn)
		{
			Debug.LogWarning("GameFacebookManager:CheckPermissions - Not logged in yet");
			return false;
		}

		bool hasPublishPermission = false;
		List<object> permissions = FacebookCombo.getSessionPermissions();
		if (permissions != null && permissions.Count > 0)
		{
			if (_instance._debugMode)
				Utils.logObject(permissions);

			// Each entry is cast to string as the loop reads it.
			foreach (string item in permissions)
			{
				if (item == "publish_actions")
				{
					hasPublishPermission = true;
					break;
				}
			}
		}
		
		if(!hasPublishPermission && requestIfNeeded == true)
		{
			RequestPublishPermission();
		}
		
		return hasPublishPermission;
	}

	/// <summary>
	/// Public so the prompt in OnSessionOpened can use it as its confirm callback.
	/// </summary>
	public static void RequestPublishPermission()
	{
		if (_instance._debugMode)
			Debug.Log("GameFacebookManager:RequestPublishPermission()");

		string[] publishPermissions = new string[] { "publish_actions" };
		FacebookCombo.loginWithPublishPermissions(publishPermissions);
	}

	/// <summary>
	/// An error or a null result stops here, leaving the player's ID unset and the friend list
	/// unfetched.
	/// </summary>
	private void OnGetMeCompleted(string error, FacebookMeResult result)
	{
		if (error != null)
		{
			Debug.LogErrorFormat("GameFacebookManager:OnGetMeCompleted - Error={0}", error);
			return;
		}
		
		if (_debugMode)
		{
			Debug.LogFormat("GameFacebookManager:OnGetMeCompleted - Succeed: result=");
			Utils.logObject(result);
		}
		
		if (result == null)
		{
			Debug.LogError("GameFacebookManager:OnGetMeCompleted - No result returned.");
			return;
		}

		GameFacebookState.SetMyPlayer(result.id, result.name);

		// Here the player's own picture is fetched on every profile load, without the 72-hour
		// throttle used in Start.
		FetchMyProfileImage();
		GetFriends();
	}
	#endregion

	private void FetchMyProfileImage()
	{
		FetchProfileImage(GameFacebookState.myId);
	}

	private void FetchProfileImage(string fbId)
	{
		StartCoroutine(FetchProfileImageCoroutine(fbId));
	}

	/// <summary>
	/// Downloads the square Graph picture for fbId and writes it as JPG to profile_pic_{fbId}.jpg
	/// under persistentDataPath. CheckProfileImageExists, GetProfileImage and DeleteProfileImage
	/// rebuild the same path, so the pattern must match in all four places.
	/// </summary>
	private IEnumerator FetchProfileImageCoroutine(string fbId)
	{
		if (_debugMode)
			Debug.LogFormat("GameFacebookManager:FetchProfileImageCoroutine({0})", fbId);

		string imageUrl = "http://graph.facebook.com/" + fbId + "/picture?type=square";
		WWW www = new WWW(imageUrl);
		yield return www;

		float timeLeft = 15.0f;
		// Counts frame time down from 15 seconds; on timeout the loop exits with isDone still
		// false.
		while (!www.isDone)
		{
			timeLeft -= Time.deltaTime;
			if (timeLeft < 0)
			{
				Debug.LogFormat("GameFacebookManager:FetchProfileImageCoroutine - Timeout on: imageUrl={0}", imageUrl);
				break;
			}
			yield return null;
		}

		// A failed or timed-out download saves nothing: no error texture becomes the picture.
		if (!www.isDone || !string.IsNullOrEmpty(www.error))
			yield break;

		string filePath = System.IO.Path.Combine(Application.persistentDataPath, string.Format("profile_pic_{0}.jpg", fbId));
		// The downloaded texture is re-encoded as JPG, whatever format the server sent.
		File.WriteAllBytes(filePath, www.texture.EncodeToJPG());
		
		if (_debugMode)
			Debug.LogFormat("GameFacebookManager:FetchProfileImageCoroutine - Profile image saved at: {0}", filePath);
	}
	
	public static bool CheckProfileImageExists(string fbId)
	{
		string filePath = Path.Combine(Application.persistentDataPath, string.Format("profile_pic_{0}.jpg", fbId));
		return File.Exists(filePath);
	}

	public static Texture2D GetProfileImage(string fbId)
	{
		string filePath = Path.Combine(Application.persistentDataPath, string.Format("profile_pic_{0}.jpg", fbId));
		return FileUtils.LoadImage(filePath);
	}

	public static void DeleteProfileImage(string fbId)
	{
		string filePath = Path.Combine(Application.persistentDataPath, string.Format("profile_pic_{0}.jpg", fbId));
		FileUtils.DeleteFile(filePath);
	}


	/// <summary>
	/// Reconciles the cached friend list with the server's list, then calls GetScores and
	/// GetRequests, so one call refreshes friends, scores and requests.
	/// </summary>
	private void GetFriends()
	{
		Facebook.instance.getFriends(
		(string error, FacebookFriendsResult result) =>
		{
			if (error != null)
			{
				Debug.LogErrorFormat("GameFacebookManager:GetFriends - Error={0}", error);
				return;
			}

			if (_debugMode)
			{
				Debug.LogFormat("GameFacebookManager:GetFriends - Succeed: result=");
				Utils.logObject(result);
			}


			List<FacebookFriend> fbFriendList = result.data;
			
			bool refreshProfileImages = false;
			DateTime lastFetchDateTime = DateTimeUtils.GetPlayerPrefs(PREF_LAST_FETCH_FRIEND_PROFILE_IMAGES_DATE_TIME);
			// Existing friends' pictures refresh at most every 120 hours; new friends below
			// download theirs regardless.
			if ((DateTime.Now - lastFetchDateTime).TotalHours >= 120)
			{
				refreshProfileImages = true;
				DateTimeUtils.SetPlayerPrefs(PREF_LAST_FETCH_FRIEND_PROFILE_IMAGES_DATE_TIME, DateTime.Now);
			}

			// Every cached index starts out marked for removal, and each friend found in the fresh
			// list is unmarked. Example: cached [A, B, C] gives [0, 1, 2]; a fresh list [B, D]
			// unmarks 1 and adds D, leaving [0, 2], so C and then A are deleted.
			List<int> toRemoveList = new List<int>();
			for (int i = 0; i < GameFacebookState.friendPlayers.Count; i++)
			{
				toRemoveList.Add(i);
			}
			
			string id;
			string name;
			for (int i = 0; i < fbFriendList.Count; i++)
			{
				id = fbFriendList[i].id;
				name = fbFriendList[i].name;
				
				// These should be already processed from Facebook.instance.getMe()
				if (id == GameFacebookState.myId)
				{
					continue;
				}

				bool isExisted = false;
				for (int j = 0, jCount = GameFacebookState.friendPlayers.Count; j < jCount; j++)
				{
					if (GameFacebookState.friendPlayers[j].id == id)
					{
						// Remove(j) removes the value j from the list, not the element at position
						// j.
						toRemoveList.Remove(j);
						GameFacebookState.SetFriend(id, name);	// update any changes to names
						
						if (refreshProfileImages)
							FetchProfileImage(id);
						
						isExisted = true;
						break;
					}
				}

				if (!isExisted)
				{
					Debug.LogFormat("GameFacebookManager:GetFriends - New friend, ID={0}, name={1}", id, name);
					GameFacebookState.AddFriend(fbFriendList[i]);
					FetchProfileImage(id);
				}
			}
			
			if (toRemoveList.Count > 0)
			{
				toRemoveList.Reverse();	// last index first, so the indexes still to go stay valid
				foreach (int i in toRemoveList)
				{
					// Each ID is looked up by index at delete time. The indexes were taken before
					// any AddFriend or DeleteFriend call, so they must still point at the same
					// friends.
					GameFacebookState.DeleteFriend(GameFacebookState.friendPlayers[i].id);
				}
			}
			
			GetScores();
			GetRequests();
		}
		);
	}
	
	/// <summary>
	/// Reads the app's score list from the Graph API, stores each user's score in
	/// GameFacebookState, then raises both update notifications once.
	/// </summary>
	private void GetScores()
	{
		if (_debugMode)
			Debug.Log("GameFacebookManager:GetScores()");

		// Without a session no request is sent and no update event fires.
		if (!isLoggedIn)
			return;
		
		Facebook.instance.graphRequest(
		string.Format("{0}/scores", _appId),
		(string error, object obj) =>
		{
			if (error == null && obj != null && obj is IDictionary)
			{
				if (_instance._debugMode)
				{
					Debug.Log("GameFacebookManager:GetScores - obj=");
					Utils.logObject(obj);
				}

				IDictionary dict = obj as IDictionary;
				IList dataList = dict["data"] as IList;
				foreach (object item in dataList)
				{
					IDictionary itemDict = item as IDictionary;
					IDictionary userDict = itemDict["user"] as IDictionary;
					string id = userDict["id"] as string;
					// The boxed value is unboxed directly to long, so this cast succeeds only when
					// the parser delivers a boxed long.
					GameFacebookState.SetScore(id, (long)itemDict["score"]);
				}

				GameFacebookState.OnMyPlayerUpdated();
				GameFacebookState.OnFriendPlayersUpdated();
			}
			else
			{
				Debug.LogErrorFormat("GameFacebookManager:GetScores - error={0}", error);
			}
		}
		);
	}
	
	
	#region Score Handling
	/// <summary>
	/// The local score is set first, so it shows even when posting is deferred or skipped. When
	/// login or publish_actions is missing, loginIfNeeded decides whether to queue a replay and
	/// prompt; otherwise the call returns after updating only the local score.
	/// </summary>
	public static void PostScore(int score, bool loginIfNeeded = false)
	{
		if (_instance._debugMode)
			Debug.LogFormat("GameFacebookManager:PostScore({0})", score);

		GameFacebookState.SetMyScore(score);

		if (!isLoggedIn)
		{
			Debug.LogWarning("GameFacebookManager:PostScore - Not logged in yet");
			if(loginIfNeeded)
			{
				_tmpScore = score;
				_nextAction = NextAction.PostScore;
				Login();
			}
			return;
		}
		
		if (!CheckPublishPermission())
		{
			Debug.LogWarning("GameFacebookManager:PostScore - No pubish permission");
			if(loginIfNeeded)
			{
				_tmpScore = score;
				_nextAction = NextAction.PostScore;
				RequestPublishPermission();
			}
			return;
		}

		Facebook.instance.postScore(
		score,
		(bool succeed) =>
		{
			if (_instance._debugMode)
				Debug.LogFormat("GameFacebookManager:PostScore - succeed={0}", succeed);

			// A failed post keeps the score in PlayerPrefs, where Start picks it up again.
			if (succeed)
			{
				PlayerPrefs.DeleteKey(PREF_CACHED_OFFLINE_SCORE);
			}
			else
			{
				PlayerPrefs.SetInt(PREF_CACHED_OFFLINE_SCORE, score);
			}
		}
		);
	}
	#endregion

	#region Requests handling
	/// <summary>
	/// Entry point for outside callers; does nothing until Awake has set _instance.
	/// </summary>
	public static void RefreshRequests()
	{
		if (_instance != null)
			_instance.GetRequests();
	}

	/// <summary>
	/// Replaces the cached request list with the server's me/apprequests. It is reached from the
	/// five-minute timer, from RefreshRequests and from the end of GetFriends.
	/// </summary>
	private void GetRequests()
	{
		if (_debugMode)
			Debug.Log("GameFacebookManager:GetRequests()");

		if (!isLoggedIn)
			return;

		Facebook.instance.graphRequest(
		"me/apprequests",
		(string error, object obj) =>
		{
			if (error == null && obj is IDictionary)
			{
				// The list is cleared only on a good response, so an error keeps the previous
				// requests.
				GameFacebookState.requests.Clear();

				if (_instance._debugMode)
				{
					Debug.Log("GameFacebookManager:GetRequests - obj=");
					Utils.logObject(obj);
				}

				IDictionary dict = obj as IDictionary;
				IList dataList = dict["data"] as IList;
				foreach (object item in dataList)
				{
					IDictionary itemDict = item as IDictionary;

					string id = itemDict["id"] as string;

					IDictionary fromDict = itemDict["from"] as IDictionary;
					string fbId = fromDict["id"] as string;

					// data is stored as a plain string; a value that is not a string becomes null
					// through the as cast.
					GameFacebookState.AddRequest(id, fbId, itemDict["data"] as string);
				}

				GameFacebookState.OnRequestsUpdated();
			}
			else
			{
				Debug.LogErrorFormat("GameFacebookManager:GetRequests - error={0}", error);
			}
		}
		);
	}

	public static void SendGameRequest(string title, string message, string recipient)
	{
		SendGameRequest(title, message, new List<string>() { recipient });
	}

	public static void SendGameRequest(string title, string message, 
		List<string> recipients = null, 
		FacebookGameRequestActionType requestActionType = FacebookGameRequestActionType.askfor)
	{
		if (_instance._debugMode)
			Debug.Log("GameFacebookManager:SendGameRequest()");

		FacebookGameRequestContent content = new FacebookGameRequestContent();
		content.title = LocalizeUtils.Localize(TermCategory.Social, title);
		content.message = LocalizeUtils.Localize(TermCategory.Social, message);
		// A null list leaves the content's recipients unset.
		if (recipients != null)
		{
			content.recipients = recipients;
		}
		content.requestActionType = requestActionType;
		content.objectId = _instance._gameRequestObjectId;
		// The action type is also written into data as its integer value in text, and GetRequests
		// later reads that back from each incoming request.
		content.data = ((int)requestActionType).ToString();
		content.frictionlessRequestsEnabled = true;
		FacebookCombo.showGameRequestDialog(content);
	}

	public static void DeleteGameRequest(GameFacebookRequest request)
	{
		Facebook.instance.graphRequest(
		request.id,
		HTTPVerb.DELETE,
		(string error, object obj) =>
		{
			if (error == null && obj is IDictionary)
			{
				IDictionary successDict = obj as IDictionary;
				// A failed or unparseable reply falls through to the error log below.
				bool success = (bool)successDict["success"];
				if (success)
				{
					return;
				}
			}

			Debug.LogErrorFormat("GameFacebookManager:DeleteGameRequest - error={0}", error);
		}
		);
		// Runs right after the delete is sent, without waiting for the reply, so the local list
		// changes even if the server delete later fails.
		GameFacebookState.DeleteRequest(request.id);
	}
	#endregion

	#region Post Handling
	/// <summary>
	/// Unlike PostScore, this always prompts: whenever login or publish permission is missing, it
	/// queues itself and starts a login or permission request.
	/// </summary>
	public static void PostScoreToWall(int score)
	{
		if (_instance._debugMode)
			Debug.LogFormat("GameFacebookManager:PostScoreToWall({0})", score);

		if (!isLoggedIn)
		{
			Debug.LogWarning("GameFacebookManager:PostScoreToWall - Not logged in yet");
			_tmpScore = score;
			_nextAction = NextAction.PostScoreToWall;
			Login();
			return;
		}

		if (!CheckPublishPermission())
		{
			Debug.LogWarning("GameFacebookManager:PostScoreToWall - No pubish permission");
			_tmpScore = score;
			_nextAction = NextAction.PostScoreToWall;
			RequestPublishPermission();
			return;
		}
		
		// Example: a score of 1200 fills "Beat my score of {0} points in {1}!" with 1200 and the
		// product name through LocalizeFormat.
		Dictionary<string, object> parameters =
		new Dictionary<string, object>() {
			{ "link", _instance._postUrl },
			{ "name", LocalizeUtils.LocalizeFormat(TermCategory.Social, "Beat my score of {0} points in {1}!", score, Application.productName) },
			{ "picture", _instance._iconUrl },
			{ "caption", Application.productName },
			{ "description", _instance._postDescriptionLocalized }
		};
		Facebook.instance.graphRequest(
		"me/feed",
		HTTPVerb.POST,
		parameters,
		OnPostGraphCompleted
		);
	}

	public static void PostPlayStory(string objectParameters, bool loginIfNeeded = false)
	{
		PostStory("games.plays", "game", objectParameters, loginIfNeeded);
	}

	public static void PostAchieveStory(string objectParameters, bool loginIfNeeded = false)
	{
		PostStory("games.achieves", "achievement", objectParameters, loginIfNeeded);
	}

	/// <summary>
	/// Limited to one post per 12 hours unless forcePost is set. The timestamp is written after
	/// PostStory returns, so a call that PostStory deferred or dropped still starts a new 12-hour
	/// window.
	/// </summary>
	public static void PostCelebrateStory(string objectParameters, bool loginIfNeeded = false, bool forcePost = false)
	{
		if (!forcePost)
		{
			if (DateTimeUtils.GetHoursToNow(DateTimeUtils.GetPlayerPrefs(PREF_LAST_POST_CELEBRARTE_STORY_DATE_TIME)) < 12)
				return;
		}
		PostStory("games.celebrate", "victory", objectParameters, loginIfNeeded);
		DateTimeUtils.SetPlayerPrefsToNow(PREF_LAST_POST_CELEBRARTE_STORY_DATE_TIME);
	}

	/// <summary>
	/// Posts a story action to me/{actionName} with one parameter named objectName, whose value is
	/// _storyObjectUrl followed by objectParameters. Example: PostPlayStory("abc") sends
	/// games.plays with game set to the URL prefix followed by abc.
	/// </summary>
	public static void PostStory(string actionName, string objectName, string objectParameters, bool loginIfNeeded = false)
	{
		if (_instance._debugMode)
			Debug.LogFormat("GameFacebookManager:PostStory({0},{1},{2},{3})", actionName, objectName, objectParameters, loginIfNeeded);
		
		if (!isLoggedIn)
		{
			Debug.LogWarning("GameFacebookManager:PostStory - Not logged in yet");
			if(loginIfNeeded)
			{
				_tmpStrings = new string[] { actionName, objectName, objectParameters };
				_nextAction = NextAction.PostStory;
				Login();
			}
			return;
		}
		
		if (!CheckPublishPermission())
		{
			Debug.LogWarning("GameFacebookManager:PostStory - No pubish permission");
			if(loginIfNeeded)
			{
				_tmpStrings = new string[] { actionName, objectName, objectParameters };
				_nextAction = NextAction.PostStory;
				RequestPublishPermission();
			}
			return;
		}
		
		Dictionary<string, object> parameters =
		new Dictionary<string, object>() {
			{ objectName, string.Concat(_instance._storyObjectUrl, objectParameters) }
		};
		Facebook.instance.graphRequest(
		string.Format("me/{0}", actionName),
		HTTPVerb.POST,
		parameters,
		OnPostGraphCompleted
		);
	}

	public static void InviteFriends()
	{
		if (_instance._debugMode)
			Debug.Log("GameFacebookManager:InviteFriends()");

		// Uses the app link and icon URL configured in the Inspector.
		FacebookCombo.showAppInviteDialog(_instance._appLinkUrl, _instance._iconUrl);
	}
	
	public static void ShowShareDialog(string title)
	{
		// Falls back to the localized default post description.
		ShowShareDialog(title, _instance._postDescriptionLocalized);
	}

	public static void ShowShareDialog(string title, string description)
	{
		var shareContent = new FacebookShareContent
		{
			title = title,
			description = description,
			contentURL = _instance._postUrl,
			imageURL = _instance._iconUrl,
		};
		FacebookCombo.showFacebookShareDialog(shareContent);
	}

	/// <summary>
	/// filename is relative to persistentDataPath. A missing login queues the call along with its
	/// callback; a missing file is logged, and the method returns without calling onComplete.
	/// </summary>
	public static void PostImage(string filename, string title, Action<string, object> onComplete)
	{
		if (_instance._debugMode)
			Debug.LogFormat("GameFacebookManager:PostImage({0},{1})", filename, title);

		if (!isLoggedIn)
		{
			Debug.LogWarning("GameFacebookManager:PostImage - Not logged in yet");
			_nextAction = NextAction.PostImage;
			_tmpStrings = new string[] { filename, title };
			_tmpAction = onComplete;
			Login();
			return;
		}

		string filePath = Path.Combine(Application.persistentDataPath, filename);
		if (!File.Exists(filePath))
		{
			Debug.LogErrorFormat("GameFacebookManager:PostImage - Invalid path={0}", filePath);
			return;
		}
		byte[] imgBytes = File.ReadAllBytes(filePath);
		Facebook.instance.postImage(imgBytes, title, onComplete);
	}

	public static void PostMessage(string message)
	{
		Facebook.instance.postMessage(message, OnPostGraphCompleted);
	}

	public static void PostMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage)
	{
		Facebook.instance.postMessageWithLinkAndLinkToImage(message, link, linkName, linkToImage, UnityEngine.Application.productName, OnPostGraphCompleted);
	}

	/// <summary>
	/// Shared callback for the wall, story and message posts; it only logs, and only in debug mode.
	/// </summary>
	private static void OnPostGraphCompleted(string error, object result)
	{
		if (_instance._debugMode)
		{
			if (error != null)
				Debug.LogWarningFormat("GameFacebookManager:OnPostGraphComplete - Error={0}", error);
			else
			{
				Debug.LogFormat("GameFacebookManager:OnPostGraphComplete - Succeed: result=");
				Utils.logObject(result);
			}
		}
	}
	#endregion

	/// <summary>
	/// Runs Start again on the existing instance, which repeats the plugin init, the session
	/// refresh and the timer scheduling.
	/// </summary>
	public static void ReInitialize()
	{
		_instance.Start();
	}
}
