// Stand-in for the phone's Vibration plug-in: a vibration is printed.
using System;

public static class Vibration {
	/// <summary>
	/// How many vibrations there were, for a test that must see them.
	/// </summary>
	public static int veces;

	public static void Vibrate(long milliseconds) {
		veces++;
		Console.WriteLine("vibration: " + milliseconds + " ms");
	}
}
