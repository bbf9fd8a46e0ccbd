/*
 * Shares a file from persistent data storage through the Android native share intent, then calls
 * the completion callback after a half-second timer. It does not wait for the user's share result.
 * A missing file logs an error, and nothing is shared.
 */
using UnityEngine;
using System.IO;
using Prime31;
using UnityEngine.Events;

public static class ShareManager
{
	#region Event

	static UnityAction _completedAction;
	static UnityAction _cancelledAction;
	
	#endregion
	
	/// <param name="filename">file name (only)</param>
	public static void Share(string filename, string title, string context, string link, string hashTags, 
	                         UnityAction onComplete, UnityAction onCancel = null)
	{
		string filePath = Path.Combine(Application.persistentDataPath, filename);
		
		// The callbacks are stored before the file check, so a failed call still replaces the
		// previous ones.
		_completedAction = onComplete;
		_cancelledAction = onCancel;
		
		if (!File.Exists(filePath))
		{
			Debug.LogErrorFormat("ShareManager:Show - There is no screenshot available at path={0}", filePath);
			return;
		}
		
		// tw keeps the bare text, while context gets the link and hashtags appended on new lines
		// when present.
		string tw = context;
		if (!string.IsNullOrEmpty(link)) {
			context += "\n" + link;
		}
		
		if (!string.IsNullOrEmpty(hashTags)) {
			context += "\n" + hashTags;
		}
		
		EtceteraAndroid.shareWithNativeShareIntent(context,title, tw, filePath);
		// Completion is signalled on a fixed delay, whatever the user does in the share sheet.
		TimeManager.Invoke(OnCompleted, 0.5f);
		
	}
	
	static void OnCompleted()
	{
		if(_completedAction != null)
		{
			_completedAction();
		}
	}
	
	static void OnCancelled()
	{
		if(_cancelledAction != null)
		{
			_cancelledAction();
		}
	}
}
