// Stand-in for Firebase: the Firebase namespace (the scripts import it and call nothing in it).
namespace Firebase
{
	public static class FirebaseApp { }
}
