using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalriRio;
using Prime31;
using UnityEngine;
using Xunit;

public class SocialTests : GameTest
{
	/// <summary>
	/// The scene after its first frame, logged out of Facebook.
	/// </summary>
	static void Fresh ()
	{
		Scene.Build ();
		EngineLoop.RunFrame (0.05f);
	}

	static void Click (string path)
	{
		GameObject.Find (path).SendMessage ("OnClick");
		EngineLoop.RunFrame (0.05f);
	}

	static List<T> Slots<T> (string gridPath) where T : Component
	{
		// Returns component T of each grid child in order; a child without T yields a null entry.
		Transform grid = GameObject.Find (gridPath).transform;
		var slots = new List<T> ();
		for (int i = 0; i < grid.childCount; i++) {
			slots.Add (grid.GetChild (i).GetComponent<T> ());
		}
		return slots;
	}

	static List<Dictionary<string, object>> RequestsFromMe ()
	{
		return Facebook.instance.requests.FindAll (r => (string)((IDictionary)r ["from"]) ["id"] == Facebook.instance.me.id);
	}

	[Fact]
	public void ConnectLogsInListsLeaderboardAndLogsOut ()
	{
		Fresh ();
		GameObject.Find ("Social/ConnectButton").SendMessage ("OnClick");
		Assert.False (GameFacebookManager.isLoggedIn);	// the session opens a frame later
		EngineLoop.RunFrame (0.05f);

		Assert.True (GameFacebookManager.isLoggedIn);
		Assert.Equal ("Log Out", Scene.facebookConnectButton.GetComponentInChildren<UILabel> ().text);
		Assert.Equal ("1000", GameFacebookState.myId);
		Assert.Equal (new [] { "1001", "1002", "1003" }, GameFacebookState.friendPlayers.Select (p => p.id));
		Assert.True (PlayerPrefs.HasKey (GameFacebookState.PREF_FRIEND_PLAYERS));

		// Me and my friends, by score (friends' scores are the stand-in's: Chloe 20, Anna 12, Ben 5).
		List<UIFacebookLeaderboardSlot> rows = Slots<UIFacebookLeaderboardSlot> ("Social/Leaderboard/ScrollView/Grid");
		// Four rows: my own plus three friends.
		Assert.Equal (4, rows.Count);
		Assert.Contains (rows, row => row.player.id == "1000");
		Assert.Equal (new [] { "Chloe", "Anna", "Ben" }, rows.Where (row => row.player.id != "1000").Select (row => row.player.name));
		// Rows are shown by descending score.
		Assert.Equal (rows.Select (row => row.player.score).OrderByDescending (score => score), rows.Select (row => row.player.score));

		// Pressing the same button while logged in logs out, which clears the friends, their saved
		// key and the leaderboard, and shows the connect hint.
		Click ("Social/ConnectButton");
		Assert.False (GameFacebookManager.isLoggedIn);
		Assert.Equal ("Connect", Scene.facebookConnectButton.GetComponentInChildren<UILabel> ().text);
		Assert.Empty (GameFacebookState.friendPlayers);
		Assert.False (PlayerPrefs.HasKey (GameFacebookState.PREF_FRIEND_PLAYERS));
		Assert.True (GameObject.Find ("Social/Leaderboard/ConnectHint").activeSelf);
	}

	[Fact]
	public void ScoreAndCelebrateStoryReachTheStandIn ()
	{
		PlayerPrefs.SetString (GameFacebookState.PREF_MY_PLAYER, "1000,Robin,7");	// saved without a date
		Restart ();
		// After Restart, the saved string is read back as id, name and score in that order.
		Assert.Equal (7, GameFacebookState.myPlayer.score);
		Assert.Equal ("Robin", GameFacebookState.myName);

		GameFacebookManager.Login ();
		EngineLoop.RunFrame (0.05f);
		GameFacebookManager.PostScore (42);	// read permission only: not posted
		Assert.False (Facebook.instance.scores.ContainsKey ("1000") && Facebook.instance.scores ["1000"] == 42);

		GameFacebookManager.PostScore (42, true);	// asks for publish permission, then posts
		EngineLoop.RunFrame (0.05f);
		// Scores are stored as long values, hence 42L.
		Assert.Equal (42L, Facebook.instance.scores ["1000"]);

		GameFacebookManager.PostCelebrateStory ("map/3");
		GameFacebookManager.PostCelebrateStory ("map/4");	// within 12 h: skipped
		GameFacebookManager.PostCelebrateStory ("map/5", false, true);	// forced
		List<object> victories = Facebook.instance.posts.FindAll (p => (string)p ["path"] == "me/games.celebrate").Select (p => p ["victory"]).ToList ();
		// Only the first story and the forced one are posted, in that order.
		Assert.Equal (2, victories.Count);
		Assert.EndsWith ("map/3", (string)victories [0]);
		Assert.EndsWith ("map/5", (string)victories [1]);
	}

