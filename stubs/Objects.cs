// Stand-in for the Unity engine, which is not on these machines: objects, components and the scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The copy starts active even when made from an inactive prefab, whereas Unity's copy
            // keeps the prefab's active state.
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            foreach (Component component in original.components.Skip(1))
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(GameObject obj)
        {
            // The object leaves the scene at once, while Unity destroys it only after the current
            // update loop.
            obj.SetActive(false);
            SceneManager.objects.Remove(obj);
        }

        // host
        public static T FindObjectOfType<T>() => SceneManager.objects.Where(o => o.activeSelf).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        // host: the first is the Transform
        public readonly List<Component> components = new List<Component>();

        // host
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            SceneManager.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public Transform transform => (Transform)components[0];

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // host
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        // host
        public void SetActive(bool value) => activeSelf = value;

        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>())
            {
                behaviour.Call(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 up => rotation * Vector3.up;

        public void Translate(Vector3 translation) => position = position + rotation * translation;

        public void Translate(Vector3 translation, Space relativeTo) => Translate(translation);

        public void Rotate(Vector3 axis, float angle) => rotation = rotation * Quaternion.AngleAxis(angle, axis);
    }

    public class MonoBehaviour : Component
    {
        // 0 new, 1 awoken, 2 started
        internal int stage;

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new Engine.Repeating { behaviour = this, methodName = methodName, due = Engine.clock + time, repeatRate = repeatRate });

        internal void Call(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class AudioSource : Component
    {
        public bool loop;
        public float volume = 1;

        // host
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying never turns false here, unlike in Unity after a non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Rigidbody : Component
    {
        // host
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode) => velocity = velocity + force;
    }

    public class Collision
    {
        internal Collision(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        /// <summary>
        /// value is not clamped to maxValue here, while Unity's Slider keeps it between its minimum
        /// and maximum.
        /// </summary>
        public float value;
        public float maxValue = 1;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            // Any name is accepted and true returned, whereas Unity returns false for a parameter
            // the mixer does not expose.
            parameters[name] = value;
            return true;
        }

        // host
        public float GetFloat(string name) => parameters[name];
    }
}
