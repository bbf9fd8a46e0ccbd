// Stand-in for the Prime31 Facebook plugin: its static session and dialog calls.
using System.Collections.Generic;

namespace Prime31
{
	public static class FacebookCombo
	{
		public static void init ()
		{
			FacebookManager.Init ();
		}

		public static bool isSessionValid ()
		{
			return Facebook.instance.isSessionOpen;
		}

		public static void loginWithReadPermissions (string[] permissions)
		{
			FacebookManager.Init ().Login (permissions);
		}

		public static void loginWithPublishPermissions (string[] permissions)
		{
			// Publish and read logins grant alike here.
			FacebookManager.Init ().Login (permissions);
		}

		public static void logout ()
		{
			Facebook.instance.CloseSession ();
		}

		public static List<object> getSessionPermissions ()
		{
			return new List<object> (Facebook.instance.permissions);
		}

		/// <summary>
		/// Sends one request per recipient, from me.
		/// </summary>
		public static void showGameRequestDialog (FacebookGameRequestContent content)
		{
			// No dialog shows here: with no recipients nothing is sent, where the plugin would let
			// the user pick friends.
			if (content.recipients == null) {
				return;
			}
			foreach (string recipient in content.recipients) {
				Facebook.instance.AddRequest (Facebook.instance.me.id, recipient, content.data, content.message);
			}
		}

		public static void showAppInviteDialog (string appLinkUrl, string previewImageUrl)
		{
			Facebook.instance.AddPost ("app_invite", new Dictionary<string, object> { { "link", appLinkUrl }, { "picture", previewImageUrl } });
		}

		public static void showFacebookShareDialog (FacebookShareContent content)
		{
			Facebook.instance.AddPost ("share", new Dictionary<string, object> {
				{ "name", content.title },
				{ "description", content.description },
				{ "link", content.contentURL },
				{ "picture", content.imageURL }
			});
		}
	}
}
