/*
 * Checks the rules behind the jobs: saved settings surviving a restart, muted sound and vibration
 * in play, level progress and its cap, losing on full heat, a hose emptying and refilling, and
 * pause freezing the heat. Each test starts from Partida's reset state, and the restart test alone
 * runs the program twice as a child process on one prefs file.
 */
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules and error paths that the jobs rest on.
/// </summary>
public class Reglas : Partida {

	/// <summary>
	/// The first run switches sound and vibration off and saves when its input ends; the second
	/// reads the file when Globale is first used, so the Settings labels show both off.
	/// </summary>
	[Fact]
	public void ajustes_guardados_rigen_al_volver_a_empezar() {
		// A new empty file, so the first run starts from the default prefs.
		string ruta = Path.GetTempFileName();
		otra_vez(ruta, "scene Settings\ntap pulsa_sonido\ntap pulsa_vibracion\n");
		string texto = otra_vez(ruta, "scene Settings\nshow\n");
		Assert.Contains("SOUND OFF", texto);
		Assert.Contains("VIBRATION OFF", texto);
	}

	/// <summary>
	/// Runs the example as a new start of the program, on the prefs file at that path.
	/// </summary>
	private static string otra_vez(string ruta, string ordenes) {
		// Starts the assembly holding Jugador with dotnet, so Main reads the orders from the
		// redirected input.
		var inicio = new ProcessStartInfo("dotnet", typeof(Jugador).Assembly.Location) {
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
		};
		inicio.Environment["PLAYERPREFS"] = ruta;
		using (var proceso = Process.Start(inicio)) {
			proceso.StandardInput.Write(ordenes);
			// Closing input ends Main's read loop, which is what makes it save.
			proceso.StandardInput.Close();
			// Output is read to its end before waiting, so a full pipe cannot block the child.
			string texto = proceso.StandardOutput.ReadToEnd();
			proceso.WaitForExit();
			return texto;
		}
	}

	[Fact]
	public void sonido_y_vibracion_apagados_rigen_en_el_juego() {
		Globale.sonido = false;
		Globale.vibracion = false;
		// OK closes the dialog, half a second runs and back pauses; with both choices off the
		// siren stays still and nothing vibrates.
		juega("scene Game", "tap OnOk", "wait 0.5", "back");
		Assert.True(encendido("panel_pausa"));
		Assert.False(campo<AudioSource>("sirena").isPlaying);
		Assert.Equal(0, Vibration.veces);
	}

	[Fact]
	public void progreso_avanza_solo_desde_el_nivel_mas_alto_y_no_pasa_de_12() {
		// Saved level 12 while playing level 3: finishing moves only the current level to 4 and
		// leaves the save at 12.
		PlayerPrefs.SetInt("nivelJuego", 12);
		Globale.nivel_act = 3;
		juega("scene GameFire");
		Assert.Equal("NEXT LEVEL", campo<Text>("texto_continue").text);
		juega("tap exit_completado");
		Assert.Equal(12, PlayerPrefs.GetInt("nivelJuego", 1));
		Assert.Equal(4, Globale.nivel_act);
		Assert.Equal("FirstScreen", escena());

		// At level 12 the button reads FINISH and continuing changes neither value.
		Globale.nivel_act = 12;
		juega("scene GameFire");
		Assert.Equal("FINISH", campo<Text>("texto_continue").text);
		juega("tap continua_juego");
		Assert.Equal(12, PlayerPrefs.GetInt("nivelJuego", 1));
		Assert.Equal(12, Globale.nivel_act);
		Assert.Equal("FirstScreen", escena());
	}

	[Fact]
	public void calor_a_100_pierde_sin_pagar() {
		PlayerPrefs.SetInt("nivelJuego", 10);
		Globale.nivel_act = 10;
		// At level 10 the loss panel is still hidden after 12 s of heat and shown by 13 s; then no
		// coins are paid and the heat stays where it stopped.
		juega("scene GameFire", "tap OnDone", "wait 12");
		Assert.False(encendido("panel_finish_gameover"));
		juega("wait 1");
		Assert.True(encendido("panel_finish_gameover"));
		Assert.False(encendido("panel_finish_ok"));
		Assert.Equal("b_roja", campo<Image>("barrita").sprite.name);
		Assert.True(campo<AudioSource>("lose").isPlaying);
		Assert.Equal(0, PlayerPrefs.GetInt("dineroFull", 0));
		float calor = campo<Slider>("Slider").value;
		juega("wait 1");
		Assert.Equal(calor, campo<Slider>("Slider").value);
	}

	[Fact]
	public void manguera_se_vacia_tras_sus_frames_y_se_recarga_al_toque_51() {
		juega("scene GameFire", "tap OnDone", "tap recarga_boton_der");
		Assert.Equal(1, Vibration.veces);

		juega("tap muestra_chorro_izq", "wait 8.3");
		Assert.True(campo<Slider>("Slider").value < 20f);
		Assert.False(encendido("porcen_izq"));
		juega("wait 4.02", "tap oculta_chorro_izq");
		Assert.True(encendido("porcen_izq"));
		Assert.Equal("ima_aguaIzq_off", campo<Image>("bt_agua_izq").sprite.name);

		// Fifty taps reach 100% with the hose still off; only the 51st switches it on, and the
		// next spray lowers the heat.
		for (int i = 0; i < 50; i++) juega("tap recarga_boton_izq");
		Assert.Equal("100%", campo<GameObject>("porcen_izq").GetComponent<Text>().text);
		Assert.Equal("ima_aguaIzq_off", campo<Image>("bt_agua_izq").sprite.name);
		juega("tap recarga_boton_izq");
		Assert.False(encendido("porcen_izq"));
		Assert.Equal("ima_aguaIzq_on", campo<Image>("bt_agua_izq").sprite.name);
		float calor = campo<Slider>("Slider").value;
		juega("tap muestra_chorro_izq", "wait 5");
		Assert.True(campo<Slider>("Slider").value < calor);
		Assert.False(encendido("porcen_izq"));
	}

	[Fact]
	public void pausa_de_las_mangueras_congela_el_calor() {
		juega("scene GameFire", "tap OnDone", "back", "wait 1");
		Assert.True(encendido("panel_pausa"));
		Assert.Equal(20f, campo<Slider>("Slider").value);
		juega("back", "wait 1");
		Assert.False(encendido("panel_pausa"));
		Assert.True(campo<Slider>("Slider").value > 20f);

		// A new instance after the restart shows that the scene was built again.
		var antes = Object.FindObjectOfType<JuegoApagaController>();
		juega("tap reinicia_juego");
		Assert.NotSame(antes, Object.FindObjectOfType<JuegoApagaController>());
		juega("tap exit");
		Assert.Equal("FirstScreen", escena());
	}
}
