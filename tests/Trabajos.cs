/*
 * Plays one test per job through Jugador.ejecuta, checking scenes, fields, prefs and printed
 * output: the menu, rewarded videos on three screens, settings, the truck and tank selectors,
 * level choice, the driving scene, hoses and level completion, the prop lights and the control
 * rig. Fields are found by name through Partida.campo, so renaming a public field breaks the tests
 * that read it.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

/// <summary>
/// One test for each job of shared/jobs.md, played as the example plays it.
/// </summary>
public class Trabajos : Partida {
	private static readonly Color blanco = new Color(1f, 1f, 1f);
	/// <summary>
	/// Colors compare field by field, so gris has to match the grey of an off label exactly.
	/// </summary>
	private static readonly Color gris = new Color(0.3529412f, 0.3529412f, 0.3529412f);

	/// <summary>
	/// 250 saved coins show as "250$"; Settings and New Game each lead on, and back from the menu
	/// goes to FirstScreen.
	/// </summary>
	[Fact]
	public void menu_muestra_las_monedas_y_lleva_a_cada_pantalla() {
		PlayerPrefs.SetInt("dineroFull", 250);
		juega("scene Menu");
		Assert.Equal("250$", campo<Text>("dinerito").text);
		juega("tap OnSettings");
		Assert.Equal("Settings", escena());
		juega("scene Menu", "tap OnNewGame");
		Assert.Equal("Truck", escena());
		juega("scene Menu", "back");
		Assert.Equal("FirstScreen", escena());
	}

	[Theory]
	[InlineData("Menu", "OnExtraCoins", "emergente_video")]
	[InlineData("Truck", "OnCamion 2", "emergente_unlock")]
	[InlineData("WaterTank", "OnTanque 2", "emergente_unlock")]
	public void video_paga_100_y_sin_red_avisa(string pantalla, string abre, string emergente) {
		// Each screen opens its offer and watches a video, which pays 100 and closes the popup.
		juega("scene " + pantalla, "tap " + abre, "tap OnVideo");
		Assert.Contains("ad: rewarded video shown", salida.ToString());
		Assert.Equal("100$", campo<Text>("dinerito").text);
		Assert.False(encendido(emergente));

		// With no ad the rewarded video never loads; the screen shows an interstitial instead and
		// still pays, bringing the coins to 200.
		juega("ads off", "tap " + abre, "tap OnVideo");
		Assert.Contains("ad: interstitial shown", salida.ToString());
		Assert.Equal(200, PlayerPrefs.GetInt("dineroFull", 0));
		Assert.False(encendido(emergente));

		// Offline the screen only shows a toast and pays nothing.
		juega("net off", "tap " + abre, "tap OnVideo");
		Assert.Equal("You need internet connection", AndroidNativeFunctions.ultimo_toast);
		Assert.Equal("200$", campo<Text>("dinerito").text);
		Assert.False(encendido(emergente));

		// Started offline, then online: the video pays, and no screen leaves handlers behind.
		juega("scene " + pantalla, "net on", "ads on", "tap " + abre, "tap OnVideo");
		Assert.Equal("300$", campo<Text>("dinerito").text);
		// Loading the screen offline and then online leaves handlers on the one shared video
		// object; VideoClosed is counted only in the output after desde, and exactly one means no
		// earlier load's handler reacts as well.
		juega("net off", "scene " + pantalla, "net on", "scene " + pantalla);
		int desde = salida.ToString().Length;
		juega("tap " + abre, "tap OnVideo");
		Assert.Single(Regex.Matches(salida.ToString().Substring(desde), "VideoClosed"));
		// llama and the coroutine runner print the type of anything thrown, so this catches an
		// exception anywhere in the test.
		Assert.DoesNotContain("Exception", salida.ToString());
	}

	[Fact]
	public void ajustes_cambian_guardan_y_vibran() {
		// Switching both off writes 0 to each pref and greys the labels without vibrating;
		// switching vibration back on writes 1, whitens its label and vibrates once.
		juega("scene Settings", "tap pulsa_sonido", "tap pulsa_vibracion");
		Assert.False(Globale.sonido);
		Assert.Equal("SOUND OFF", campo<Text>("txt_bt_sonido").text);
		Assert.Equal(gris, campo<Text>("txt_bt_sonido").color);
		Assert.Equal(0, PlayerPrefs.GetInt("sonido", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("vibracion", 1));
		Assert.Equal(0, Vibration.veces);

		juega("tap pulsa_vibracion");
		Assert.True(Globale.vibracion);
		Assert.Equal("VIBRATION ON", campo<Text>("txt_bt_vibra").text);
		Assert.Equal(blanco, campo<Text>("txt_bt_vibra").color);
		Assert.Equal(1, PlayerPrefs.GetInt("vibracion", 0));
		Assert.Equal(1, Vibration.veces);

		juega("back");
		Assert.Equal("Menu", escena());
	}

	/// <summary>
	/// Runs for the truck and the tank screens; clave is the prefix of their lock keys, as in
	/// c3Lock.
	/// </summary>
	[Theory]
	[InlineData("Truck", "OnCamion", "c", "2000$", "WaterTank", "Menu")]
	[InlineData("WaterTank", "OnTanque", "t", "1800$", "Level", "Truck")]
	public void selector_abre_lo_abierto_y_vende_lo_cerrado(string pantalla, string metodo, string clave, string precio3, string siguiente, string anterior) {
		PlayerPrefs.SetInt("dineroFull", 1000);
		Globale.camion_act = Globale.tanque_act = 3;
		juega("scene " + pantalla, "tap " + metodo + " 1");
		Assert.Equal(siguiente, escena());
		Assert.Equal(1, pantalla == "Truck" ? Globale.camion_act : Globale.tanque_act);

		// Item 3 is locked: its price shows, 1000 coins are too few, and it stays locked.
		juega("scene " + pantalla, "tap " + metodo + " 3");
		Assert.Equal(precio3, campo<Text>("pregunta_precio").text);
		Assert.True(encendido("emergente_unlock"));
		juega("tap OnYes");
		Assert.True(encendido("emergente_insuficiente"));
		Assert.Equal(1, PlayerPrefs.GetInt(clave + "3Lock", 1));
		juega("tap OnNo_Back");
		Assert.False(encendido("emergente_insuficiente"));

		// Item 2 costs all 1000 coins: it unlocks, the balance and its label reach 0, and its
		// image takes the sprite named after the key, such as c2.
		juega("tap " + metodo + " 2", "tap OnYes");
		Assert.Equal(0, PlayerPrefs.GetInt(clave + "2Lock", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("dineroFull", -1));
		Assert.Equal("0$", campo<Text>("dinerito").text);
		Assert.Equal(clave + "2", campo<Image>("ima_" + (pantalla == "Truck" ? "cam" : "tan") + "2").sprite.name);
		juega("tap " + metodo + " 2");
		Assert.Equal(2, pantalla == "Truck" ? Globale.camion_act : Globale.tanque_act);
		Assert.Equal(siguiente, escena());

		juega("scene " + pantalla, "back");
		Assert.Equal(anterior, escena());
	}

	[Fact]
	public void nivel_abierto_carga_el_juego_y_cerrado_se_ignora() {
		PlayerPrefs.SetInt("nivelJuego", 3);
		// Saved level 3 leaves indices 0 to 2 open; tapping the locked level 4 changes nothing.
		juega("scene Level", "tap OnNivel 4");
		var bloqueados = campo<GameObject[]>("bloqueados");
		Assert.Equal(new[] { 3, 4, 5, 6, 7, 8, 9, 10, 11 }, Enumerable.Range(0, 12).Where(i => bloqueados[i].activeInHierarchy));
		Assert.False(encendido("loading"));
		Assert.Equal(1, Globale.nivel_act);

		// Level 3 starts a loading screen whose two targets spin opposite ways; back does not
		// leave it, the scene is still Level after 0.9 s and becomes Game 0.2 s later.
		juega("tap OnNivel 3", "back", "wait 0.9");
		Assert.Equal(3, Globale.nivel_act);
		Assert.True(encendido("loading"));
		Assert.True(campo<Transform>("target1").eulerAngles.z < 0 && campo<Transform>("target2").eulerAngles.z > 0);
		Assert.Equal("Level", escena());
		juega("wait 0.2");
		Assert.Equal("Game", escena());

		juega("scene Level", "back");
		Assert.Equal("WaterTank", escena());
	}

	[Fact]
	public void conduccion_con_camion_fuego_luces_pausa_y_salidas() {
		Globale.camion_act = 2;
		Globale.nivel_act = 5;
		// Truck 2 shows only coche2, exactly one fire other than the first burns, and while the
		// info dialog is up both time and sound are at 0.
		juega("scene Game");
		Assert.Equal(new[] { false, true, false }, new[] { "coche1", "coche2", "coche3" }.Select(encendido));
		var incendios = campo<GameObject[]>("incendios");
		Assert.Single(incendios, i => i.activeInHierarchy);
		Assert.False(incendios[0].activeInHierarchy);
		Assert.Equal("5", campo<Text>("txt_nivel").text);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, AudioListener.volume);

		// The scene shows the dialog; its placeholder starts off.
		campo<GameObject>("dialogo_info").SetActive(true);
		// OK hides the dialog and starts the siren and the lights, which swap after 12 frames.
		juega("tap OnOk");
		Assert.False(encendido("dialogo_info"));
		Assert.True(campo<AudioSource>("sirena").isPlaying);
		Assert.True(encendido("luz_1") && !encendido("luz_2"));
		juega("wait 0.2");
		Assert.True(!encendido("luz_1") && encendido("luz_2"));

		juega("back");
		Assert.True(encendido("panel_pausa"));
		Assert.Equal(0f, Time.timeScale);
		juega("back");
		Assert.False(encendido("panel_pausa"));
		Assert.Equal(1f, Time.timeScale);

		juega("tap muesta_humo");
		Assert.True(campo<ParticleSystem>("humo").isPlaying);
		juega("tap oculta_humo");
		Assert.False(campo<ParticleSystem>("humo").isPlaying);

		// Restart builds a new controller; exit goes to FirstScreen, and part two opens GameFire.
		var antes = Object.FindObjectOfType<GameController>();
		juega("tap reinicia_juego");
		Assert.NotSame(antes, Object.FindObjectOfType<GameController>());
		juega("tap exit");
		Assert.Equal("FirstScreen", escena());
		juega("scene Game", "tap continua_parte2");
		Assert.Equal("GameFire", escena());
	}

	[Fact]
	public void mangueras_apagan_el_fuego_y_se_pasa_de_nivel() {
		Globale.tanque_act = 3;
		// Before OnDone the heat stays at 0; after it, one second at level 1 raises the heat to
		// about 20.6.
		juega("scene GameFire", "wait 1");
		Assert.Equal(0f, campo<Slider>("Slider").value);
		juega("tap OnDone", "wait 1");
		Assert.Equal(20.6f, campo<Slider>("Slider").value, 0.01f);

		// Both hoses for 6 s put the fire out: the win panel, the blue bar and the win sound show,
		// and 100 coins are paid, which a second OnDone does not pay again.
		juega("tap muestra_chorro_izq", "tap muestra_chorro_der", "wait 6");
		Assert.True(encendido("panel_finish_ok"));
		Assert.Equal("b_azul", campo<Image>("barrita").sprite.name);
		Assert.True(campo<AudioSource>("win").isPlaying);
		Assert.Equal(100, PlayerPrefs.GetInt("dineroFull", 0));
		juega("tap OnDone", "wait 0.1");
		Assert.Equal(100, PlayerPrefs.GetInt("dineroFull", 0));

		juega("tap continua_juego", "wait 1.1");
		Assert.Equal(2, PlayerPrefs.GetInt("nivelJuego", 1));
		Assert.Equal("Game", escena());
	}

	[Fact]
	public void luces_de_atrezzo_se_alternan() {
		// Without the info dialog the lights swap every 0.2 s from the start.
		Globale.tiene_info = false;
		juega("scene Game");
		var luces = Object.FindObjectOfType<parpadea_luces_atrezzo>();
		Assert.True(luces.luz_1.activeInHierarchy && !luces.luz_2.activeInHierarchy);
		juega("wait 0.2");
		Assert.True(!luces.luz_1.activeInHierarchy && luces.luz_2.activeInHierarchy);
		juega("wait 0.2");
		Assert.True(luces.luz_1.activeInHierarchy && !luces.luz_2.activeInHierarchy);
	}

	[Fact]
	public void mandos_enciende_sus_hijos_y_pone_un_sistema_de_eventos() {
		juega("scene Game");
		Assert.NotNull(Object.FindObjectOfType<EventSystem>());
		Assert.NotNull(Object.FindObjectOfType<StandaloneInputModule>());

		var mandos = Object.FindObjectOfType<MobileControlRig>();
		// A new GameObject joins the loaded scene; switched off under the rig, it is on again
		// after the rig is disabled and enabled, so enabling the rig switches its children on.
		var boton = new GameObject("boton");
		boton.transform.parent = mandos.transform;
		boton.SetActive(false);
		mandos.gameObject.SetActive(false);
		mandos.gameObject.SetActive(true);
		Assert.True(boton.activeInHierarchy);
	}
}
