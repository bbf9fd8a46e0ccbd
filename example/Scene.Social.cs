using UnityEngine;

/// <summary>
/// Social part of the scene: the Facebook manager, the message box, the KTPlay glue and, under "Social", the Facebook
/// buttons and lists (connect, leaderboard, requests inbox, friend picker, send / ask / invite / story /
/// share buttons). The friend picker's panel starts hidden; the manager's event opens it.
/// </summary>
public static partial class Scene
{
	public static CalriRio.GameFacebookManager gameFacebookManager;
	public static KTPlayManager ktPlayManager;
	public static UIFacebookConnectButton facebookConnectButton;
	public static UIFacebookLeaderboard facebookLeaderboard;
	public static UIFacebookRequests facebookRequests;
	public static UIFacebookSelectFriends facebookSelectFriends;
	public static UIFacebookShareButton facebookShareButton;

	static partial void BuildSocial ()
	{
		GameObject managerGO = new GameObject ("GameFacebookManager");
		managerGO.SetActive (false);
		gameFacebookManager = managerGO.AddComponent<CalriRio.GameFacebookManager> ();
		// Publish permission is asked for through a message right after login; requests are logged.
		Set (gameFacebookManager, "_askPublishPermissionOnLogin", true);
		Set (gameFacebookManager, "_debugMode", true);
		managerGO.SetActive (true);

		// The message box's confirm button: closes the message shown last and runs its callback.
		GameObject messageBoxGO = new GameObject ("MessageBox");
		EventDelegate.Add (SocialChild (messageBoxGO, "ConfirmButton").AddComponent<UIButton> ().onClick, () => {
			if (CalriRio.Message.current != null) {
				CalriRio.Message.current.Confirm ();
			}
		});

		GameObject ktPlayGO = new GameObject ("KTPlayManager");
		ktPlayGO.SetActive (false);
		ktPlayManager = ktPlayGO.AddComponent<KTPlayManager> ();
		ktPlayGO.SetActive (true);

		// Everything below is built under an inactive root, which is activated at the end.
		GameObject root = new GameObject ("Social");
		root.SetActive (false);

		GameObject connectGO = SocialChild (root, "ConnectButton");
		facebookConnectButton = connectGO.AddComponent<UIFacebookConnectButton> ();
		Set (facebookConnectButton, "_textLabel", SocialChild (connectGO, "Label").AddComponent<UILabel> ());

		SocialChild (root, "SendRequestsButton").AddComponent<UIFacebookSendRequestsButton> ();
		SocialChild (root, "AskForRequestsButton").AddComponent<UIFacebookAskForRequestsButton> ();
		SocialChild (root, "InviteButton").AddComponent<UIFacebookInviteButton> ();
		SocialChild (root, "InviteAllButton").AddComponent<UIFacebookInviteAllButton> ();
		SocialChild (root, "PostCelebrateStoryButton").AddComponent<UIFacebookPostCelebrateStoryButton> ();

		GameObject shareGO = SocialChild (root, "ShareButton");
		facebookShareButton = shareGO.AddComponent<UIFacebookShareButton> ();
		Set (facebookShareButton, "_buttonGO", shareGO);
		Set (facebookShareButton, "_title", "Share");
		Set (facebookShareButton, "_context", "Come and defend your town with me!");
		Set (facebookShareButton, "_tag", "#TowerDefense");

		// Leaderboard: me and my friends by score; the connect hint shows while logged out.
		GameObject leaderboardSlot = SocialPlayerSlotPrefab<UIFacebookLeaderboardSlot> ("FacebookLeaderboardSlot");
		Set (leaderboardSlot.GetComponent<UIFacebookLeaderboardSlot> (), "_rankLabel", SocialChild (leaderboardSlot, "Rank").AddComponent<UILabel> ());
		Set (leaderboardSlot.GetComponent<UIFacebookLeaderboardSlot> (), "_scoreLabel", SocialChild (leaderboardSlot, "Score").AddComponent<UILabel> ());
		GameObject leaderboardGO = SocialChild (root, "Leaderboard");
		facebookLeaderboard = SocialScrollList<UIFacebookLeaderboard> (leaderboardGO, leaderboardGO, leaderboardSlot);
		Set (facebookLeaderboard, "_facebookConnectHintGO", SocialChild (leaderboardGO, "ConnectHint"));

		// Requests inbox: select requests, then confirm.
		GameObject requestSlot = SocialPlayerSlotPrefab<UIFacebookRequestSlot> ("FacebookRequestSlot");
		UIFacebookRequestSlot requestSlotComponent = requestSlot.GetComponent<UIFacebookRequestSlot> ();
		Set (requestSlotComponent, "_titleLabel", SocialChild (requestSlot, "Title").AddComponent<UILabel> ());
		Set (requestSlotComponent, "_subtitleLabel", SocialChild (requestSlot, "Subtitle").AddComponent<UILabel> ());
		Set (requestSlotComponent, "_hintLabel", SocialChild (requestSlot, "Hint").AddComponent<UILabel> ());
		Set (requestSlotComponent, "_iconSprite", SocialChild (requestSlot, "Icon").AddComponent<UISprite> ());
		GameObject requestsGO = SocialChild (root, "Requests");
		facebookRequests = SocialScrollList<UIFacebookRequests> (requestsGO, requestsGO, requestSlot);
		SocialConfirmButton (requestsGO, facebookRequests);

		// Friend picker: its panel opens on GameFacebookManager.selectFriendsUIShownEvent.
		GameObject selectGO = SocialChild (root, "SelectFriends");
		GameObject selectPanelGO = SocialChild (selectGO, "Panel");
		selectPanelGO.SetActive (false);
		facebookSelectFriends = SocialScrollList<UIFacebookSelectFriends> (selectGO, selectPanelGO, SocialPlayerSlotPrefab<UIFacebookSelectFriendSlot> ("FacebookSelectFriendSlot"));
		Set (facebookSelectFriends, "_panelGO", selectPanelGO);
		Set (facebookSelectFriends, "_titleLabel", SocialChild (selectPanelGO, "Title").AddComponent<UILabel> ());
		GameObject selectConfirmGO = SocialConfirmButton (selectPanelGO, facebookSelectFriends);
		Set (facebookSelectFriends, "_buttonLabel", SocialChild (selectConfirmGO, "Label").AddComponent<UILabel> ());
		Set (facebookSelectFriends, "_buttonSprite", SocialChild (selectConfirmGO, "Icon").AddComponent<UISprite> ());

		root.SetActive (true);
	}

