// Stand-in for the Unity engine, which is not on these machines: the player loop, time, input,
// saved settings and scene loading, driven by the host (the example or the tests).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;

        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        // host
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        // host: emptied after each frame
        public static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        /// <summary>
        /// The host's value is returned as set, with none of the smoothing that Unity's Input
        /// Manager applies to GetAxis.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory, whereas Unity saves PlayerPrefs to disk.
        /// </summary>
        private static readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public static float GetFloat(string key, float defaultValue) => floats.TryGetValue(key, out float value) ? value : defaultValue;

        public static void SetFloat(string key, float value) => floats[key] = value;

        // host
        public static void DeleteAll() => floats.Clear();
    }

    public static class Application
    {
        // host
        public static bool hasQuit;

        public static void Quit() => hasQuit = true;
    }

    // host: the player loop
    public static class Engine
    {
        internal class Repeating
        {
            public MonoBehaviour behaviour;
            public string methodName;
            public float due, repeatRate;
        }

        internal static readonly List<Repeating> invokes = new List<Repeating>();
        internal static float clock;
        private static readonly HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();

        public static void Frame()
        {
            // Each frame is a fixed sixtieth of a second scaled by timeScale, whereas Unity
            // measures the real frame time.
            Time.deltaTime = Time.timeScale / 60;
            List<MonoBehaviour> behaviours = SceneManager.objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            Send(behaviours.Where(b => b.stage == 0), "Awake");
            Send(behaviours.Where(b => b.stage == 1), "Start");
            Send(behaviours.Where(b => b.stage == 2), "Update");
            if (Time.timeScale > 0)
            {
                clock += Time.deltaTime;
                foreach (Repeating repeating in invokes.Where(r => r.due <= clock).ToList())
                {
                    if (repeating.behaviour.gameObject.activeSelf)
                    {
                        repeating.due += repeating.repeatRate;
                        repeating.behaviour.Call(repeating.methodName);
                    }
                }
            }
            List<GameObject> active = SceneManager.objects.Where(o => o.activeSelf).ToList();
            foreach (Rigidbody body in active.Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null))
            {
                body.velocity = body.velocity + new Vector3(0, -9.81f, 0) * Time.deltaTime;
                body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
            }
            touching.RemoveWhere(p => !p.Item1.activeSelf || !p.Item2.activeSelf || !Near(p.Item1, p.Item2));
            for (int i = 0; i < active.Count; i++)
            {
                for (int j = i + 1; j < active.Count; j++)
                {
                    // Any two active objects whose centres are under one unit apart collide, with
                    // no collider needed, unlike in Unity.
                    if (Near(active[i], active[j]) && touching.Add((active[i], active[j])))
                    {
                        active[i].SendMessage("OnCollisionEnter", new Collision(active[j]));
                        active[j].SendMessage("OnCollisionEnter", new Collision(active[i]));
                    }
                }
            }
            Input.keysUp.Clear();
        }

        private static void Send(IEnumerable<MonoBehaviour> behaviours, string methodName)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToList())
            {
                if (behaviour.gameObject.activeSelf)
                {
                    behaviour.stage = Math.Min(behaviour.stage + 1, 2);
                    behaviour.Call(methodName);
                }
            }
        }

        private static bool Near(GameObject a, GameObject b)
        {
            Vector3 p = a.transform.position, q = b.transform.position;
            return (p.x - q.x) * (p.x - q.x) + (p.y - q.y) * (p.y - q.y) + (p.z - q.z) * (p.z - q.z) < 1;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // host: the loaded scene's objects
        public static readonly List<GameObject> objects = new List<GameObject>();
        // host
        public static string activeSceneName;
        // host: builds the named scene's objects
        public static Action<string> sceneLoaded;

        /// <summary>
        /// The scene is rebuilt at once inside this call, whereas Unity finishes loading in the
        /// next frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject gameObject in objects)
            {
                gameObject.SetActive(false);
            }
            objects.Clear();
            Engine.invokes.Clear();
            activeSceneName = sceneName;
            sceneLoaded(sceneName);
        }
    }
}
