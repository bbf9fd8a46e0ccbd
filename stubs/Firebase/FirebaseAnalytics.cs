// Stand-in for Firebase Analytics: the Firebase.Analytics namespace (the scripts import it and call nothing in it).
namespace Firebase.Analytics
{
	public static class FirebaseAnalytics { }
}
