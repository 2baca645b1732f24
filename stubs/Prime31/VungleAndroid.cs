// Stand-in for the Prime31 Vungle (Android) ads plugin's VungleAndroid: an ad is always available and
// playing one takes a moment of game time (AdSeconds), after which VungleAndroidManager.onAdEndEvent
// fires. The ad runs on an object of its own, kept across scene loads like the overlay it stands for.
using System.Collections;
using UnityEngine;

namespace Prime31
{
	public class VungleAndroid
	{
		/// <summary> How long an ad plays, in game seconds. </summary>
		public const float AdSeconds = 1f;

		public static void init(string appId)
		{
			Debug.Log("VungleAndroid: started for " + appId);
		}

		public static bool isVideoAvailable()
		{
			return true;
		}

		public static void playAd()
		{
			Debug.Log("VungleAndroid: playing an ad");
			GameObject ad = new GameObject("VungleAd");
			Object.DontDestroyOnLoad(ad);
			VungleAdPlayer player = ad.AddComponent<VungleAdPlayer>();
			player.StartCoroutine(player.Play());
		}
	}

	/// <summary> The ad being played: ends it after AdSeconds and removes itself. </summary>
	public class VungleAdPlayer : MonoBehaviour
	{
		public IEnumerator Play()
		{
			yield return new WaitForSeconds(VungleAndroid.AdSeconds);
			Debug.Log("VungleAndroid: ad ended");
			Destroy(gameObject);
			VungleAndroidManager.RaiseAdEnd();
		}
	}
}
