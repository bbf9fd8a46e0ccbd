// Stand-in for the Prime31 Facebook plugin: the base of its reply objects.
namespace Prime31
{
	public class FacebookBaseDTO
	{
	}
}
