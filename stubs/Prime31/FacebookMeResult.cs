// Stand-in for the Prime31 Facebook plugin: the reply of getMe.
namespace Prime31
{
	public class FacebookMeResult : FacebookBaseDTO
	{
		public string id;
		public string name;
	}
}
