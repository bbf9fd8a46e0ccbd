// Stand-in for the Prime31 Facebook plugin: the reply of getFriends.
using System.Collections.Generic;

namespace Prime31
{
	public class FacebookFriendsResult : FacebookBaseDTO
	{
		public List<FacebookFriend> data = new List<FacebookFriend> ();
	}
}
