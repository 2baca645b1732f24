// Stand-in for the Prime31 Vungle (Android) ads plugin's VungleAndroidManager: the event that says an
// ad has ended. VungleAndroid raises it through the internal Raise method.
namespace Prime31
{
	public class VungleAndroidManager
	{
		public static event System.Action onAdEndEvent;

		internal static void RaiseAdEnd()
		{
			if (onAdEndEvent != null)
				onAdEndEvent();
		}
	}
}
