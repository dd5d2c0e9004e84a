// Stand-in for the phone's AndroidNativeFunctions plug-in: the network state and toasts.
using System;
using System.Net.NetworkInformation;

public static class AndroidNativeFunctions {
	/// <summary>
	/// Set by the example's "net on|off" or a test; null follows the machine's own network.
	/// </summary>
	public static bool? conectado;
	/// <summary>
	/// The last toast, for a test that must see it.
	/// </summary>
	public static string ultimo_toast;

	public static bool isConnectInternet() {
		return conectado ?? NetworkInterface.GetIsNetworkAvailable();
	}
	public static void ShowToast(string message) {
		ultimo_toast = message;
		Console.WriteLine("toast: " + message);
	}
}
