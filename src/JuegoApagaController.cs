/*
 * Runs a timed hose round around a heat value, TotalHot, shown on a Slider. HotValue ticks every
 * 0.05 s of scaled time: heat rises while no hose is held and falls while held hoses still have
 * water. The round ends with the game-over panel at 100, or with the success panel and a saved
 * reward of 100 money below 0. Press and release handlers set the agua_pulsada flags, Update
 * counts spray frames against the tank capacity and swaps an empty side to its recharge button,
 * and recharge taps refill that side. Level progress is written to PlayerPrefs before leaving.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class JuegoApagaController : MonoBehaviour {


	public Image bt_agua_izq;
	public Image bt_agua_der;
	public Image bt_recarga_izq;
	public Image bt_recarga_der;
	public Sprite ima_recargaDer_off;
	public Sprite ima_recargaIzq_off;
	public Sprite ima_recargaDer_on;
	public Sprite ima_recargaIzq_on;
	public Sprite ima_aguaDer_on;
	public Sprite ima_aguaDer_off;
	public Sprite ima_aguaIzq_on;
	public Sprite ima_aguaIzq_off;


	private bool puede_recargar_izq;
	private bool puede_recargar_der;
	private bool tiene_agua_izq;
	private bool tiene_agua_der;

	/// <summary>
	/// The bt counters count frames of spraying per side and are compared with capacidad_tanque in
	/// Update. The recarga counters hold a recharge percentage that rises by 2 per tap.
	/// </summary>
	private int contador_bt_izq;
	private int contador_bt_der;
	private int contador_recarga_izq;
	private int contador_recarga_der;
	public GameObject porcen_izq;
	public GameObject porcen_der;

	public GameObject panel_pausa;
	public GameObject loading;
	public GameObject panel_finish_ok;
	public GameObject panel_finish_gameover;

	/// <summary>
	/// Heat on a 0 to 100 scale. Start sets it per level, and HotValue moves it every Interval
	/// seconds.
	/// </summary>
	private float TotalHot = 20.0f;
	private float Interval = 0.05f;
	public Image barrita;
	public GameObject fill_area;
	public Sprite b_roja;
	public Sprite b_azul;
	public Text texto_continue;

	public Slider Slider ;
	public GameObject pantalla_info;
	public AudioSource sirena;
	public AudioSource aguaIzq;
	public AudioSource aguaDer;
	public AudioSource fuegor;
	public AudioSource lose;
	public AudioSource win;

	private bool ha_sonado;

	public GameObject luz_1;
	public GameObject luz_2;
	public GameObject luz_3;
	public GameObject luz_4;
	private bool estan_encendidas;
	private bool ha_pulsado;

	public GameObject chorro1;
	public GameObject chorro2;
	private bool agua_pulsada1;
	private bool agua_pulsada2;

	/// <summary>
	/// Frames of spray each side gets before its tank is empty: 500, 750 or 1000 depending on
	/// Globale.tanque_act.
	/// </summary>
	private int capacidad_tanque;
	private int nivelActual;

	// cargando el nivel
	public Transform target1;
	public Transform target2;

	private int moneyActual;

	/// <summary>
	/// Awake runs before any Start, so both sprays are hidden with zero particle lifetime and every
	/// counter is cleared before the UI can reach the hose handlers.
	/// </summary>
	void Awake() {
		chorro1.SetActive(false);
		chorro1.GetComponent<EllipsoidParticleEmitter> ().maxEnergy = 0.0f;
		chorro2.SetActive(false);
		chorro2.GetComponent<EllipsoidParticleEmitter> ().maxEnergy = 0.0f;

		contador_bt_izq = 0;
		contador_bt_der = 0;
		contador_recarga_izq = 0;
		contador_recarga_der = 0;
		porcen_izq.SetActive(false);
		porcen_der.SetActive(false);

	}
	// Use this for initialization
	void Start () {

		// Money is stored as an int under "dineroFull". HotValue adds to this cached copy and
		// writes it back on a win.
		moneyActual = PlayerPrefs.GetInt("dineroFull", 0);
		Time.timeScale = 1.0f;
		Globale.tiempo_juego = establece_tiempos ();
		Globale.juego_pausado = false;
		Globale.juego_completado = false;


		nivelActual = Globale.nivel_act;

		// Level 12 is the last, so the continue button there leads out instead of onward.
		if (nivelActual == 12) {
			texto_continue.text = "FINISH";
		} else {
			texto_continue.text = "NEXT LEVEL";
		}


		// Starting heat by level: 20 at level 1 or below, 35 for levels 2 and 3, 50 for 4 to 6, 60
		// for 7 to 9, and 75 from level 10 on.
		if (nivelActual <=1) {
			TotalHot = 20.0f;
		} else if (nivelActual > 1 && nivelActual <= 3) {
			TotalHot = 35.0f;
		} else if (nivelActual > 3 && nivelActual <= 6) {
			TotalHot = 50.0f;
		} else if (nivelActual > 6 && nivelActual <= 9) {
			TotalHot = 60.0f;
		} else if (nivelActual >= 10) {
			TotalHot = 75.0f;
		}

		// While the info screen is up, the heat coroutine is not started here; OnDone starts it
		// once the screen is dismissed.
		if (Globale.tiene_info) {
			Time.timeScale = 0.0f;
			AudioListener.volume = 0.0f;
			Globale.juego_pausado = true;
		} else {
			Time.timeScale = 1.0f;
			AudioListener.volume = 1.0f;
			Globale.juego_pausado = false;
			Slider.value = TotalHot;
			StartCoroutine (HotValue ());
		}
			
		anima_luces ();

		// al iniciar tiene agua el boton de los lados
		establece_boton(1, false);
		establece_boton(2, false);
		establece_boton(3, true);
		establece_boton(4, true);

		if (Globale.tiene_info) {
			Time.timeScale = 0.0f;
			AudioListener.volume = 0.0f;
			Globale.juego_pausado = true;
			detiene_sonido (sirena);
		} else {
			Time.timeScale = 1.0f;
			AudioListener.volume = 1.0f;
			Globale.juego_pausado = false;
			reproduce_sonido (sirena);
		}

		// The capacity must be set before the first Update compares the spray counters with it,
		// and Start always runs before that frame.
		establece_capacidad_tanque ();
	}

	void reproduce_sonido(AudioSource soni) {
		if (Globale.sonido) {
			if (soni.isPlaying) {
				soni.Stop ();
			}
			soni.Play ();
		}
	}

	void detiene_sonido(AudioSource soni) {
		if (soni.isPlaying) {
			soni.Stop ();
		}
	}
	/// <summary>
	/// At level 1 with no hose held, heat rises by 0.03 per 0.05 s, which is 0.6 per second, so it
	/// climbs from 20 to 100 in about 133 s. With both hoses spraying and tanque_act 1, it falls by
	/// 0.15 per tick, which is 3 per second, so it drops below 0 from 20 in about 7 s.
	/// </summary>
	IEnumerator HotValue(){
		reproduce_sonido (fuegor);
		while (true){
			// WaitForSeconds uses scaled time, so the heat stops changing while Time.timeScale is
			// 0 during a pause.
			yield return new WaitForSeconds(Interval);
			if (!agua_pulsada1 && !agua_pulsada2) {
				if (nivelActual <=1) {
					TotalHot += 0.03f;
				} else if (nivelActual > 1 && nivelActual <= 3) {
					TotalHot += 0.04f;
				} else if (nivelActual > 3 && nivelActual <= 6) {
					TotalHot += 0.06f;
				} else if (nivelActual > 6 && nivelActual <= 9) {
					TotalHot += 0.08f;
				} else if (nivelActual >= 10) {
					TotalHot += 0.1f;
				}
			} else if ( (!agua_pulsada1 && agua_pulsada2) ||
				(agua_pulsada1 && !agua_pulsada2) || (cargando_tanque_izq != cargando_tanque_der) ) {

				// This branch is reached when exactly one hose is held, or when both are held and
				// only one tank is recharging. Heat drops at the single-hose rate only when a held
				// hose's tank is not recharging. When both hoses are held and both tanks are
				// recharging, no branch matches and the heat stays where it is.
				if ( (agua_pulsada2 && !cargando_tanque_der) ||
					(agua_pulsada1 && !cargando_tanque_izq) ) {
					
					if (nivelActual <=1) {
						TotalHot -= 0.05f;
					} else if (nivelActual > 1 && nivelActual <= 3) {
						TotalHot -= 0.03f;
					} else if (nivelActual > 3 && nivelActual <= 6) {
						TotalHot -= 0.02f;
					} else if (nivelActual > 6 && nivelActual <= 9) {
						TotalHot -= 0.015f;
					} else if (nivelActual >= 10) {
						TotalHot -= 0.01f;
					}
				}
			} else if (agua_pulsada1 && agua_pulsada2 && (!cargando_tanque_izq && !cargando_tanque_der)) {
				if (nivelActual <=1) {
					switch (Globale.tanque_act) {
					case 1:
						TotalHot -= 0.15f;
						break;
					case 2:
						TotalHot -= 0.17f;
						break;
					case 3:
						TotalHot -= 0.2f;
						break;
					}
				} else if (nivelActual > 1 && nivelActual <= 3) {
					switch (Globale.tanque_act) {
					case 1:
						TotalHot -= 0.05f;
						break;
					case 2:
						TotalHot -= 0.1f;
						break;
					case 3:
						TotalHot -= 0.15f;
						break;
					}
				} else if (nivelActual > 3 && nivelActual <= 6) {
					switch (Globale.tanque_act) {
					case 1:
						TotalHot -= 0.04f;
						break;
					case 2:
						TotalHot -= 0.07f;
						break;
					case 3:
						TotalHot -= 0.1f;
						break;
					}
				} else if (nivelActual > 6 && nivelActual <= 9) {
					switch (Globale.tanque_act) {
					case 1:
						TotalHot -= 0.03f;
						break;
					case 2:
						TotalHot -= 0.06f;
						break;
					case 3:
						TotalHot -= 0.09f;
						break;
					}
				} else if (nivelActual >= 10) {
					switch (Globale.tanque_act) {
					case 1:
						TotalHot -= 0.01f;
						break;
					case 2:
						TotalHot -= 0.05f;
						break;
					case 3:
						TotalHot -= 0.1f;
						break;
					}
				}
				
			}

			// The limits are checked after the update, so a single tick can end the round.
			Slider.value = TotalHot;
			// Setting Globale.juego_pausado makes Update silence every loop, while timeScale stays
			// at 1 so the panel buttons and scene loads still run. ha_sonado limits the sound, the
			// vibration and, on a win, the reward to one time each.
			if(TotalHot >= 100f)
			{
				establece_barra ("roja");
				Globale.juego_pausado = true;
				Time.timeScale = 1.0f;
				panel_finish_gameover.SetActive (true);
				if (!ha_sonado) {
					ha_sonado = true;
					reproduce_sonido (lose);
					if (Globale.vibracion) {
						Vibration.Vibrate(100);
					}
				}
				yield break;
			}
			if(TotalHot < 0f)
			{
				establece_barra ("azul");
				Globale.juego_pausado = true;
				Time.timeScale = 1.0f;
				panel_finish_ok.SetActive (true);
				if (!ha_sonado) {
					ha_sonado = true;
					reproduce_sonido (win);
					if (Globale.vibracion) {
						Vibration.Vibrate(100);
					}
					// The reward adds 100 to the cached money and saves it, so for example 250
					// becomes 350.
					moneyActual = moneyActual + 100;
					PlayerPrefs.SetInt("dineroFull", moneyActual);
				}
				yield break;
			}

		}
	}

	/// <summary>
	/// Hides the slider fill and recolors barrita. Any string other than "roja" or "azul" only
	/// hides the fill.
	/// </summary>
	void establece_barra(string color) {
		fill_area.SetActive (false);
		if (color.Equals ("roja")) {
			barrita.sprite = b_roja;
		} else if (color.Equals ("azul")) {
			barrita.sprite = b_azul;
		}

	}

	/// <summary>
	/// Level time runs from 180 s at level 1 down to 120 s at level 12, and other levels keep the
	/// 120 default. The value goes to Globale.tiempo_juego.
	/// </summary>
	int establece_tiempos() {
		int tiempo = 120;
		switch (Globale.nivel_act) {
		case 1:
			tiempo = 180;
			break;
		case 2:
			tiempo = 175;
			break;
		case 3:
			tiempo = 165;
			break;
		case 4:
			tiempo = 160;
			break;
		case 5:
			tiempo = 155;
			break;
		case 6:
			tiempo = 150;
			break;
		case 7:
			tiempo = 145;
			break;
		case 8:
			tiempo = 140;
			break;
		case 9:
			tiempo = 135;
			break;
		case 10:
			tiempo = 130;
			break;
		case 11:
			tiempo = 125;
			break;
		case 12:
			tiempo = 120;
			break;
		}

		return tiempo;
	}

	/// <summary>
	/// pos_bt 1 and 2 are the left and right recharge buttons, and 3 and 4 the left and right water
	/// buttons; estado sets both the flag and the sprite. Turning water off also zeroes that
	/// spray's particle lifetime, so a hose that is still held stops showing.
	/// </summary>
	void establece_boton(int pos_bt, bool estado) {

		if (pos_bt == 1) {
			if (estado) {
				puede_recargar_izq = true;
				bt_recarga_izq.sprite = ima_recargaIzq_on;
			} else {
				puede_recargar_izq = false;
				bt_recarga_izq.sprite = ima_recargaIzq_off;
			}
		} else if (pos_bt == 2) {
			if (estado) {
				puede_recargar_der = true;
				bt_recarga_der.sprite = ima_recargaDer_on;
			} else {
				puede_recargar_der = false;
				bt_recarga_der.sprite = ima_recargaDer_off;
			}
		} else if (pos_bt == 3) {
			if (estado) {
				tiene_agua_izq = true;
				bt_agua_izq.sprite = ima_aguaIzq_on;
			} else {
				tiene_agua_izq = false;
				bt_agua_izq.sprite = ima_aguaIzq_off;
				chorro1.GetComponent<EllipsoidParticleEmitter> ().maxEnergy = 0.0f;
			}
		} else if (pos_bt == 4) {
			if (estado) {
				tiene_agua_der = true;
				bt_agua_der.sprite = ima_aguaDer_on;
			} else {
				tiene_agua_der = false;
				bt_agua_der.sprite = ima_aguaDer_off;
				chorro2.GetComponent<EllipsoidParticleEmitter> ().maxEnergy = 0.0f;
			}
		}
	}

	/// <summary>
	/// Each allowed tap adds 2 percent. After 50 taps the label shows 100%, and the 51st tap
	/// completes the refill: it swaps back to the water button and clears the recharging flag that
	/// HotValue reads. A tap when recharging is not allowed only vibrates.
	/// </summary>
	public void recarga_boton_izq() {
		if (puede_recargar_izq) {
			if (contador_recarga_izq < 100) {
				contador_recarga_izq = contador_recarga_izq + 2;
				porcen_izq.GetComponent<Text>().text = contador_recarga_izq + "%";
			} else if (contador_recarga_izq >= 100) {

				contador_recarga_izq = 0;
				establece_boton (1, false);
				establece_boton (3, true);
				porcen_izq.SetActive(false);
				cargando_tanque_izq = false;
			}
		} else {
			if (Globale.vibracion) {
				Vibration.Vibrate(100);
			}
		}
	}

	public void recarga_boton_der() {
		if (puede_recargar_der) {
			if (contador_recarga_der < 100) {
				contador_recarga_der = contador_recarga_der + 2;
				porcen_der.GetComponent<Text>().text = contador_recarga_der + "%";
			} else if (contador_recarga_der >= 100) {

				contador_recarga_der = 0;
				establece_boton (2, false);
				establece_boton (4, true);
				porcen_der.SetActive(false);
				cargando_tanque_der = false;
			}
		} else {
			if (Globale.vibracion) {
				Vibration.Vibrate(100);
			}
		}
	}

	/// <summary>
	/// Press handler, ignored while the tank is empty. maxEnergy 7 is the particle lifetime that
	/// makes the spray visible. agua_pulsada1 drives both HotValue and the frame counter in Update.
	/// </summary>
	public void muestra_chorro_izq() {
		if (tiene_agua_izq) {
			reproduce_sonido (aguaIzq);
			agua_pulsada1 = true;

			chorro1.SetActive(true);
			chorro1.GetComponent<EllipsoidParticleEmitter> ().maxEnergy = 7.0f;
		}
	}

	public void muestra_chorro_der() {
		if (tiene_agua_der) {
			reproduce_sonido (aguaDer);
			agua_pulsada2 = true;
			chorro2.SetActive(true);
			chorro2.GetComponent<EllipsoidParticleEmitter> ().maxEnergy = 7.0f;
		}
	}

	/// <summary>
	/// Release handler. It leaves chorro1 active and only zeroes the particle lifetime.
	/// </summary>
	public void oculta_chorro_izq() {
		detiene_sonido (aguaIzq);
		agua_pulsada1 = false;
		chorro1.GetComponent<EllipsoidParticleEmitter> ().maxEnergy = 0.0f;
	}

	public void oculta_chorro_der() {
		detiene_sonido (aguaDer);
		agua_pulsada2 = false;
		chorro2.GetComponent<EllipsoidParticleEmitter> ().maxEnergy = 0.0f;
	}

	void anima_luces() {
		StartCoroutine(parpadea());
	}

	/// <summary>
	/// Lights 1 and 3 alternate with lights 2 and 4 every 0.2 s of scaled time, so the blinking
	/// freezes while paused.
	/// </summary>
	IEnumerator parpadea()
	{
		while(true)
		{
			luz_1.SetActive(true);
			luz_2.SetActive (false);
			luz_3.SetActive(true);
			luz_4.SetActive (false);
			yield return new WaitForSeconds(0.2f);

			luz_1.SetActive(false);
			luz_2.SetActive (true);
			luz_3.SetActive(false);
			luz_4.SetActive (true);
			yield return new WaitForSeconds(0.2f);
		}
	}

	void establece_capacidad_tanque() {
		switch (Globale.tanque_act) {
		case 1:
			capacidad_tanque = 500;
			break;
		case 2:
			capacidad_tanque = 750;
			break;
		case 3:
			capacidad_tanque = 1000;
			break;
		}
	}

	// Update is called once per frame
	void Update () {
		if ((Input.GetKeyUp (KeyCode.Escape)) ) {
			if (!Globale.juego_pausado) {
				pausa_juego ();
			} else {
				restaura_juego ();
			}
		}

		// The counters grow by one per frame while a hose with water is held, so the spray time
		// depends on frame rate; 500 frames at 60 fps is about 8 s.
		if (agua_pulsada1 && tiene_agua_izq) {
			contador_bt_izq = contador_bt_izq + 1;
		}

		if (agua_pulsada2 && tiene_agua_der) {
			contador_bt_der = contador_bt_der + 1;
		}

		// _wait sets this flag one second after the loading panel appears. It is cleared before
		// the load starts, so the load is requested once.
		if (esta_cargado) {
			esta_cargado = false;
			SceneManager.LoadSceneAsync ("Game");
		}

		rotacion ();

		// When the left tank empties, the counter restarts, the water button turns off and the
		// recharge button turns on showing "0%". cargando_tanque_izq then tells HotValue that this
		// side no longer cools. For example, a capacity of 750 at 60 fps empties after 12.5 s of
		// holding.
		if (contador_bt_izq >= capacidad_tanque) {
			if (Globale.vibracion) {
				Vibration.Vibrate(100);
			}
			detiene_sonido(aguaIzq);
			contador_bt_izq = 0;
			establece_boton (3, false);
			establece_boton (1, true);
			porcen_izq.SetActive(true);
			porcen_izq.GetComponent<Text>().text = "0%";
			cargando_tanque_izq = true;
		}

		// The right side runs independently of the left.
		if (contador_bt_der >= capacidad_tanque) {
			if (Globale.vibracion) {
				Vibration.Vibrate(100);
			}
			detiene_sonido(aguaDer);
			contador_bt_der = 0;
			establece_boton (4, false);
			establece_boton (2, true);
			porcen_der.SetActive(true);
			porcen_der.GetComponent<Text>().text = "0%";
			cargando_tanque_der = true;
		}
		// While paused, or after the round has ended, every looping sound stops. On resume the
		// siren and the fire loop restart together, keyed on the siren alone.
		if (Globale.juego_pausado) {
			detiene_sonido (sirena);
			detiene_sonido(aguaDer);
			detiene_sonido(aguaIzq);
			detiene_sonido (fuegor);
		} else {
			if (!sirena.isPlaying) {
				reproduce_sonido (sirena);
				reproduce_sonido (fuegor);
			}
		}
	}

	/// <summary>
	/// Dismisses the info screen and starts HotValue, which Start skipped in this case. The volume
	/// goes to 1 whatever Globale.sonido says.
	/// </summary>
	public void OnDone() {
		pantalla_info.SetActive (false);
		Globale.juego_pausado = false;
		Time.timeScale = 1.0f;
		AudioListener.volume = 1.0f;
		Slider.value = TotalHot;
		StartCoroutine (HotValue ());
	}

	/// <summary>
	/// Setting timeScale to 0 also stalls HotValue and the light blink. The listener volume is left
	/// as it is, and Update stops the sounds instead.
	/// </summary>
	public void pausa_juego() {
		if (Globale.vibracion) {
			Vibration.Vibrate(100);
		}
		Globale.juego_pausado = true;
		Time.timeScale = 0.0f;
		panel_pausa.SetActive (true);
	}

	public void restaura_juego() {
		Globale.juego_pausado = false;
		Time.timeScale = 1.0f;
		panel_pausa.SetActive (false);
	}

	public void reinicia_juego() {
		Time.timeScale = 1.0f;
		SceneManager.LoadSceneAsync (SceneManager.GetActiveScene ().name);
	}

	public void exit() {
		Time.timeScale = 1.0f;
		SceneManager.LoadSceneAsync ("FirstScreen");
	}

	public void exit_completado() {
		establece_nivel ();
		Time.timeScale = 1.0f;
		SceneManager.LoadSceneAsync ("FirstScreen");
	}

	/// <summary>
	/// establece_nivel runs first. nivelActual still holds the value cached in Start, so the check
	/// refers to the level just finished. Below 12, the loading panel shows and Update loads "Game"
	/// one second later.
	/// </summary>
	public void continua_juego() {
		establece_nivel ();
		Time.timeScale = 1.0f;
		if (nivelActual != 12) {
			loading.SetActive (true);
			Wait (1.0f);
		} else {
			SceneManager.LoadSceneAsync ("FirstScreen");
		}
	}

	/// <summary>
	/// When the finished level equals the saved highest level, both advance by one, but not past
	/// 12; for example, saved 4 and playing 4 gives 5 for both. Replaying an earlier level advances
	/// only Globale.nivel_act and leaves the saved value as it is.
	/// </summary>
	void establece_nivel() {
		if (PlayerPrefs.GetInt("nivelJuego", 1) == Globale.nivel_act) {
			if (Globale.nivel_act < 12) {
				Globale.nivel_act = Globale.nivel_act + 1;
				PlayerPrefs.SetInt ("nivelJuego", Globale.nivel_act);
			}
		} else {
			if (Globale.nivel_act <= 12) {
				Globale.nivel_act = Globale.nivel_act + 1;
			} else {
				Globale.nivel_act = 12;
			}
		}
	}

	bool esta_cargado = false;
	// espera un tiempo 1 segundo para navegar
	public void Wait(float seconds)
	{
		StartCoroutine(_wait(seconds));
	}
	IEnumerator _wait(float time)
	{
		yield return new WaitForSeconds(time);
		esta_cargado = true;
	}

	/// <summary>
	/// True from the moment a side's tank empties until it is refilled. Update sets it, the
	/// recharge handlers clear it, and HotValue reads it.
	/// </summary>
	private bool cargando_tanque_der;
	private bool cargando_tanque_izq;

	/// <summary>
	/// Turns target1 and target2 by 2 degrees each frame in opposite directions, so the speed
	/// follows the frame rate.
	/// </summary>
	void rotacion() {
		target1.Rotate(Vector3.back, 2);
		target2.Rotate(Vector3.forward, 2);
	}

}
