// Stand-in for the KTPlay SDK: a signed-in user.
public class KTUser
{
	public string userId;
}