	[Fact]
	public void EnergySentAcceptedAndAskedBack ()
	{
		Fresh ();
		Click ("Social/ConnectButton");

		// Send: one request per chosen friend.
		Click ("Social/SendRequestsButton");
		List<UIFacebookPlayerSlot> friends = Slots<UIFacebookPlayerSlot> ("Social/SelectFriends/Panel/ScrollView/Grid");
		Assert.Equal (3, friends.Count);
		friends [0].ToggleSelect (true);
		friends [2].ToggleSelect (true);
		Click ("Social/SelectFriends/Panel/ConfirmButton");
		List<Dictionary<string, object>> sent = RequestsFromMe ();
		// Picking slots 0 and 2 sends requests to exactly those two friends.
		Assert.Equal (new [] { "1001", "1003" }, sent.Select (r => (string)((IDictionary)r ["to"]) ["id"]));
		Assert.All (sent, r => Assert.Equal ("1", r ["data"]));	// playlife
		// Confirming hides the picker panel.
		Assert.False (Scene.facebookSelectFriends.transform.Find ("Panel").gameObject.activeSelf);

		// Ask: the reused slots come back unpicked, so only the friend picked now is asked.
		Click ("Social/AskForRequestsButton");
		friends [1].ToggleSelect (true);
		Click ("Social/SelectFriends/Panel/ConfirmButton");
		// Skip(2) passes over the two requests already sent above.
		Assert.Equal (new [] { "1002" }, RequestsFromMe ().Skip (2).Select (r => (string)((IDictionary)r ["to"]) ["id"]));

		// Inbox: Anna's energy and Ben's ask, both accepted.
		int energy = EnergyManager.energyCount;
		List<UIFacebookRequestSlot> inbox = Slots<UIFacebookRequestSlot> ("Social/Requests/ScrollView/Grid");
		Assert.Equal (2, inbox.Count);
		inbox.ForEach (slot => slot.ToggleSelect (true));
		Click ("Social/Requests/ConfirmButton");
		// Only one energy is gained from the two inbox entries, and every request addressed to me
		// is removed from the server.
		Assert.Equal (energy + 1, EnergyManager.energyCount);
		Assert.Empty (GameFacebookState.requests);
		Assert.DoesNotContain (Facebook.instance.requests, r => (string)((IDictionary)r ["to"]) ["id"] == "1000");
		Dictionary<string, object> back = RequestsFromMe ().Last ();
		// Accepting the other friend's ask sends energy back to them, with the same action data as
		// a send.
		Assert.Equal ("1002", ((IDictionary)back ["to"]) ["id"]);
		Assert.Equal ("1", back ["data"]);
	}

	[Fact]
	public void PostsQueuedWhileLoggedOutArePostedOncePublishingIsAllowed ()
	{
		Fresh ();
		// A scene that asks for publish permission only when a post needs it.
		Scene.Set (Scene.gameFacebookManager, "_askPublishPermissionOnLogin", false);
		GameFacebookManager.PostScore (42, true);	// logs in for reading, then asks for publishing
		EngineLoop.Run (0.2f);
		Assert.Equal (42L, Facebook.instance.scores ["1000"]);

		GameFacebookManager.Logout ();
		// The story is posted even though it was asked for while logged out.
		GameFacebookManager.PostCelebrateStory ("map/3", true, true);
		EngineLoop.Run (0.2f);
		Assert.Contains (Facebook.instance.posts, p => (string)p ["path"] == "me/games.celebrate" && ((string)p ["victory"]).EndsWith ("map/3"));

		GameFacebookManager.Logout ();
		GameFacebookManager.PostScoreToWall (42);
		EngineLoop.Run (0.2f);
		Assert.Contains (Facebook.instance.posts, p => (string)p ["path"] == "me/feed");
	}

