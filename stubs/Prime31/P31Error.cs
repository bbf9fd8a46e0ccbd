// Stand-in for the Prime31 plugins: an error reported by a plugin event.
namespace Prime31
{
	public class P31Error
	{
		public string message;

		public P31Error (string message)
		{
			this.message = message;
		}

		public override string ToString ()
		{
			return message;
		}
	}
}
