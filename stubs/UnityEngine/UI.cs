// Stand-in for Unity's UI, events, scene management and analytics modules.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (var l in listeners.ToList()) l(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic { public Sprite sprite; }
    public class CanvasScaler : MonoBehaviour { public float matchWidthOrHeight; }
    public class ContentSizeFitter : MonoBehaviour { }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // A user's tap: the host sends "Press" to the button's object.
        void Press()
        {
            // Unity's Button returns silently when it is not interactable and also ignores an
            // inactive or disabled button; this one logs the refusal and does not check being
            // active.
            if (!interactable) { Debug.Log("Button " + name + " is not interactable"); return; }
            onClick.Invoke();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static string active = "";
        static List<KeyValuePair<string, AsyncOperation>> loads = new List<KeyValuePair<string, AsyncOperation>>();
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene { name = active }; }
        public static void LoadScene(string sceneName) { loads.Add(new KeyValuePair<string, AsyncOperation>(sceneName, null)); }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            loads.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
            return op;
        }

        internal static void Advance()
        {
            foreach (var load in loads.ToList())
            {
                var op = load.Value;
                if (op != null)
                {
                    op.progress = Math.Min(0.9f, op.progress + 0.3f);
                    if (!op.allowSceneActivation || op.progress < 0.9f) continue;
                }
                loads.Remove(load);
                Load(load.Key);
                if (op != null) { op.progress = 1f; op.isDone = true; }
            }
        }

        static void Load(string sceneName)
        {
            EngineHost.UnloadScene();
            active = sceneName;
            Debug.Log("Scene loaded: " + sceneName);
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }

        internal static void Reset() { active = ""; loads.Clear(); }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// This only writes the event to the log, while Unity's version sends it to the analytics
        /// service and returns an AnalyticsResult.
        /// </summary>
        public static void CustomEvent(string eventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics event " + eventName + ": " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
        }
    }
}
