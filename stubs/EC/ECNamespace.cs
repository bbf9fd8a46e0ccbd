// Stand-in for the EC library: its namespace (UIMissions imports it and calls nothing in it).
namespace EC
{
	internal static class ECNamespace { }
}
