/*
 * Drives the game from text commands: Main passes each line of standard input to ejecuta, which
 * the tests call too. Commands load a scene, call a public method on the scene's behaviours,
 * release Escape or run frames through Motor, so Update, due coroutines and any scene change asked
 * for happen before the next line. show prints field values, and net and ads set the flags that
 * the network and ad calls read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using GoogleMobileAds.Api;

/// <summary>
/// Plays the Unity player's part: loads the game's scenes by name with their controllers and takes
/// a player's commands, one a line, from standard input.
/// </summary>
public static class Jugador {

	/// <summary>
	/// The controllers that each scene holds.
	/// </summary>
	public static readonly Dictionary<string, Type[]> escenas = new Dictionary<string, Type[]> {
		{ "FirstScreen", new Type[0] },
		{ "Menu", new[] { typeof(MenuPrincipalController) } },
		{ "Settings", new[] { typeof(SettingsController) } },
		{ "Truck", new[] { typeof(TruckController) } },
		{ "WaterTank", new[] { typeof(WaterTankController) } },
		{ "Level", new[] { typeof(LevelController) } },
		{ "Game", new[] { typeof(GameController), typeof(parpadea_luces_atrezzo), typeof(MobileControlRig) } },
		{ "GameFire", new[] { typeof(JuegoApagaController) } },
	};

	/// <summary>
	/// Runs before ejecuta or Main is first used, so Motor has the scene table before any load.
	/// </summary>
	static Jugador() {
		Motor.escenas = escenas;
	}

	static void Main() {
		string linea;
		// Reads until input ends; only then are the prefs saved, so a run whose input is never
		// closed writes nothing.
		while ((linea = Console.ReadLine()) != null) {
			ejecuta(linea);
		}
		// Unity saves PlayerPrefs on quit.
		PlayerPrefs.Save();
	}

	public static void ejecuta(string linea) {
		// Text after # is dropped and runs of spaces collapse: "tap OnCamion 2 # buy" gives tap,
		// OnCamion, 2.
		string[] partes = linea.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (partes.Length == 0) return;
		switch (partes[0]) {
		case "scene":
			Motor.carga_escena(partes[1]);
			Motor.frame();
			break;
		case "tap":
			// Extra words become boxed ints to match int parameters, so "tap OnNivel 3" calls
			// OnNivel(3); a word that is not a number throws FormatException.
			pulsa(partes[1], partes.Skip(2).Select(n => (object)int.Parse(n)).ToArray());
			Motor.frame();
			break;
		case "back":
			// Escape counts as released only during the next frame, which is the one run here.
			Motor.suelta_tecla(KeyCode.Escape);
			Motor.frame();
			break;
		case "wait":
			// Seconds to frames at 60 a second, rounded: "wait 4.02" runs 241 frames. Frames run
			// even when timeScale is 0, but scaled time then stands still.
			double frames = Math.Round(double.Parse(partes[1], CultureInfo.InvariantCulture) * 60);
			for (int i = 0; i < frames; i++) Motor.frame();
			break;
		case "show":
			muestra();
			break;
		case "net":
			AndroidNativeFunctions.conectado = partes[1] == "on";
			break;
		case "ads":
			RewardBasedVideoAd.hay_anuncio = partes[1] == "on";
			break;
		default:
			Console.WriteLine("unknown command: " + linea);
			break;
		}
	}

	/// <summary>
	/// A UI button: calls the public method of that name on the scene's behaviours.
	/// </summary>
	private static void pulsa(string metodo, object[] argumentos) {
		// Every behaviour with a public method of that name is called, not just the first.
		var destinos = Motor.comportamientos().Where(b => b.GetType().GetMethod(metodo) != null).ToList();
		if (destinos.Count == 0) Console.WriteLine("nothing to tap: " + metodo);
		foreach (var b in destinos) {
			Motor.llama(b, metodo, argumentos);
		}
	}

	private static void muestra() {
		Console.WriteLine("scene " + Motor.escena);
		foreach (var b in Motor.comportamientos()) {
			foreach (var campo in b.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
				string valor = describe(campo.GetValue(b));
				if (valor != null) Console.WriteLine("  " + b.GetType().Name + "." + campo.Name + ": " + valor);
			}
		}
	}

	/// <summary>
	/// Text for the value kinds shown, and null for any other kind or a null value, so show skips
	/// that field. An array whose elements 0 and 2 are active gives "on at [0 2]".
	/// </summary>
	private static string describe(object valor) {
		if (valor is Text) return ((Text)valor).text;
		if (valor is GameObject) return ((GameObject)valor).activeInHierarchy ? "on" : "off";
		if (valor is GameObject[]) {
			var lista = (GameObject[])valor;
			return "on at [" + string.Join(" ", Enumerable.Range(0, lista.Length).Where(i => lista[i].activeInHierarchy)) + "]";
		}
		if (valor is Image) return ((Image)valor).sprite == null ? "no sprite" : ((Image)valor).sprite.name;
		// Up to two decimals: 20.6 prints "20.6" and 100 prints "100".
		if (valor is Slider) return ((Slider)valor).value.ToString("0.##", CultureInfo.InvariantCulture);
		if (valor is AudioSource) return ((AudioSource)valor).isPlaying ? "playing" : "stopped";
		if (valor is ParticleSystem) return ((ParticleSystem)valor).isPlaying ? "playing" : "stopped";
		return null;
	}
}
