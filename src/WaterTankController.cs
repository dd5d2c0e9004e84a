using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class WaterTankController : MonoBehaviour 
{
	public Image ima_tan1, ima_tan2, ima_tan3;
	/// <summary>
	/// Tank 1 has no locked sprite because it is never locked.
	/// </summary>
	public Sprite t1, t2, t3;  		// tanques
	public Sprite b2, b3; 			// tanques bloqueados
	public Text dinerito;
	public Text pregunta_precio;
	public GameObject emergente_unlock;			// ventana emergente para desbloquear
	public GameObject emergente_insuficiente; 	// ventana emergente para ver anuncio
	private int moneyActual, tanqueActual;
	private int precio_objetivo;
	/// <summary>
	/// Stored lock state, with 1 meaning locked; a missing t2Lock or t3Lock key defaults to locked.
	/// </summary>
	private bool esta1bloqueado, esta2bloqueado, esta3bloqueado; // t1bloqueado siempre es falso, esta en t1 de inicio
	private string clave_video;

	// video recompensado
	private RewardBasedVideoAd rewardBasedVideo;
	private bool tiene_publi_video;
	private AdRequest request_v;
	private bool video_terminado;


	// Start
	void Start() 
	{		
				
		moneyActual = PlayerPrefs.GetInt("dineroFull", 0);
		dinerito.text = ( moneyActual.ToString() +"$");

		// Comprobamos si los vehiculos estan bloqueados
		// T1 nunca está bloqueado
		esta1bloqueado = false;

		// T2
		if(PlayerPrefs.GetInt("t2Lock", 1) == 1)
		{
			esta2bloqueado = true;
		}else
			esta2bloqueado = false;
		
		// T3
		if(PlayerPrefs.GetInt("t3Lock", 1) == 1)
		{
			esta3bloqueado = true;
		}else
			esta3bloqueado = false;

		// Reads the last chosen tank into tanqueActual; only a tap in OnTanque sets
		// Globale.tanque_act again.
		tanqueActual = Globale.tanque_act;

		// Must run after the lock flags are read, since the sprites depend on them.
		inicia_tanques();

		init_video();
	}

	// Inicializamos el video
	private void init_video()
	{
		// Comprobamos conexion
		if (!AndroidNativeFunctions.isConnectInternet())
		{
			tiene_publi_video = false;
		} else 
		{
			tiene_publi_video = true;
			clave_video = Globale.clave_video;
			this.rewardBasedVideo = RewardBasedVideoAd.Instance;
			this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded_v;
			this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad_v;
			this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened_v;
			this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted_v;
			this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded_v;
			this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed_v;
			this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication_v;
			RequestRewardedVideo();
		}		
	}

	// Pedimos la publi de video
	private void RequestRewardedVideo()
	{this.request_v = new AdRequest.Builder().Build();
		rewardBasedVideo.LoadAd(request_v, clave_video);
	}


	// Called when an ad request has successfully loaded.
	public void HandleRewardBasedVideoLoaded_v(object sender, System.EventArgs args) 
	{
		print("HandleRewardBasedVideoLoaded event received");
	}

	// Called when an ad request failed to load.
	public void HandleRewardBasedVideoFailedToLoad_v (object sender, AdFailedToLoadEventArgs args) 
	{
		MonoBehaviour.print(
			"HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
		// Retries at once on every failure, with no limit or delay, for as long as loads keep
		// failing.
		RequestRewardedVideo();
	}

	// Called when an ad is shown.
	public void HandleRewardBasedVideoOpened_v(object sender, System.EventArgs args) 
	{
		print("HandleRewardBasedVideoOpened event received");
	}

	// Called when the ad starts to play.
	public void HandleRewardBasedVideoStarted_v(object sender, System.EventArgs args) 
	{
		print("HandleRewardBasedVideoStarted event received");
		video_terminado = false;
	}

	// Called when the ad is closed.
	public void HandleRewardBasedVideoClosed_v(object sender, System.EventArgs args) 
	{
		print("HandleRewardBasedVideoClosed event received");

		// Pedimos un nuevo anuncio
		RequestRewardedVideo();

		// Si completó el video, sumamos la recompensa
		if (video_terminado)
		{
			video_terminado = false;
			emergente_unlock.SetActive(false);
			emergente_insuficiente.SetActive(false);
			moneyActual = moneyActual + 100;
			PlayerPrefs.SetInt("dineroFull",moneyActual);
			dinerito.text = (moneyActual.ToString()+"$");
		} else 
		{
			emergente_unlock.SetActive(false);
			emergente_insuficiente.SetActive(false);
		}
	}

	// Called when the user should be rewarded for watching a video.
	public void HandleRewardBasedVideoRewarded_v(object sender, Reward args) 
	{
		string type = args.Type;
		double amount = args.Amount;
		print("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
		video_terminado = true;		
	}

	// Called when the ad click caused the user to leave the application.
	public void HandleRewardBasedVideoLeftApplication_v(object sender, System.EventArgs args) 
	{
		print("HandleRewardBasedVideoLeftApplication event received");
	}


	void OnDisable()
	{
		// Autolimpiamos los eventos, haya internet o no
		if (this.rewardBasedVideo != null)
		{
			this.rewardBasedVideo.OnAdLoaded -= this.HandleRewardBasedVideoLoaded_v;
			this.rewardBasedVideo.OnAdFailedToLoad -= this.HandleRewardBasedVideoFailedToLoad_v;
			this.rewardBasedVideo.OnAdOpening -= this.HandleRewardBasedVideoOpened_v;
			this.rewardBasedVideo.OnAdStarted -= this.HandleRewardBasedVideoStarted_v;
			this.rewardBasedVideo.OnAdRewarded -= this.HandleRewardBasedVideoRewarded_v;
			this.rewardBasedVideo.OnAdClosed -= this.HandleRewardBasedVideoClosed_v;
			this.rewardBasedVideo.OnAdLeavingApplication -= this.HandleRewardBasedVideoLeftApplication_v;
		}
	}




	// Accion para ver un anuncio
	public void OnVideo()	
	{
		// Comprobamos conexion
		if (AndroidNativeFunctions.isConnectInternet())
		{
			// init_video only assigned it if a connection existed at Start; a screen started
			// offline sets up its video here once the connection is back.
			if (this.rewardBasedVideo == null)
			{
				init_video();
			}
			if (this.rewardBasedVideo.IsLoaded())
			{
				this.rewardBasedVideo.Show();
				emergente_unlock.SetActive(false);
				emergente_insuficiente.SetActive(false);
			} else
			{
				// With no loaded video the 100$ reward is still granted below, after showing the
				// ad from UnityManager.ForcePub, so the button always pays out while online.
				RequestRewardedVideo();

				UnityManager.GetActiveUnityManager.ForcePub();

				moneyActual = moneyActual + 100;
				PlayerPrefs.SetInt("dineroFull",moneyActual);
				dinerito.text = (moneyActual.ToString()+"$");
				emergente_unlock.SetActive(false);
				emergente_insuficiente.SetActive(false);
			}
		}else
		{
			emergente_unlock.SetActive(false);
			emergente_insuficiente.SetActive(false);
			AndroidNativeFunctions.ShowToast("You need internet connection");
		}
	}
	// Inicializa las imagenes de los tanques
	private void inicia_tanques()
	{
		// T1 nunca esta bloqueado
		if(!esta1bloqueado)
		{
			ima_tan1.sprite = t1;
		}

		if(esta2bloqueado)
		{
			ima_tan2.sprite = b2;
		} else
			ima_tan2.sprite = t2;

		if(esta3bloqueado)
		{
			ima_tan3.sprite = b3;
		} else
			ima_tan3.sprite = t3;
	}

	void Update ()
	{
		// Android back button maps to Escape, so it behaves like the Back button.
		if (Input.GetKeyUp(KeyCode.Escape)) 
		{
			OnBack();
		}
	}

	// Volver a la ventana anterior
	public void OnBack()
	{
		UnityManager.GetActiveUnityManager.LoadSceneMute("Truck");
	}

	// Accion elegir tanque
	public void OnTanque(int n)
	{ 
		// Stored before the switch so OnYes and desbloquea_tanque know which tank the popup refers
		// to.
		tanqueActual = n;

		switch(n)
		{
		case 1:
			if (!esta1bloqueado)
			{
				Globale.tanque_act = 1;
				// Carga el nivel 
				SceneManager.LoadScene("Level");
			} else 
			{
				desbloquea_tanque();
			}
			break;
		case 2:
			if (!esta2bloqueado)
			{
				Globale.tanque_act = 2;
				// Carga el nivel 
				SceneManager.LoadScene("Level");
			} else 
			{
				desbloquea_tanque();
			}
			break;
		case 3:
			if (!esta3bloqueado)
			{
				Globale.tanque_act = 3;
				// Carga el nivel 
				SceneManager.LoadScene("Level");
			} else 
			{
				desbloquea_tanque();
			}
			break;
		}
	}

	// Desbloquear un vehiculo
	private void desbloquea_tanque()
	{
		if(tanqueActual == 2)
		{
			// These labels must match the prices in get_precio_objetivo, which OnYes actually
			// charges.
			pregunta_precio.text = "1000$";
		}else if(tanqueActual == 3)
		{
			pregunta_precio.text = "1800$";
		}

		emergente_unlock.SetActive(true);
		emergente_insuficiente.SetActive(false);
	}


	// Accion para desbloquear
	public void OnYes()
	{
		// Returns 0 for any tank other than 2 or 3, so the check below then always passes without
		// unlocking anything.
		precio_objetivo = get_precio_objetivo();

		if (moneyActual >= precio_objetivo) 
		{
			// Quitamos el dinero
			if(tanqueActual == 2)
			{
				esta2bloqueado = false;
				PlayerPrefs.SetInt("t2Lock", 0);
				muestra_imagen_desbloqueada(2);
			}else if(tanqueActual == 3)
			{
				esta3bloqueado = false;
				PlayerPrefs.SetInt("t3Lock", 0);
				muestra_imagen_desbloqueada(3);
			}
			
			// Spending happens after the lock flag is cleared; Save is called only here, while the
			// ad rewards rely on PlayerPrefs being written later.
			moneyActual = moneyActual-precio_objetivo;
			PlayerPrefs.SetInt("dineroFull",moneyActual);
			PlayerPrefs.Save();
			// Example: 1200$ saved, buying tank 2 at 1000$ leaves 200$.
			dinerito.text = (string.Empty+moneyActual+"$");
			emergente_unlock.SetActive(false);
			emergente_insuficiente.SetActive(false);

		}else
		{
			emergente_unlock.SetActive(false);
			emergente_insuficiente.SetActive(true);
		}
	}


	// Accion para cancelar el desbloqueo
	public void OnNo_Back()
	{
		emergente_unlock.SetActive(false);
		emergente_insuficiente.SetActive(false);
	}

	private void muestra_imagen_desbloqueada(int imag)
	{
		if(imag == 1)
		{
			ima_tan1.sprite = t1;	
		}else if( imag == 2) 
		{
			ima_tan2.sprite = t2;
		}else if (imag == 3)
		{
			ima_tan3.sprite = t3;
		}
	}

	// Obtiene el precio de desbloqueo segun el tanque seleccionado
	private int get_precio_objetivo()
	{
		int precio = 0;

		switch(tanqueActual)
		{
		case 2:
			precio = 1000;
			break;
		case 3:
			precio = 1800;
			break;
		}

		return precio;
	}

}
