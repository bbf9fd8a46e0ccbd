// Stand-in for the Prime31 Facebook plugin: the scene object that raises the plugin's events.
using System;
using System.Collections;
using UnityEngine;

namespace Prime31
{
	public class FacebookManager : MonoBehaviour
	{
		public static event Action sessionOpenedEvent;
		public static event Action<P31Error> loginFailedEvent;

		private static FacebookManager _instance;

		/// <summary>
		/// Made on init, and again when a login finds the scene cleared.
		/// </summary>
		internal static FacebookManager Init ()
		{
			if (_instance == null) {
				_instance = new GameObject ("FacebookManager").AddComponent<FacebookManager> ();
			}
			return _instance;
		}

		/// <summary>
		/// The login dialog answers on the next frame, never inside the call that opened it.
		/// </summary>
		internal void Login (string[] permissions)
		{
			StartCoroutine (LoginCoroutine (permissions));
		}

		private IEnumerator LoginCoroutine (string[] permissions)
		{
			yield return null;

			if (Facebook.instance.refuseLogin) {
				if (loginFailedEvent != null) {
					loginFailedEvent (new P31Error ("The user cancelled the login"));
				}
				yield break;
			}

			Facebook.instance.OpenSession (permissions);
			if (sessionOpenedEvent != null) {
				sessionOpenedEvent ();
			}
		}
	}
}
