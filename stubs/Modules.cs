// A plain stand-in for the Unity engine's modules and TextMesh Pro, not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Loads at once, within this call, whereas Unity completes LoadScene in the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (GameObject go in Engine.Objects.Where(o => o.transform.parent == null).ToList())
                Object.Destroy(go);
            Engine.Coroutines.Clear();
            Engine.Scenes[sceneBuildIndex]();
            Engine.Objects.Where(o => o.transform.parent == null).ToList().ForEach(Engine.Awake);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> Listeners = new List<Action>();

        public void AddListener(Action call) => Listeners.Add(call);

        public void Invoke() => Listeners.ForEach(call => call());
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}