	static GameObject SocialChild (GameObject parent, string name)
	{
		GameObject go = new GameObject (name);
		go.transform.SetParent (parent.transform);
		return go;
	}

	/// <summary>
	/// A list on go, its scroll view and grid under container, slots made from slotPrefab.
	/// </summary>
	static T SocialScrollList<T> (GameObject go, GameObject container, GameObject slotPrefab) where T : UIScrollSlots
	{
		T list = go.AddComponent<T> ();
		GameObject scrollGO = SocialChild (container, "ScrollView");
		Set (list, "_scrollView", scrollGO.AddComponent<UIScrollView> ());
		Set (list, "_grid", SocialChild (scrollGO, "Grid").AddComponent<UIGrid> ());
		Set (list, "_slotPrefab", slotPrefab);
		return list;
	}

	static GameObject SocialConfirmButton (GameObject parent, UIScrollSelectableSlots list)
	{
		GameObject buttonGO = SocialChild (parent, "ConfirmButton");
		EventDelegate.Add (buttonGO.AddComponent<UIButton> ().onClick, list.OnConfirmClick);
		return buttonGO;
	}

	/// <summary>
	/// A player slot prefab: name, picture (a default one until the player's own is saved), my-row
	/// background and the selection mark.
	/// </summary>
	static GameObject SocialPlayerSlotPrefab<T> (string name) where T : UIFacebookPlayerSlot
	{
		GameObject prefab = Prefab.Create (name);
		T slot = prefab.AddComponent<T> ();
		Set (slot, "_nameLabel", SocialChild (prefab, "Name").AddComponent<UILabel> ());
		UITexture picture = SocialChild (prefab, "Picture").AddComponent<UITexture> ();
		picture.mainTexture = new Texture2D (2, 2);
		Set (slot, "_profileImageTexture", picture);
		Set (slot, "_mySlotBackgroundGOs", new GameObject[] { SocialChild (prefab, "MySlotBackground") });
		GameObject selectedGO = SocialChild (prefab, "Selected");
		selectedGO.SetActive (false);
		Set (slot, "_selectedGO", selectedGO);
		return prefab;
	}
}
