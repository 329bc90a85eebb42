// A plain stand-in of the Unity engine, not the engine: the members the scripts call, what a scene
// builder needs, and Engine.Frame, one frame of the engine's work on game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using Quaternion = System.Numerics.Quaternion;

namespace UnityEngine
{
    public class SerializeField : Attribute { }
    public class Animator : Component { }
    public class Collider : Component { public float radius = 0.5f; }
    public class Rigidbody : Component { public Vector3 velocity; public float drag; }
    public class WaitForSeconds { public float seconds; public WaitForSeconds(float seconds) => this.seconds = seconds; }
    public enum CursorLockMode { None, Locked }
    public static class Cursor { public static CursorLockMode lockState; public static bool visible; }
    /// <summary>
    /// deltaTime is fixed at 1/64 here; in Unity it is the measured length of the last frame.
    /// </summary>
    public static class Time { public static float deltaTime = 1 / 64f, time; }

    public static class Random
    {
        static System.Random numbers = new();
        public static void InitState(int seed) => numbers = new System.Random(seed);
        public static int Range(int min, int max) => numbers.Next(min, max);
    }

    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new();
        /// <summary>
        /// The stored value is returned at once, and 0 for a name never set; Unity smooths key axes
        /// and throws for an axis not set up.
        /// </summary>
        public static float GetAxis(string name) => axes.GetValueOrDefault(name);
    }

    public static class Application
    {
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
    }

    public class Transform
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.Identity;
        public Vector3 up => Vector3.Transform(Vector3.UnitY, rotation);

        public void Rotate(Vector3 euler)
        {
            euler *= MathF.PI / 180;
            rotation *= Quaternion.CreateFromYawPitchRoll(euler.Y, euler.X, euler.Z);
        }
    }

    public class GameObject
    {
        internal static List<GameObject> scene = new();
        internal List<Component> components = new();
        public Transform transform = new();
        public string name, tag;
        public bool activeSelf = true;

        // A prefab is made with live false: it is no object of the scene.
        public GameObject(string name, string tag = "Untagged", bool live = true)
        {
            (this.name, this.tag) = (name, tag);
            if (live) scene.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string value) => tag == value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new() => (T)new T().AddTo(this);
        public static GameObject Find(string name) => scene.FirstOrDefault(g => g.activeSelf && g.name == name);
        /// <summary>
        /// An unknown tag yields an empty array here, unlike Unity, which throws for a tag that is
        /// not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(g => g.activeSelf && g.tag == tag).ToArray();
    }

    public class Component
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public Component Set(string field, object value)
        {
            GetType().GetField(field, Members).SetValue(this, value);
            return this;
        }

        internal Component AddTo(GameObject owner)
        {
            Component added = gameObject == null ? this : (Component)MemberwiseClone();
            owner.components.Add(added);
            added.gameObject = owner;
            return added;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        internal void Send(string message, params object[] args) => GetType().GetMethod(message, Members)?.Invoke(this, args);
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, body = routine });
        public static void Destroy(GameObject target) => Engine.destroyed.Add(target);

        // The parent is not kept: the clone stands at the given world position, as in Unity.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject clone = new GameObject(original.name, original.tag);
            (clone.transform.position, clone.transform.rotation) = (position, rotation);
            original.components.ForEach(c => c.AddTo(clone));
            return clone;
        }
    }

    public static class Engine
    {
        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public float wake; }
        static List<Routine> routines = new();
        static HashSet<(GameObject a, GameObject b)> touching = new();
        internal static HashSet<GameObject> destroyed = new();

        internal static void Resume(Routine routine)
        {
            routines.Remove(routine);
            if (!routine.body.MoveNext()) return;
            routine.wake = Time.time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
            routines.Add(routine);
        }

        public static void Frame()
        {
            void Touch((GameObject a, GameObject b) pair, string message) =>
                pair.a.components.OfType<MonoBehaviour>().ToList().ForEach(m => m.Send(message, pair.b.GetComponent<Collider>()));
            Time.time += Time.deltaTime;
            List<GameObject> active = GameObject.scene.Where(g => g.activeSelf).ToList();
            // Bodies move only by velocity and drag; unlike Unity, no gravity is applied.
            foreach (Rigidbody body in active.Select(g => g.GetComponent<Rigidbody>()).Where(b => b != null))
            {
                body.transform.position += body.velocity * Time.deltaTime;
                body.velocity *= Math.Max(0, 1 - body.drag * Time.deltaTime);
            }
            // Each touching pair stands in both orders: the first object's behaviours hear of the second.
            List<Collider> solid = active.Select(g => g.GetComponent<Collider>()).Where(c => c != null).ToList();
            // Every collider acts as a sphere trigger here, needing neither isTrigger nor a
            // Rigidbody as Unity does.
            HashSet<(GameObject a, GameObject b)> now = solid.SelectMany(a => solid.Where(b => b != a
                && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius).Select(b => (a.gameObject, b.gameObject))).ToHashSet();
            // A destroyed object leaves its triggers without OnTriggerExit, as in Unity.
            touching.Except(now).Where(p => GameObject.scene.Contains(p.a) && GameObject.scene.Contains(p.b)).ToList().ForEach(p => Touch(p, "OnTriggerExit"));
            now.Except(touching).ToList().ForEach(p => Touch(p, "OnTriggerEnter"));
            touching = now;
            List<MonoBehaviour> behaviours = active.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            behaviours.ForEach(b => b.Send("Update"));
            routines.RemoveAll(r => !GameObject.scene.Contains(r.owner.gameObject));
            routines.Where(r => r.wake <= Time.time).ToList().ForEach(Resume);
            GameObject.scene.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            if (SceneManager.requested is int index)
            {
                (SceneManager.requested, GameObject.scene) = (null, new());
                SceneManager.builders[index]();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Action[] builders;
        internal static int? requested;
        public static void LoadSceneAsync(int sceneBuildIndex) => requested = sceneBuildIndex;
    }
}
