// Stand-in for Prime31: the P31.Utils namespace (the AR scripts import it and call nothing in it).
namespace P31.Utils
{
	internal static class P31UtilsNamespace { }
}
