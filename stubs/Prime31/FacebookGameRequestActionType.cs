// Stand-in for the Prime31 Facebook plugin: the action type carried by a game request.
namespace Prime31
{
	public enum FacebookGameRequestActionType
	{
		askfor,
		playlife,
		askforlife
	}
}
