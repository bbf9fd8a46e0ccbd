// Stand-in for the Prime31 plugins: the base of their web-service clients.
namespace Prime31
{
	public class P31RestKit
	{
		/// <summary>
		/// When set, each request is logged.
		/// </summary>
		public bool debugRequests;
	}
}
