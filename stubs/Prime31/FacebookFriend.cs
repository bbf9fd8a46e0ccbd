// Stand-in for the Prime31 Facebook plugin: a Facebook user as a friends reply lists it.
namespace Prime31
{
	public class FacebookFriend : FacebookBaseDTO
	{
		public string id;
		public string name;
	}
}
