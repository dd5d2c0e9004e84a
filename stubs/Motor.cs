// Stand-in for the Unity engine: the player loop that Unity hides, kept small.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// Loads scenes by name from the table that the host hands in and runs their frames of 1/60 s.
	/// </summary>
	public static class Motor {

		/// <summary>
		/// Scene name to the behaviour types it holds; an unknown name loads an empty scene.
		/// </summary>
		public static Dictionary<string, Type[]> escenas = new Dictionary<string, Type[]>();
		public static string escena = "";
		internal static string escena_pedida;
		internal static readonly List<GameObject> objetos = new List<GameObject>();
		internal static KeyCode? tecla_suelta;
		private static KeyCode? tecla_pedida;
		private static double tiempo;
		private static readonly List<Corrutina> corrutinas = new List<Corrutina>();

		private class Corrutina {
			public IEnumerator pasos;
			public double hasta;
		}

		public static List<MonoBehaviour> comportamientos() {
			return objetos.SelectMany(o => o.componentes).OfType<MonoBehaviour>().ToList();
		}

		/// <summary>
		/// Disables the old scene and drops its coroutines, then builds the new one with blank
		/// placeholders in its public fields and runs Awake, OnEnable and Start.
		/// </summary>
		public static void carga_escena(string nombre) {
			foreach (var b in comportamientos()) {
				if (b.gameObject.activeInHierarchy) llama(b, "OnDisable");
			}
			corrutinas.Clear();
			objetos.Clear();
			escena = nombre;
			Console.WriteLine("scene: " + nombre);

			Type[] tipos;
			escenas.TryGetValue(nombre, out tipos);
			var nuevos = (tipos ?? new Type[0]).Select(t => (MonoBehaviour)new GameObject(t.Name).AddComponent(t)).ToList();
			foreach (var b in nuevos) rellena(b);
			foreach (var b in nuevos) {
				llama(b, "Awake");
				llama(b, "OnEnable");
			}
			inicia();
		}

		/// <summary>
		/// The host releases a key: it is up during the next frame only.
		/// </summary>
		public static void suelta_tecla(KeyCode tecla) {
			tecla_pedida = tecla;
		}

		/// <summary>
		/// One frame: Update on the active behaviours, then the coroutines whose wait is over, then
		/// the scene load asked for.
		/// </summary>
		public static void frame() {
			tiempo += Time.timeScale / 60.0;
			tecla_suelta = tecla_pedida;
			tecla_pedida = null;
			inicia();
			foreach (var b in comportamientos()) {
				if (b.gameObject.activeInHierarchy) llama(b, "Update");
			}
			foreach (var c in corrutinas.ToList()) {
				if (corrutinas.Contains(c) && tiempo + 1e-6 >= c.hasta) avanza(c);
			}
			tecla_suelta = null;
			if (escena_pedida != null) {
				string nombre = escena_pedida;
				escena_pedida = null;
				carga_escena(nombre);
			}
		}

		/// <summary>
		/// Calls a behaviour's method by name, if it has one; what it throws is printed, as Unity
		/// logs it.
		/// </summary>
		public static void llama(MonoBehaviour b, string metodo, params object[] argumentos) {
			var m = b.GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			try {
				m.Invoke(b, argumentos.Length == 0 ? null : argumentos);
			} catch (TargetInvocationException e) {
				Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
		}

		internal static void arranca(IEnumerator pasos) {
			var c = new Corrutina { pasos = pasos };
			corrutinas.Add(c);
			avanza(c);
		}

		private static void inicia() {
			foreach (var b in comportamientos()) {
				if (!b.iniciado && b.gameObject.activeInHierarchy) {
					b.iniciado = true;
					llama(b, "Start");
				}
			}
		}

		/// <summary>
		/// Runs a coroutine to its next yield; WaitForSeconds counts scaled time.
		/// </summary>
		private static void avanza(Corrutina c) {
			bool sigue;
			try {
				sigue = c.pasos.MoveNext();
			} catch (Exception e) {
				Console.WriteLine(e.GetType().Name + ": " + e.Message);
				sigue = false;
			}
			if (!sigue) {
				corrutinas.Remove(c);
				return;
			}
			var espera = c.pasos.Current as WaitForSeconds;
			c.hasta = tiempo + (espera == null ? 0 : espera.segundos);
		}

		private static void rellena(MonoBehaviour b) {
			foreach (var campo in b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				var lista = campo.GetValue(b) as Array;
				if (lista != null) {
					for (int i = 0; i < lista.Length; i++) {
						if (lista.GetValue(i) == null) lista.SetValue(en_blanco(campo.FieldType.GetElementType(), campo.Name), i);
					}
				} else if (campo.GetValue(b) == null) {
					campo.SetValue(b, en_blanco(campo.FieldType, campo.Name));
				}
			}
		}

		private static object en_blanco(Type tipo, string nombre) {
			if (tipo == typeof(GameObject)) {
				// Switched off, as the popups and panels of a scene start hidden.
				var objeto = new GameObject(nombre);
				objeto.SetActive(false);
				return objeto;
			}
			if (tipo.IsSubclassOf(typeof(Component))) return new GameObject(nombre).AddComponent(tipo);
			if (tipo == typeof(Sprite)) return new Sprite { name = nombre };
			return null;
		}
	}
}
