/*
 * Truck selection screen with three trucks: the first is open, and the second and third stay
 * locked until bought for 1000$ or 2000$ from the dineroFull balance. Start reads c2Lock and
 * c3Lock, sets the sprites, and prepares the same rewarded video flow as the menu, which adds 100
 * to the balance. OnCamion either stores the choice in Globale.camion_act and loads WaterTank, or
 * opens the unlock popup. OnYes then charges get_precio_objetivo and clears the lock, or switches
 * to the not-enough popup. camionActual carries the pressed truck between these calls.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class TruckController : MonoBehaviour{
	
	public Image ima_cam1;
	public Image ima_cam2;
	public Image ima_cam3;
	public Sprite c1;
	public Sprite c2;
	public Sprite c3;
	public Sprite b2;
	public Sprite b3;

	public Text dinerito;
	private int moneyActual;

	public Text pregunta_precio;

	public GameObject emergente_unlock;
	public GameObject emergente_insuficiente;

	/// <summary>
	/// Starts as Globale.camion_act and is overwritten by each OnCamion press; desbloquea_camion
	/// and OnYes price whatever value it holds.
	/// </summary>
	private int camionActual;
	private int precio_objetivo;
	/// <summary>
	/// esta1bloqueado is set false in Start and not changed afterwards, so truck 1 does not reach
	/// the unlock path.
	/// </summary>
	private bool esta1bloqueado;
	private bool esta2bloqueado;
	private bool esta3bloqueado;

	private string clave_video= "";
	private RewardBasedVideoAd rewardBasedVideo;
	private AdRequest request_v;
	private bool tiene_publi_video= false;
	private bool video_terminado= false;

	void Start () {
		moneyActual= PlayerPrefs.GetInt("dineroFull", 0);
		dinerito.text= moneyActual.ToString()+"$";

		esta1bloqueado= false;
		// A missing key defaults to 1, so a fresh install sees trucks 2 and 3 as locked; OnYes
		// writes 0 to open them.
		if(PlayerPrefs.GetInt("c2Lock",1)==1){
			esta2bloqueado= true;
		}else{
			esta2bloqueado= false;
		}
		if(PlayerPrefs.GetInt("c3Lock",1)==1){
			esta3bloqueado= true;
		}else{
			esta3bloqueado= false;
		}
		camionActual= Globale.camion_act;

		inicia_camiones();
		init_video();
	}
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
	private void RequestRewardedVideo() {
		request_v = new AdRequest.Builder().Build();
		rewardBasedVideo.LoadAd(request_v, clave_video);
	}
	public void HandleRewardBasedVideoLoaded_v(object sender, EventArgs args){
		MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
	}
	/// <summary>
	/// Retries at once on failure, so repeated failures keep requesting new loads.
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
	/// Hides both popups in either case. When the reward flag is set, it also adds 100; for
	/// example, 900 becomes 1000, which is enough for truck 2.
	/// </summary>
	public void HandleRewardBasedVideoClosed_v(object sender, EventArgs args) {
		MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
		RequestRewardedVideo() ;

		if(video_terminado){
			video_terminado=false;
			emergente_unlock.SetActive(false);
			emergente_insuficiente.SetActive(false);

			moneyActual+=100;
			PlayerPrefs.SetInt("dineroFull", moneyActual);
			dinerito.text= moneyActual.ToString()+"$";
		}else{
			emergente_unlock.SetActive(false);
			emergente_insuficiente.SetActive(false);
		}
	}
	public void HandleRewardBasedVideoRewarded_v(object sender, Reward args) {
		string type = args.Type;
		double amount = args.Amount;
		MonoBehaviour.print( "HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
		video_terminado= true;
	}
	public void HandleRewardBasedVideoLeftApplication_v(object sender, EventArgs args) {
		MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
	}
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
	/// Online with a loaded video, it shows the video and lets the closed event pay. Online without
	/// a loaded video, it reloads, calls ForcePub and pays 100 at once. Offline, it closes both
	/// popups and shows a toast.
	/// </summary>
	public void OnVideo(){

		if(AndroidNativeFunctions.isConnectInternet()){
			// A screen started offline sets up its video once the connection is back.
			if(rewardBasedVideo== null) init_video();
			if(rewardBasedVideo.IsLoaded()){
				rewardBasedVideo.Show();
				emergente_unlock.SetActive(false);
				emergente_insuficiente.SetActive(false);
			}else{
				RequestRewardedVideo();
				UnityManager.GetActiveUnityManager.ForcePub();

				// Credits 100 here without waiting for any video event.
				moneyActual+=100;
				PlayerPrefs.SetInt("dineroFull", moneyActual);
				dinerito.text= moneyActual.ToString()+"$";
				emergente_unlock.SetActive(false);
				emergente_insuficiente.SetActive(false);
			}
		}else{
			emergente_unlock.SetActive(false);
			emergente_insuficiente.SetActive(false);
			AndroidNativeFunctions.ShowToast("You need internet connection");
		}
	}
	/// <summary>
	/// Truck 1 has no locked sprite, so its image is replaced only when it is open; trucks 2 and 3
	/// show b2 or b3 when locked and c2 or c3 otherwise.
	/// </summary>
	private void inicia_camiones(){
		if(!esta1bloqueado){
			ima_cam1.sprite= c1;
		}
		if(esta2bloqueado){
			ima_cam2.sprite= b2;
		}else{
			ima_cam2.sprite= c2;
		}
		if(esta3bloqueado){
			ima_cam3.sprite= b3;
		}else{
			ima_cam3.sprite= c3;
		}
	}
	void Update () {
		if (Input.GetKeyUp (KeyCode.Escape)) {
			OnBack ();
		}
	}
	public void OnBack(){
		UnityManager.GetActiveUnityManager.LoadSceneMute ("Menu");
	}
	/// <summary>
	/// An n outside 1 to 3 still sets camionActual but matches no case, so no scene loads and no
	/// popup opens.
	/// </summary>
	public void OnCamion(int n){
		camionActual= n;
		switch(n){
		case 1:
			if(!esta1bloqueado){
				Globale.camion_act= 1;
				SceneManager.LoadScene ("WaterTank");
			}else{
				desbloquea_camion();
			}
			break;
		case 2:
			if(!esta2bloqueado){
				Globale.camion_act= 2;
				SceneManager.LoadScene ("WaterTank");
			}else{
				desbloquea_camion();
			}
			break;
		case 3:
			if(!esta3bloqueado){
				Globale.camion_act= 3;
				SceneManager.LoadScene ("WaterTank");
			}else{
				desbloquea_camion();
			}
			break;
		}
	}
	/// <summary>
	/// Sets only the price label; the amount actually charged comes from get_precio_objetivo, so
	/// both must agree on 1000 and 2000.
	/// </summary>
	private void desbloquea_camion(){
		if(camionActual== 2){
			pregunta_precio.text= "1000$";
		}else if(camionActual== 3){
			pregunta_precio.text= "2000$";
		}
		emergente_unlock.SetActive(true);
		emergente_insuficiente.SetActive(false);
	}
	/// <summary>
	/// Example: with 1500 saved and truck 3 selected, the price is 2000, so the not-enough popup
	/// opens. With truck 2 selected, the lock clears and the balance becomes 500.
	/// </summary>
	public void OnYes(){
		precio_objetivo= get_precio_objetivo();
		if(moneyActual>=precio_objetivo){
			if(camionActual== 2){
				esta2bloqueado= false;
				PlayerPrefs.SetInt("c2Lock",0);
				muestra_imagen_desbloqueada(2);
			}else if(camionActual== 3){
				esta3bloqueado= false;
				PlayerPrefs.SetInt("c3Lock",0);
				muestra_imagen_desbloqueada(3);
			}
			// Deducted in the same branch that writes c2Lock or c3Lock, so one PlayerPrefs.Save
			// stores both the lock and the new balance.
			moneyActual= moneyActual- precio_objetivo;
			PlayerPrefs.SetInt("dineroFull", moneyActual);
			PlayerPrefs.Save();

			dinerito.text= ""+moneyActual+"$";

			emergente_unlock.SetActive(false);
			emergente_insuficiente.SetActive(false);
		}else{
			emergente_unlock.SetActive(false);
			emergente_insuficiente.SetActive(true);
		}
	}
	public void OnNo_Back(){
		emergente_unlock.SetActive(false);
		emergente_insuficiente.SetActive(false);
	}
	private void muestra_imagen_desbloqueada(int imag){
		if(imag== 1){
			ima_cam1.sprite= c1;
		}else if(imag== 2){
			ima_cam2.sprite= c2;
		}else if(imag== 3){
			ima_cam3.sprite= c3;
		}
	}
	/// <summary>
	/// Returns 0 for any truck other than 2 or 3, which lets OnYes's balance check pass with
	/// nothing charged.
	/// </summary>
	private int get_precio_objetivo(){
		int precio=0;
		switch(camionActual){
		case 2: precio = 1000;
			break;
		case 3: precio = 2000;
			break;
		}
		return precio;
	}
}
