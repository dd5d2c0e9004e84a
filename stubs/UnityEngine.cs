// Stand-in for the Unity engine: only the members that the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	/// <summary>
	/// Base of what a scene holds.
	/// </summary>
	public class Object {
		public string name;

		/// <summary>
		/// The first component of type T in the loaded scene, or null.
		/// </summary>
		public static T FindObjectOfType<T>() where T : Object {
			return Motor.objetos.SelectMany(o => o.componentes).OfType<T>().FirstOrDefault();
		}
	}

	public class GameObject : Object {
		private bool activo = true;
		internal readonly List<Component> componentes = new List<Component>();
		public readonly Transform transform;

		public GameObject(string name) {
			this.name = name;
			Motor.objetos.Add(this);
			transform = AddComponent<Transform>();
		}
		public bool activeInHierarchy {
			get { return activo && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		/// <summary>
		/// Switching an object on or off enables or disables its behaviours.
		/// </summary>
		public void SetActive(bool value) {
			if (activo == value) return;
			activo = value;
			foreach (var b in componentes.OfType<MonoBehaviour>().ToList())
				Motor.llama(b, value ? "OnEnable" : "OnDisable");
		}
		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}
		public Component AddComponent(Type tipo) {
			var c = (Component)Activator.CreateInstance(tipo);
			c.gameObject = this;
			componentes.Add(c);
			return c;
		}
		/// <summary>
		/// The scenes are blank placeholders, so a missing component is added blank.
		/// </summary>
		public T GetComponent<T>() where T : Component {
			return componentes.OfType<T>().FirstOrDefault() ?? AddComponent<T>();
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component {
		internal bool iniciado;

		/// <summary>
		/// Runs the routine to its first yield at once; the player loop resumes it.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) {
			Motor.arranca(routine);
		}
		public static void print(object message) {
			Console.WriteLine(message);
		}
	}

	/// <summary>
	/// Keeps the angles it is turned by and its children, in order.
	/// </summary>
	public class Transform : Component, IEnumerable {
		private Transform padre;
		private readonly List<Transform> hijos = new List<Transform>();
		public Vector3 eulerAngles;

		public Transform parent {
			get { return padre; }
			set {
				padre?.hijos.Remove(this);
				padre = value;
				padre?.hijos.Add(this);
			}
		}
		public void Rotate(Vector3 axis, float angle) {
			eulerAngles = eulerAngles + axis * angle;
		}
		public IEnumerator GetEnumerator() {
			return hijos.ToList().GetEnumerator();
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b) {
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1f;
		}
	}

	public class Sprite : Object { }

	public class Rigidbody : Component { }

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class EllipsoidParticleEmitter : Component {
		public float maxEnergy;
	}

	public class AudioSource : Component {
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public static class AudioListener {
		public static float volume = 1f;
	}

	public static class Time {
		/// <summary>
		/// How fast scaled time runs; 0 freezes WaitForSeconds.
		/// </summary>
		public static float timeScale = 1f;
	}

	public class WaitForSeconds {
		internal readonly float segundos;

		public WaitForSeconds(float seconds) {
			segundos = seconds;
		}
	}

	public static class Random {
		private static readonly System.Random azar = new System.Random();

		/// <summary>
		/// An int from min up to max, max left out.
		/// </summary>
		public static int Range(int min, int max) {
			return azar.Next(min, max);
		}
	}

	public enum KeyCode { Escape }

	public static class Input {
		/// <summary>
		/// True during the one frame after the host released the key.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) {
			return Motor.tecla_suelta == key;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditModeAttribute : Attribute { }

	/// <summary>
	/// Saved ints. Save writes them to a key=value file, whose path PLAYERPREFS gives, and the first
	/// access of a later run reads it back.
	/// </summary>
	public static class PlayerPrefs {
		private static Dictionary<string, int> valores;

		private static string ruta {
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt"; }
		}
		private static Dictionary<string, int> lee() {
			if (valores == null) {
				valores = new Dictionary<string, int>();
				if (File.Exists(ruta)) {
					foreach (var linea in File.ReadAllLines(ruta)) {
						var partes = linea.Split('=');
						valores[partes[0]] = int.Parse(partes[1]);
					}
				}
			}
			return valores;
		}
		public static int GetInt(string key, int defaultValue) {
			int valor;
			return lee().TryGetValue(key, out valor) ? valor : defaultValue;
		}
		public static void SetInt(string key, int value) {
			lee()[key] = value;
		}
		public static void Save() {
			File.WriteAllLines(ruta, lee().Select(p => p.Key + "=" + p.Value));
		}
		public static void DeleteAll() {
			valores = new Dictionary<string, int>();
		}
	}
}
