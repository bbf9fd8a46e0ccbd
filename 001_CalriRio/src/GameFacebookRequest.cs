/*
 * Holds one incoming game request: its Graph ID, the sender's player record when it is known, and
 * the request action type.
 */
using UnityEngine;
using Prime31;

public class GameFacebookRequest
{
	public string id;
	public GameFacebookPlayer fromInfo;
	public FacebookGameRequestActionType requestActionType;

	public GameFacebookRequest(string id, GameFacebookPlayer fromInfo, FacebookGameRequestActionType requestActionType)
	{
		this.id = id;
		this.fromInfo = fromInfo;
		this.requestActionType = requestActionType;
	}
	
	public string fromName
	{
		get
		{
			// An unknown sender is shown with the localized placeholder instead of a name.
			if (fromInfo != null)
				return fromInfo.name;

			return LocalizeUtils.Localize(TermCategory.Social, "Someone");
		}
	}
	
	public override string ToString()
	{
		return string.Format("[GameFacebookRequest: id={0}, fromInfo.id={1}, requestActionType={2}]", id, fromInfo != null ? fromInfo.id : null, requestActionType);
	}
}