	[Fact]
	public void PickerInvitesAndItsSlotsShowPicturesThatArriveLater ()
	{
		Fresh ();
		foreach (string id in new [] { "1001", "1002", "1003" }) {
			GameFacebookManager.DeleteProfileImage (id);	// no picture saved yet
		}
		// Id 2001 is not among the friends.
		Facebook.instance.AddRequest ("2001", "1000", ((int)FacebookGameRequestActionType.askforlife).ToString (), "Hey! Can you send me some energies?");	// not a friend
		Click ("Social/ConnectButton");

		// Inbox: the stranger's ask is accepted with the others; Ben's gets energy back.
		List<UIFacebookRequestSlot> inbox = Slots<UIFacebookRequestSlot> ("Social/Requests/ScrollView/Grid");
		Assert.Equal (3, inbox.Count);
		inbox.ForEach (slot => slot.ToggleSelect (true));
		Click ("Social/Requests/ConfirmButton");
		Assert.Empty (GameFacebookState.requests);
		// Only friend 1002 gets energy back; the stranger's ask produces no request.
		Assert.Equal (new [] { "1002" }, RequestsFromMe ().Select (r => (string)((IDictionary)r ["to"]) ["id"]));

		// Invite mode sends an app invite, not an energy request.
		GameFacebookManager.ShowSelectFriendsUI (GameFacebookState.friendPlayers, FacebookSelectFriendMode.Invite);
		List<UIFacebookPlayerSlot> friends = Slots<UIFacebookPlayerSlot> ("Social/SelectFriends/Panel/ScrollView/Grid");
		friends [0].ToggleSelect (true);
		Click ("Social/SelectFriends/Panel/ConfirmButton");
		// Invite mode adds no new request; the invite appears as an app_invite post.
		Assert.Single (RequestsFromMe ());
		Assert.Contains (Facebook.instance.posts, p => (string)p ["path"] == "app_invite");

		// Reopened after closing mid-wait, a slot still picks up its friend's picture when it is saved.
		Click ("Social/AskForRequestsButton");
		UITexture picture = friends [0].transform.Find ("Picture").GetComponent<UITexture> ();
		Texture shown = picture.mainTexture;
		// Writing the picture file 1.1 s later makes the open slot swap its texture.
		File.WriteAllBytes (Path.Combine (Application.persistentDataPath, "profile_pic_1001.jpg"), new Texture2D (2, 2).EncodeToJPG ());
		EngineLoop.Run (1.1f);
		Assert.NotSame (shown, picture.mainTexture);

		// Anna leaves: the reused slot now waits for Ben's picture.
		Facebook.instance.RemoveFriend ("1001");
		// A fresh login reloads the friend list, so slot 0 now shows friend 1002.
		GameFacebookManager.Login ();
		EngineLoop.RunFrame (0.05f);
		Click ("Social/AskForRequestsButton");
		Assert.Equal ("1002", friends [0].player.id);
		shown = picture.mainTexture;
		File.WriteAllBytes (Path.Combine (Application.persistentDataPath, "profile_pic_1002.jpg"), new Texture2D (2, 2).EncodeToJPG ());
		EngineLoop.Run (1.1f);
		Assert.NotSame (shown, picture.mainTexture);
	}

	[Fact]
	public void FriendsGoneFromTheServerAreExactlyTheOnesDeleted ()
	{
		Fresh ();
		Facebook.instance.AddFriend ("1004", "Dan");
		GameFacebookManager.Login ();
		EngineLoop.RunFrame (0.05f);
		Assert.Equal (4, GameFacebookState.friendPlayers.Count);

		Facebook.instance.RemoveFriend ("1002");
		Facebook.instance.RemoveFriend ("1003");
		GameFacebookManager.Login ();	// a new session loads the friends again
		EngineLoop.RunFrame (0.05f);
		// Exactly the two friends removed on the server disappear, and the others keep their
		// order.
		Assert.Equal (new [] { "1001", "1004" }, GameFacebookState.friendPlayers.Select (p => p.id));
	}

