// Stand-in for the Unity engine: Screen (a fixed-size screen the host may resize).
namespace UnityEngine
{
	public static class Screen
	{
		static int _width = 1280, _height = 720;

		public static int width => _width;
		public static int height => _height;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			_width = width;
			_height = height;
		}
	}
}
