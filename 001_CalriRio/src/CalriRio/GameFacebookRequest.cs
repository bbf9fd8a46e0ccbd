/*
 * Holds one incoming game request as its id, the sender's stored player record and its action
 * type. It also gives a display name that falls back to a localized "Someone" when the sender
 * record is null.
 */
using Prime31;
using UnityEngine;

namespace CalriRio
{
    public class GameFacebookRequest
    {
        public string id;
        public GameFacebookPlayer fromInfo;
        public FacebookGameRequestActionType requestActionType;

        public GameFacebookRequest (string id, GameFacebookPlayer fromInfo, FacebookGameRequestActionType requestActionType)
        {
            this.id = id;
            this.fromInfo = fromInfo;
            this.requestActionType = requestActionType;
        }

        public string fromName {
            get {
                return fromInfo != null ? fromInfo.name : LocalizeUtils.Localize (TermCategory.Social, "Someone");
            }
        }

        public override string ToString ()
        {
            // The null-conditional prints an empty sender id instead of throwing when fromInfo is
            // null.
            return string.Format ("[GameFacebookRequest: id={0}, fromInfo.id={1}, requestActionType={2}]", id, fromInfo?.id, requestActionType);
        }
    }
}
