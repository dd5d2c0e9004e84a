// Stand-in for the Unity engine: the scene manager, the UI and the event system.
using UnityEngine;

namespace UnityEngine.SceneManagement {

	public struct Scene {
		public string name;
	}

	/// <summary>
	/// A load asked for takes effect at the end of the frame.
	/// </summary>
	public static class SceneManager {
		public static void LoadScene(string sceneName) {
			Motor.escena_pedida = sceneName;
		}
		public static void LoadSceneAsync(string sceneName) {
			Motor.escena_pedida = sceneName;
		}
		public static Scene GetActiveScene() {
			return new Scene { name = Motor.escena };
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text = "";
		public Color color;
	}

	public class Image : Component {
		public Sprite sprite;
	}

	public class Slider : Component {
		public float value;
	}
}

namespace UnityEngine.EventSystems {

	public class EventSystem : MonoBehaviour { }

	public class StandaloneInputModule : MonoBehaviour { }
}