	[Fact]
	public void ScreenshotSavedAndSharedOnFacebook ()
	{
		Fresh ();
		string file = Path.Combine (Application.persistentDataPath, ScreenshotCamera.SCREENSHOT_FILENAME);
		FileUtils.DeleteFile (file);
		GameFacebookManager.Login ();
		EngineLoop.RunFrame (0.05f);

		Click ("Social/ShareButton");
		EngineLoop.Run (1f);
		Assert.True (File.Exists (file));
		Dictionary<string, object> photo = Facebook.instance.posts.Find (p => (string)p ["path"] == "me/photos");
		Assert.NotNull (photo);
		// The photo post carries the saved screenshot's exact bytes.
		Assert.Equal (File.ReadAllBytes (file), photo ["image"]);
		Assert.False (Scene.facebookShareButton.gameObject.activeSelf);	// hidden once shared
	}

	[Fact]
	public void DelayedScreenshotSharedThroughTheShareSheet ()
	{
		Fresh ();
		string file = Path.Combine (Application.persistentDataPath, ScreenshotCamera.SCREENSHOT_FILENAME);
		FileUtils.DeleteFile (file);
		ScreenshotCamera.TakeScreenshot (0.5f);
		EngineLoop.Run (0.3f);
		// With a 0.5 s delay, the file is absent at 0.3 s and present by 0.8 s.
		Assert.False (File.Exists (file));
		EngineLoop.Run (0.5f);
		Assert.True (File.Exists (file));

		bool completed = false;
		ShareManager.Share (ScreenshotCamera.SCREENSHOT_FILENAME, "Title", "Context", "http://example.com", "#Tag", () => completed = true);
		Assert.Equal (file, EtceteraAndroid.lastSharedImagePath);
		// The shared text is the context, link and tag joined with newlines; the title is not part
		// of it.
		Assert.Equal ("Context\nhttp://example.com\n#Tag", EtceteraAndroid.lastSharedText);
		Assert.False (completed);
		// The completion callback fires later, not during Share.
		EngineLoop.Run (0.6f);
		Assert.True (completed);
	}

	[Fact]
	public void SquareCameraIsSquareOnAWideScreen ()
	{
		GameObject go = new GameObject ("SquareCamera");
		// The object stays inactive until _isSquare is set, so ScreenshotCamera sees the flag when
		// it wakes.
		go.SetActive (false);
		Camera camera = go.AddComponent<Camera> ();
		Scene.Set (go.AddComponent<ScreenshotCamera> (), "_isSquare", true);
		go.SetActive (true);
		// Pixel width equals pixel height to two decimal places.
		Assert.Equal (Screen.width * camera.rect.width, Screen.height * camera.rect.height, 2);
	}

	[Fact]
	public void KTPlayRewardsPayAndGameFollows ()
	{
		Fresh ();
		Assert.Equal ("en", KTPlay.preferredLanguage);
		int coins = CurrencyManager.coinCount;
		var reward = new KTPlayReward ();
		// The type id is an ItemType number written as a string, and the value is a string as
		// well.
		reward.items.Add (new KTPlayRewardsItem { typeId = ((int)ItemType.Coin).ToString (), value = "150" });
		KTPlay.DispatchRewards (reward);
		Assert.Equal (coins + 150, CurrencyManager.coinCount);
		Assert.Equal (MessageFormat.Reward, Message.current.format);
		Assert.Contains ("150", Message.current.content);

		reward = new KTPlayReward ();
		// A map reward's value is the unlocked map count to reach, here three more than now.
		int maps = HometownManager.unlockedMapCount + 3;
		reward.items.Add (new KTPlayRewardsItem { typeId = ((int)ItemType.Map).ToString (), value = maps.ToString () });
		KTPlay.DispatchRewards (reward);
		Assert.Equal (maps, HometownManager.unlockedMapCount);

		// The community view pauses the game and mutes music while it is open.
		KTPlay.SetViewShown (true);
		Assert.Equal (0f, Time.timeScale);
		Assert.True (SettingManager.isMusicMuted);
		KTPlay.SetViewShown (false);
		Assert.Equal (1f, Time.timeScale);
		Assert.False (SettingManager.isMusicMuted);

		I2.Loc.LocalizationManager.CurrentLanguage = "Chinese (Simplified)";
		Assert.Equal ("zh-CN", KTPlay.preferredLanguage);
		// Changing the localisation language also changes both the plugin language code and the
		// game's Language value.
		Assert.Equal (Language.ChineseSimplified, LocalizeUtils.currentLanguage);
	}
}
