// Stand-in for the Prime31 Facebook plugin: the verb of a graph request.
namespace Prime31
{
	public enum HTTPVerb
	{
		GET,
		POST,
		DELETE
	}
}
