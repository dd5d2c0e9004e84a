/*
 * Sets up one level scene and handles its pause and navigation buttons. Start chooses the vehicle
 * body from Globale.camion_act, lights one random fire marker and writes the level time to
 * Globale.tiempo_juego. It then starts the light-blink coroutine and either freezes the scene
 * behind an info dialog or starts the siren. Pause state is held in the shared
 * Globale.juego_pausado flag together with Time.timeScale. Update toggles that state on Escape and
 * keeps the siren in step with it, and the public methods reset the time scale before loading a
 * scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

	public ParticleSystem humo;
	public GameObject panel_pausa;
	public GameObject panel_finish_continuar;
	public GameObject coche1; 
	public GameObject coche2; 
	public GameObject coche3; 
	public Rigidbody cochecete;

	public GameObject luz_1;
	public GameObject luz_2;
	public GameObject luz_general;
	private bool estan_encendidas;
	private bool ha_pulsado;

	public GameObject dialogo_info;
	public AudioSource sirena;
	public AudioSource win;
	public AudioSource lose;

	public Text txt_nivel;
	private int nivelActual;

	private bool es_primera_pasada = true;

	/// <summary>
	/// Fire markers. oculta_todos_incendios touches every entry, so each slot has to be assigned.
	/// </summary>
	public GameObject[] incendios = new GameObject[28];


	// Use this for initialization
	void Start () {

		// Time.timeScale is global and persists across scene loads, so it is set here in case the
		// previous scene left it at 0.
		Time.timeScale = 1.0f;

		// we start to game, we init the car that the user select
		inicia_cuerpo();

		humo.GetComponent<ParticleSystem> ();

		Globale.tiempo_juego = establece_tiempos ();
		Globale.juego_pausado = false;
		Globale.juego_completado = false;

		anima_luces ();
		estan_encendidas = false;

		establece_incendio ();

		// With Globale.tiene_info set, the scene opens frozen and muted with the siren stopped,
		// and OnOk undoes all three. WaitForSeconds counts scaled time, so the blink coroutine
		// also stalls until then.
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

		nivelActual = Globale.nivel_act;
		txt_nivel.text = "" + nivelActual;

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


	void oculta_todos_incendios() {
		for (int i = 0; i < incendios.Length; i++) {
			incendios [i].SetActive (false);
		}
	}

	void establece_incendio() {
		oculta_todos_incendios ();
		// Integer Random.Range excludes its upper bound, so posicion falls in 1 to 27 and exactly
		// one marker is left active.
		int posicion = Random.Range (1, 28);

		incendios [posicion].SetActive (true);
	}
	void enciende_sirena() {
		estan_encendidas = true;
		luz_general.SetActive (true);
	}

	void apaga_sirena() {
		ha_pulsado = false;
		estan_encendidas = false;
		luz_general.SetActive (false);
	}

	void silencia_sirena() {
		luz_general.SetActive (false);
	}

	void anima_luces() {
		StartCoroutine(parpadea());
	}

	/// <summary>
	/// Swaps luz_1 and luz_2 every 0.2 s without end. The coroutine stops only when this object is
	/// destroyed along with the scene.
	/// </summary>
	IEnumerator parpadea()
	{
		while(true)
		{
			luz_1.SetActive(true);
			luz_2.SetActive (false);
			yield return new WaitForSeconds(0.2f);

			luz_1.SetActive(false);
			luz_2.SetActive (true);
			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// Maps Globale.nivel_act to seconds, from 120 at level 1 down to 30 at level 12. Any other
	/// level keeps the initial 120.
	/// </summary>
	int establece_tiempos() {
		int tiempo = 120;

		switch (Globale.nivel_act) {
		case 1:
			tiempo = 120;
			break;
		case 2:
			tiempo = 110;
			break;
		case 3:
			tiempo = 100;
			break;
		case 4:
			tiempo = 80;
			break;
		case 5:
			tiempo = 70;
			break;
		case 6:
			tiempo = 65;
			break;
		case 7:
			tiempo = 60;
			break;
		case 8:
			tiempo = 55;
			break;
		case 9:
			tiempo = 50;
			break;
		case 10:
			tiempo = 45;
			break;
		case 11:
			tiempo = 40;
			break;
		case 12:
			tiempo = 30;
			break;
		}

		return tiempo;
	}

	/// <summary>
	/// For a Globale.camion_act outside 1 to 3 nothing is toggled, so the bodies keep their active
	/// state from the scene.
	/// </summary>
	void inicia_cuerpo() {
		switch (Globale.camion_act) {
		case 1:
			desactiva_todos_cuerpos ();
			coche1.SetActive(true);
			break;
		case 2:
			desactiva_todos_cuerpos ();
			coche2.SetActive(true);
			break;
		case 3:
			desactiva_todos_cuerpos ();
			coche3.SetActive(true);
			break;
		}
	}

	void desactiva_todos_cuerpos() {
		coche1.SetActive (false);
		coche2.SetActive (false);
		coche3.SetActive (false);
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

		// While paused the siren is stopped. Once unpaused it is restarted only when it is not
		// already playing, so it is not cut off and restarted every frame.
		if (Globale.juego_pausado) {
			detiene_sonido (sirena);
		} else {
			if (!sirena.isPlaying) {
				reproduce_sonido (sirena);
			}
		}
	}

	/// <summary>
	/// Closes the dialog opened by Start. Unlike restaura_juego, it sets the volume from
	/// Globale.sonido in both cases, which reverses the unconditional mute that Start applied.
	/// </summary>
	public void OnOk() {
		dialogo_info.SetActive (false);
		Globale.juego_pausado = false;
		Time.timeScale = 1.0f;
		if (Globale.sonido) {
			AudioListener.volume = 1.0f;
		} else {
			AudioListener.volume = 0.0f;
		}
		reproduce_sonido (sirena);
	}

	public void muesta_humo() {
		humo.Play ();
	}

	public void oculta_humo() {
		humo.Stop ();
	}
	/// <summary>
	/// The listener is muted only when sound is enabled, which matches restaura_juego raising it
	/// only in that case.
	/// </summary>
	public void pausa_juego() {
		Globale.juego_pausado = true;
		Time.timeScale = 0.0f;
		if (Globale.sonido) {
			AudioListener.volume = 0.0f;
		}
		if (Globale.vibracion) {
			Vibration.Vibrate(100);
		}
		panel_pausa.SetActive (true);
	}

	public void restaura_juego() {
		Globale.juego_pausado = false;
		Time.timeScale = 1.0f;
		if (Globale.sonido) {
			AudioListener.volume = 1.0f;
		}
		panel_pausa.SetActive (false);
	}

	/// <summary>
	/// Reloading the scene runs Start again, so a new fire marker is picked.
	/// </summary>
	public void reinicia_juego() {
		Time.timeScale = 1.0f;
		if (Globale.sonido) {
			AudioListener.volume = 1.0f;
		}
		SceneManager.LoadSceneAsync (SceneManager.GetActiveScene ().name);
	}

	public void exit() {
		Time.timeScale = 1.0f;
		if (Globale.sonido) {
			AudioListener.volume = 1.0f;
		}
		SceneManager.LoadSceneAsync ("FirstScreen");
	}

	public void continua_parte2() {
		Time.timeScale = 1.0f;
		if (Globale.sonido) {
			AudioListener.volume = 1.0f;
		}
		SceneManager.LoadSceneAsync ("GameFire");
	}
}
