// Stand-in for the GoogleMobileAds ad service: only the members that the game calls. Nothing is
// fetched; a video is ready whenever the service has an ad to serve.
using System;

namespace GoogleMobileAds.Api {

	public class AdRequest {
		public class Builder {
			public AdRequest Build() {
				return new AdRequest();
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs {
		public string Message;
	}

	public class Reward : EventArgs {
		public string Type;
		public double Amount;
	}

	/// <summary>
	/// One for the whole app, so handlers that a screen left attached stay attached.
	/// </summary>
	public class RewardBasedVideoAd {
		/// <summary>
		/// Whether the service has an ad to serve; the example's "ads off" and the tests clear it.
		/// </summary>
		public static bool hay_anuncio = true;
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
		private bool cargado;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		/// <summary>
		/// With no ad to serve nothing is readied and nothing raised: a failure raised at once
		/// would loop, as the handlers ask again at once.
		/// </summary>
		public void LoadAd(AdRequest request, string adUnitId) {
			if (!hay_anuncio) return;
			cargado = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}
		public bool IsLoaded() {
			return cargado && hay_anuncio;
		}
		/// <summary>
		/// Plays the ready video to its end; the next one has to be asked for.
		/// </summary>
		public void Show() {
			if (!IsLoaded()) return;
			cargado = false;
			Console.WriteLine("ad: rewarded video shown");
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdStarted?.Invoke(this, EventArgs.Empty);
			OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 100 });
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}

	public class InterstitialAd {
		public event EventHandler<EventArgs> OnAdLoaded;

		public InterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request) {
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}
		public void Show() {
			Console.WriteLine("ad: interstitial shown");
		}
	}
}
