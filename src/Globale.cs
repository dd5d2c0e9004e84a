using UnityEngine;

/// <summary>
/// Values the scenes share: the chosen level, truck and tank, the state of the game and the saved
/// sound and vibration choices.
/// </summary>
public static class Globale {
	public static int nivel_act = 1;
	public static int camion_act = 1;
	public static int tanque_act = 1;

	public static int tiempo_juego;
	public static bool juego_pausado;
	public static bool juego_completado;

	// Both game scenes open with their info dialog.
	public static bool tiene_info = true;

	// Read back from what SettingsController saved, on when nothing is saved.
	public static bool sonido = PlayerPrefs.GetInt("sonido", 1) == 1;
	public static bool vibracion = PlayerPrefs.GetInt("vibracion", 1) == 1;

	// Google's published sample ad units.
	public static string clave_video = "ca-app-pub-3940256099942544/5224354917";
	public static string clave_intersticial = "ca-app-pub-3940256099942544/1033173712";
}
