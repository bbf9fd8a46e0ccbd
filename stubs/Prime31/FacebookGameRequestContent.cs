// Stand-in for the Prime31 Facebook plugin: what the game request dialog sends.
using System.Collections.Generic;

namespace Prime31
{
	public class FacebookGameRequestContent
	{
		public string title;
		public string message;
		public List<string> recipients;
		public FacebookGameRequestActionType requestActionType;
		public string objectId;
		public string data;
		public bool frictionlessRequestsEnabled;
	}
}
