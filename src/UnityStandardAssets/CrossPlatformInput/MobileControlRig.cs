using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>
    /// Runs in the editor as well, so the rig is set up without entering play mode.
    /// </summary>
    [ExecuteInEditMode]
    public class MobileControlRig : MonoBehaviour
    {
        private void OnEnable()
        {
            CheckEnableControlRig();
        }


        private void Start()
        {
            // on start, we check if there is an event system in the game scene.
            // this is a common problem when creating new scenes and ui in unity,  and it
            // won't work without one so we use this to add one if one doesn't already exist.
            var system = FindObjectOfType<EventSystem>();
            if (system == null)
            {
                var obj = new GameObject("EventSystem");
                obj.AddComponent<EventSystem>();
                // StandaloneInputModule is added so the new EventSystem actually forwards input.
                obj.AddComponent<StandaloneInputModule>();
            }
        }


        private void CheckEnableControlRig()
        {
            EnableControlRig(true);
        }


        private void EnableControlRig(bool enabled)
        {
            foreach (Transform t in transform)
            {
                t.gameObject.SetActive(enabled);
            }
        }
    }
}
