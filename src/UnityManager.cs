using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

/// <summary>
/// The app's one manager: scene changes without an ad, and the interstitial shown when no
/// rewarded video is ready.
/// </summary>
public class UnityManager {

	private static readonly UnityManager activo = new UnityManager();

	public static UnityManager GetActiveUnityManager {
		get { return activo; }
	}

	public void LoadSceneMute(string nombre) {
		SceneManager.LoadScene(nombre);
	}

	/// <summary>
	/// Loads an interstitial and shows it as soon as it has loaded.
	/// </summary>
	public void ForcePub() {
		InterstitialAd intersticial = new InterstitialAd(Globale.clave_intersticial);
		intersticial.OnAdLoaded += (sender, args) => intersticial.Show();
		intersticial.LoadAd(new AdRequest.Builder().Build());
	}
}
