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
		gameFacebookManager = Add<CalriRio.GameFacebookManager> ("GameFacebookManager", manager => {
			// Publish permission is asked for through a message right after login; requests are logged.
			Set (manager, "_askPublishPermissionOnLogin", true);
			Set (manager, "_debugMode", true);
		});

		// The message box's confirm button: closes the message shown last and runs its callback.
		Button (new GameObject ("MessageBox"), "ConfirmButton", () => {
			if (CalriRio.Message.current != null) {
				CalriRio.Message.current.Confirm ();
			}
		});

		ktPlayManager = Add<KTPlayManager> ("KTPlayManager");

		// Everything below is built under an inactive root, which is activated at the end.
		GameObject root = Node (null, "Social", false);

		GameObject connectGO = Node (root, "ConnectButton");
		facebookConnectButton = connectGO.AddComponent<UIFacebookConnectButton> ();
		Set (facebookConnectButton, "_textLabel", Node (connectGO, "Label").AddComponent<UILabel> ());

		Node (root, "SendRequestsButton").AddComponent<UIFacebookSendRequestsButton> ();
		Node (root, "AskForRequestsButton").AddComponent<UIFacebookAskForRequestsButton> ();
		Node (root, "InviteButton").AddComponent<UIFacebookInviteButton> ();
		Node (root, "InviteAllButton").AddComponent<UIFacebookInviteAllButton> ();
		Node (root, "PostCelebrateStoryButton").AddComponent<UIFacebookPostCelebrateStoryButton> ();

		GameObject shareGO = Node (root, "ShareButton");
		facebookShareButton = shareGO.AddComponent<UIFacebookShareButton> ();
		Set (facebookShareButton, "_buttonGO", shareGO);
		Set (facebookShareButton, "_title", "Share");
		Set (facebookShareButton, "_context", "Come and defend your town with me!");
		Set (facebookShareButton, "_tag", "#TowerDefense");

		// Leaderboard: me and my friends by score; the connect hint shows while logged out.
		GameObject leaderboardSlot = SocialPlayerSlotPrefab<UIFacebookLeaderboardSlot> ("FacebookLeaderboardSlot");
		Set (leaderboardSlot.GetComponent<UIFacebookLeaderboardSlot> (), "_rankLabel", Node (leaderboardSlot, "Rank").AddComponent<UILabel> ());
		Set (leaderboardSlot.GetComponent<UIFacebookLeaderboardSlot> (), "_scoreLabel", Node (leaderboardSlot, "Score").AddComponent<UILabel> ());
		GameObject leaderboardGO = Node (root, "Leaderboard");
		facebookLeaderboard = ScrollList<UIFacebookLeaderboard> (leaderboardGO, leaderboardGO, leaderboardSlot);
		Set (facebookLeaderboard, "_facebookConnectHintGO", Node (leaderboardGO, "ConnectHint"));

		// Requests inbox: select requests, then confirm.
		GameObject requestSlot = SocialPlayerSlotPrefab<UIFacebookRequestSlot> ("FacebookRequestSlot");
		UIFacebookRequestSlot requestSlotComponent = requestSlot.GetComponent<UIFacebookRequestSlot> ();
		Set (requestSlotComponent, "_titleLabel", Node (requestSlot, "Title").AddComponent<UILabel> ());
		Set (requestSlotComponent, "_subtitleLabel", Node (requestSlot, "Subtitle").AddComponent<UILabel> ());
		Set (requestSlotComponent, "_hintLabel", Node (requestSlot, "Hint").AddComponent<UILabel> ());
		Set (requestSlotComponent, "_iconSprite", Node (requestSlot, "Icon").AddComponent<UISprite> ());
		GameObject requestsGO = Node (root, "Requests");
		facebookRequests = ScrollList<UIFacebookRequests> (requestsGO, requestsGO, requestSlot);
		Button (requestsGO, "ConfirmButton", facebookRequests.OnConfirmClick);

		// Friend picker: its panel opens on GameFacebookManager.selectFriendsUIShownEvent.
		GameObject selectGO = Node (root, "SelectFriends");
		GameObject selectPanelGO = Node (selectGO, "Panel", false);
		facebookSelectFriends = ScrollList<UIFacebookSelectFriends> (selectGO, selectPanelGO, SocialPlayerSlotPrefab<UIFacebookSelectFriendSlot> ("FacebookSelectFriendSlot"));
		Set (facebookSelectFriends, "_panelGO", selectPanelGO);
		Set (facebookSelectFriends, "_titleLabel", Node (selectPanelGO, "Title").AddComponent<UILabel> ());
		GameObject selectConfirmGO = Button (selectPanelGO, "ConfirmButton", facebookSelectFriends.OnConfirmClick).gameObject;
		Set (facebookSelectFriends, "_buttonLabel", Node (selectConfirmGO, "Label").AddComponent<UILabel> ());
		Set (facebookSelectFriends, "_buttonSprite", Node (selectConfirmGO, "Icon").AddComponent<UISprite> ());

		root.SetActive (true);
	}

	/// <summary>
	/// A player slot prefab: name, picture (a default one until the player's own is saved), my-row
	/// background and the selection mark.
	/// </summary>
	static GameObject SocialPlayerSlotPrefab<T> (string name) where T : UIFacebookPlayerSlot
	{
		GameObject prefab = Prefab.Create (name);
		T slot = prefab.AddComponent<T> ();
		Set (slot, "_nameLabel", Node (prefab, "Name").AddComponent<UILabel> ());
		UITexture picture = Node (prefab, "Picture").AddComponent<UITexture> ();
		picture.mainTexture = new Texture2D (2, 2);
		Set (slot, "_profileImageTexture", picture);
		Set (slot, "_mySlotBackgroundGOs", new GameObject[] { Node (prefab, "MySlotBackground") });
		Set (slot, "_selectedGO", Node (prefab, "Selected", false));
		return prefab;
	}
}
