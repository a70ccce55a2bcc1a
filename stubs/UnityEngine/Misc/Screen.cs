// Stands in for UnityEngine.Screen: the display size in pixels (the host may set another).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}
}
