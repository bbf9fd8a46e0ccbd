// Stand-in for the KTPlay SDK: an error reply.
public class KTError
{
	public long code;
	public string description;
}
