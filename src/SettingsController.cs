/*
 * Settings screen that shows the saved coin total and two toggles, one backed by Globale.sonido
 * and one by Globale.vibracion. Start paints each button from the current flag. Each toggle flips
 * its flag, repaints its label and writes 1 or 0 under its own PlayerPrefs key. OnSave and Escape
 * just load the Menu scene, because both toggles have already saved themselves.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour{
	public Text dinerito;
	private int moneyActual;

	public Text txt_bt_sonido;
	public Text txt_bt_vibra;
	public Image bt_sonido;
	public Image bt_vibracion;

	void Start () {
		moneyActual= PlayerPrefs.GetInt("dineroFull", 0);
		dinerito.text= moneyActual.ToString()+"$";

		if(Globale.sonido){
			txt_bt_sonido.text="SOUND ON";
			txt_bt_sonido.color= new Color(1f, 1f, 1f);
		}else{
			txt_bt_sonido.text="SOUND OFF";
			txt_bt_sonido.color= new Color(0.3529412f, 0.3529412f, 0.3529412f);
		}
		if(Globale.vibracion){
			txt_bt_vibra.text="VIBRATION ON";
			txt_bt_vibra.color= new Color(1f, 1f, 1f);
		}else{
			txt_bt_vibra.text="VIBRATION OFF";
			txt_bt_vibra.color= new Color(0.3529412f, 0.3529412f, 0.3529412f);
		}
	}
	void Update () {
		if (Input.GetKeyUp (KeyCode.Escape)) {
			OnSave();
		}
	}
		
	public void OnSave(){
		UnityManager.GetActiveUnityManager.LoadSceneMute ("Menu");
	}
	/// <summary>
	/// Example: with sound on, a press sets the flag false, shows SOUND OFF in grey and stores
	/// sonido = 0; a second press stores 1 again.
	/// </summary>
	public void pulsa_sonido(){
		int tipo;
		if(Globale.sonido){
			Globale.sonido= false;
			txt_bt_sonido.text="SOUND OFF";
			txt_bt_sonido.color= new Color(0.3529412f, 0.3529412f, 0.3529412f);
			tipo= 0;
		}else{
			Globale.sonido= true;
			txt_bt_sonido.text="SOUND ON";
			txt_bt_sonido.color= new Color(1f, 1f, 1f);
			tipo= 1;
		}

		PlayerPrefs.SetInt("sonido", tipo);
		PlayerPrefs.Save();
	}
	public void pulsa_vibracion(){
		int tipo;
		if(Globale.vibracion){
			Globale.vibracion= false;
			txt_bt_vibra.text="VIBRATION OFF";
			txt_bt_vibra.color= new Color(0.3529412f, 0.3529412f, 0.3529412f);
			tipo= 0;
		}else{
			Globale.vibracion= true;
			txt_bt_vibra.text="VIBRATION ON";
			txt_bt_vibra.color= new Color(1f, 1f, 1f);
			tipo= 1;
		}

		PlayerPrefs.SetInt("vibracion", tipo);
		PlayerPrefs.Save();

		// Vibrates only when this press has just turned vibration on.
		if(Globale.vibracion)
			Vibration.Vibrate(100);
	}
}
