/*
 * Shows the coin total saved under the PlayerPrefs key dineroFull and lets the player earn 100
 * more through a rewarded video popup, or go to the Truck, Settings or FirstScreen scenes. Start
 * reads the total and calls init_video, which subscribes to the shared RewardBasedVideoAd instance
 * and starts a load. The ad events then drive the payout: OnAdStarted clears video_terminado,
 * OnAdRewarded sets it, and OnAdClosed reads it to decide whether to pay. Update polls IsLoaded
 * every frame to restyle the video button and toggle the tapa cover, and OnDisable removes the
 * handlers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class MenuPrincipalController : MonoBehaviour{
	
	public GameObject emergente_video;

	public Text dinerito;
	/// <summary>
	/// In-memory copy of the dineroFull total; each change in this class writes it back to
	/// PlayerPrefs and to dinerito in the same step, so all three stay equal.
	/// </summary>
	private int moneyActual;

	public GameObject bt_video;
	public GameObject tapa;
	public Text txto_bt;
	public Image ima_bt;
	public Sprite bt_on;
	public Sprite bt_off;

	/// <summary>
	/// Ad unit id passed to LoadAd; it is copied from Globale.clave_video inside init_video.
	/// </summary>
	private string clave_video= "";
	private RewardBasedVideoAd rewardBasedVideo;
	private AdRequest request_v;
	private bool tiene_publi_video= false;
	/// <summary>
	/// Set by the rewarded event and read by the closed event, so a video closed before the reward
	/// fires pays nothing.
	/// </summary>
	private bool video_terminado= false;

	void Start () {
		moneyActual= PlayerPrefs.GetInt("dineroFull", 0);
		dinerito.text= moneyActual.ToString()+"$";

		init_video();
	}
	/// <summary>
	/// Without a connection no handlers are attached and rewardBasedVideo stays null until OnVideo
	/// finds one; Update checks for it before calling IsLoaded.
	/// </summary>
	private void init_video(){
		if(!AndroidNativeFunctions.isConnectInternet()){
			tiene_publi_video= false;
			return;
		}
		tiene_publi_video= true;
		clave_video= Globale.clave_video;
		rewardBasedVideo = RewardBasedVideoAd.Instance;

		rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded_v;
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad_v;
		rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened_v;
		rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted_v;
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded_v;
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed_v;
		rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication_v;

		RequestRewardedVideo() ;
	}
	/// <summary>
	/// Builds a fresh AdRequest on each call and reloads the shared ad; it dereferences
	/// rewardBasedVideo, so it must run after init_video has set that field.
	/// </summary>
	private void RequestRewardedVideo() {
		request_v = new AdRequest.Builder().Build();
		rewardBasedVideo.LoadAd(request_v, clave_video);
	}
	public void HandleRewardBasedVideoLoaded_v(object sender, EventArgs args){
		MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
	}
	/// <summary>
	/// Retries at once on failure, so a load that keeps failing keeps issuing new requests.
	/// </summary>
	public void HandleRewardBasedVideoFailedToLoad_v(object sender, AdFailedToLoadEventArgs args) {
		MonoBehaviour.print( "HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
		RequestRewardedVideo();
	}
	public void HandleRewardBasedVideoOpened_v(object sender, EventArgs args){
		MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
	}
	public void HandleRewardBasedVideoStarted_v(object sender, EventArgs args){
		MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
		video_terminado= false;
	}
	/// <summary>
	/// Starts loading the next video before paying out, so Update turns the button back on once
	/// that video arrives.
	/// </summary>
	public void HandleRewardBasedVideoClosed_v(object sender, EventArgs args) {
		MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
		RequestRewardedVideo() ;

		// Example: with 250 saved, a rewarded close gives 350, which is stored under dineroFull
		// and shown as 350$; an unrewarded close only hides the popup.
		if(video_terminado){
			video_terminado=false;
			emergente_video.SetActive(false);

			moneyActual+=100;
			PlayerPrefs.SetInt("dineroFull", moneyActual);
			dinerito.text= moneyActual.ToString()+"$";
		}else{
			emergente_video.SetActive(false);
		}
	}
	/// <summary>
	/// The Reward's Type and Amount are only logged; the payout is the fixed 100 added in the
	/// closed handler.
	/// </summary>
	public void HandleRewardBasedVideoRewarded_v(object sender, Reward args) {
		string type = args.Type;
		double amount = args.Amount;
		MonoBehaviour.print( "HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
		video_terminado= true;
	}
	public void HandleRewardBasedVideoLeftApplication_v(object sender, EventArgs args) {
		MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
	}
	/// <summary>
	/// All seven handlers leave the shared ad with the screen, online or not.
	/// </summary>
	private void OnDisable() {
		if(rewardBasedVideo!= null){
			rewardBasedVideo.OnAdLoaded -= HandleRewardBasedVideoLoaded_v;
			rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad_v;
			rewardBasedVideo.OnAdOpening -= HandleRewardBasedVideoOpened_v;
			rewardBasedVideo.OnAdStarted -= HandleRewardBasedVideoStarted_v;
			rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded_v;
			rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed_v;
			rewardBasedVideo.OnAdLeavingApplication -= HandleRewardBasedVideoLeftApplication_v;
		}
	}
	/// <summary>
	/// Handler for the popup's button. Online with a loaded video, it shows the video and leaves
	/// payment to the closed event. Online without a loaded video, it requests a new load, calls
	/// ForcePub and credits 100 at once. Offline, it closes the popup and shows a toast.
	/// </summary>
	public void OnVideo(){

		if(AndroidNativeFunctions.isConnectInternet()){
			// A screen opened without a connection sets up its video here once a connection
			// exists.
			if(rewardBasedVideo== null) init_video();
			if(rewardBasedVideo.IsLoaded()){
				rewardBasedVideo.Show();
				emergente_video.SetActive(false);
			}else{
				RequestRewardedVideo();
				UnityManager.GetActiveUnityManager.ForcePub();

				// Example: 400 saved becomes 500 here with no video event involved.
				moneyActual+=100;
				PlayerPrefs.SetInt("dineroFull", moneyActual);
				dinerito.text= moneyActual.ToString()+"$";
				emergente_video.SetActive(false);
			}
		}else{
			emergente_video.SetActive(false);
			AndroidNativeFunctions.ShowToast("You need internet connection");
		}
	}
	/// <summary>
	/// true gives white text with the bt_off sprite; false gives grey text with the bt_on sprite.
	/// </summary>
	private void establece_estado_bt(bool state){
		if(!state){
			txto_bt.color= new Color(0.3529412f, 0.3529412f, 0.3529412f);
			ima_bt.sprite= bt_on;
		}else{
			txto_bt.color= new Color(1f, 1f, 1f);
			ima_bt.sprite= bt_off;
		}
	}
	/// <summary>
	/// Escape goes back through UnityManager's LoadSceneMute, while the scene buttons below call
	/// SceneManager directly.
	/// </summary>
	void Update () {
		if (Input.GetKeyUp (KeyCode.Escape)) {
			UnityManager.GetActiveUnityManager.LoadSceneMute ("FirstScreen");
		}
		// Checked every frame, so the button lights up as soon as a load completes; tapa is shown
		// while no video is ready.
		if(rewardBasedVideo!= null && rewardBasedVideo.IsLoaded()){
			establece_estado_bt(true);
			tapa.SetActive(false);
		}else{
			establece_estado_bt(false);
			tapa.SetActive(true);
		}
	}
	public void OnNewGame(){
		SceneManager.LoadScene ("Truck");
	}
	public void OnSettings(){
		SceneManager.LoadScene ("Settings");
	}
	/// <summary>
	/// Only opens the popup; its buttons lead to OnVideo or OnNo.
	/// </summary>
	public void OnExtraCoins(){
		emergente_video.SetActive(true);
	}
	public void OnNo(){
		emergente_video.SetActive(false);
	}
}
