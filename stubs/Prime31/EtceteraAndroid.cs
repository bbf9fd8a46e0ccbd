// Stand-in for Prime31 Etcetera (Android): the native share sheet; it keeps what was last shared.
using System.IO;
using UnityEngine;

namespace Prime31
{
	public static class EtceteraAndroid
	{
		public static string lastSharedText { get; private set; }
		public static string lastSharedSubject { get; private set; }
		public static string lastSharedImagePath { get; private set; }

		public static void shareWithNativeShareIntent(string text, string subject, string chooserText, string fullPathToImage = null)
		{
			if (fullPathToImage != null && !File.Exists(fullPathToImage)) {
				Debug.LogWarningFormat("EtceteraAndroid:shareWithNativeShareIntent - no file at {0}", fullPathToImage);
				fullPathToImage = null;
			}
			// No chooser opens in this stub; the share is only stored and logged.
			lastSharedText = text;
			lastSharedSubject = subject;
			lastSharedImagePath = fullPathToImage;
			Debug.LogFormat("EtceteraAndroid:shareWithNativeShareIntent - {0}: {1} [{2}]", chooserText, text, fullPathToImage);
		}
	}
}
