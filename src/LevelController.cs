/*
 * Drives the level select screen. Start reads the saved money and the highest unlocked level from
 * PlayerPrefs and hides the lock overlay of each unlocked level. Choosing an unlocked level stores
 * it in Globale.nivel_act, shows the loading panel and loads "Game" one second later through a
 * flag polled in Update.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelController : MonoBehaviour {

	public GameObject loading;

	public GameObject[] bloqueados = new GameObject[12];

	public Text dinerito;
	private int moneyActual;
	private int nivelActual;

	public Transform target1;
	public Transform target2;
	// Use this for initialization
	void Start () {
		Time.timeScale = 1.0f;
		moneyActual = PlayerPrefs.GetInt("dineroFull", 0);

		// para refrescar el dinerito
		dinerito.text = moneyActual.ToString()+"$";
		nivelActual = PlayerPrefs.GetInt ("nivelJuego", 1);

		IniciaNiveles ();
		CargaNiveles ();
	}

	// Nivel seleccionado, inicia el juego
	public void OnNivel(int n) {
		if (n <= nivelActual) {
			Globale.nivel_act = n;
			loading.SetActive (true);
			Wait (1.0f);
		}
	}

	void IniciaNiveles() {
		for (int i = 0; i < 12; i++) {
			bloqueados [i].SetActive (true);
		}
	}

	/// <summary>
	/// Hides the first nivelActual locks; for example, a saved level of 3 unlocks indices 0 to 2.
	/// </summary>
	void CargaNiveles() {
		for (int i = 0; i < nivelActual; i++) {
			bloqueados [i].SetActive (false);
		}
	}

	public void onBack() {
		UnityManager.GetActiveUnityManager.LoadSceneMute("WaterTank");
	}

	// Update is called once per frame
	void Update () {

		// Escape is ignored once the loading panel shows, so a chosen level is not interrupted.
		if (Input.GetKeyUp (KeyCode.Escape) && !loading.activeInHierarchy) {
			onBack ();
		}

		if (esta_cargado) {
			esta_cargado = false;
			SceneManager.LoadSceneAsync ("Game");
		}

		rotacion ();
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

	void rotacion() {
		target1.Rotate(Vector3.back, 2);
		target2.Rotate(Vector3.forward, 2);
	}

}
