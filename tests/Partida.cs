using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using Xunit;

// The game keeps its state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays through the example from an empty scene, empty prefs and the first Globale values.
/// </summary>
public abstract class Partida {
	protected readonly StringWriter salida = new StringWriter();

	protected Partida() {
		AndroidNativeFunctions.conectado = true;
		RewardBasedVideoAd.hay_anuncio = true;
		Jugador.ejecuta("scene FirstScreen");
		Console.SetOut(salida);
		PlayerPrefs.DeleteAll();
		Globale.nivel_act = 1;
		Globale.camion_act = 1;
		Globale.tanque_act = 1;
		Globale.tiene_info = true;
		Globale.sonido = true;
		Globale.vibracion = true;
		Vibration.veces = 0;
		AndroidNativeFunctions.ultimo_toast = null;
	}

	protected static void juega(params string[] lineas) {
		foreach (var linea in lineas) {
			Jugador.ejecuta(linea);
		}
	}

	protected static string escena() {
		return SceneManager.GetActiveScene().name;
	}

	/// <summary>
	/// The public field of that name on the first of the scene's behaviours that has one.
	/// </summary>
	protected static T campo<T>(string nombre) {
		foreach (var b in Motor.comportamientos()) {
			var f = b.GetType().GetField(nombre);
			if (f != null) return (T)f.GetValue(b);
		}
		throw new ArgumentException("no field " + nombre);
	}

	protected static bool encendido(string nombre) {
		return campo<GameObject>(nombre).activeInHierarchy;
	}
}
