// Stand-in for the Prime31 Facebook plugin: what the share dialog posts.
namespace Prime31
{
	public class FacebookShareContent
	{
		public string title;
		public string description;
		public string contentURL;
		public string imageURL;
	}
}
