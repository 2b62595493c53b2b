// Stand-in for Unity's player loop, with no rendering and no physics: it keeps the scene's objects
// and runs their Awake, Start, Update, Invoke timers and coroutines one frame at a time, as the host
// steps it. Destroy and scene loads take effect at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> destroyed = new List<GameObject>();
        internal static List<Invocation> invocations = new List<Invocation>();
        internal static List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        internal static string sceneName;
        internal static string pendingScene;
        private static int frames;
        private static List<MonoBehaviour> awaiting;

        /// <summary>
        /// Runs one frame: Start for behaviours not yet started, the host's input, Update, the Invoke
        /// timers that are due and the coroutines, then destroys and a scene load at the end.
        /// </summary>
        public static void Step(Action input = null)
        {
            KeyValuePair<MonoBehaviour, IEnumerator>[] resuming = coroutines.ToArray();
            List<MonoBehaviour> behaviours = objects.SelectMany(gameObject => gameObject.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            input?.Invoke();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && behaviour.isActiveAndEnabled)
                {
                    Call(behaviour, "Update");
                }
            }
            Time.time = ++frames * Time.deltaTime;
            foreach (Invocation invocation in invocations.ToArray())
            {
                if (invocation.due <= Time.time)
                {
                    invocation.due += invocation.repeatRate;
                    if (invocation.repeatRate <= 0)
                    {
                        invocations.Remove(invocation);
                    }
                    Call(invocation.target, invocation.methodName);
                }
            }
            foreach (KeyValuePair<MonoBehaviour, IEnumerator> coroutine in resuming)
            {
                if (!coroutine.Value.MoveNext())
                {
                    coroutines.Remove(coroutine);
                }
            }
            foreach (GameObject gameObject in destroyed)
            {
                Remove(gameObject);
            }
            destroyed.Clear();
            if (pendingScene != null)
            {
                Load();
            }
        }

        private static void Remove(GameObject gameObject)
        {
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                Remove(child.gameObject);
            }
            objects.Remove(gameObject);
            invocations.RemoveAll(invocation => invocation.target.gameObject == gameObject);
            coroutines.RemoveAll(coroutine => coroutine.Key.gameObject == gameObject);
            gameObject.transform.parent = null;
        }

        /// <summary>
        /// Drops the old scene, has the host's builder make the new one, then wakes its behaviours
        /// in the order they were made.
        /// </summary>
        private static void Load()
        {
            sceneName = pendingScene;
            pendingScene = null;
            objects.Clear();
            invocations.Clear();
            coroutines.Clear();
            awaiting = new List<MonoBehaviour>();
            SceneManagement.SceneManager.builders[sceneName]();
            List<MonoBehaviour> built = awaiting;
            awaiting = null;
            foreach (MonoBehaviour behaviour in built)
            {
                Awake(behaviour);
            }
        }

        internal static void Awake(MonoBehaviour behaviour)
        {
            if (awaiting != null)
            {
                awaiting.Add(behaviour);
            }
            else if (behaviour.gameObject.activeInHierarchy)
            {
                Call(behaviour, "Awake");
            }
        }

        /// <summary>
        /// Calls a method without parameters by name, public or not, as Unity finds its messages.
        /// </summary>
        internal static void Call(object target, string methodName)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal class Invocation
        {
            public MonoBehaviour target;
            public string methodName;
            public float due;
            public float repeatRate;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;

        public GameObject[] GetRootGameObjects()
        {
            return Engine.objects.Where(gameObject => gameObject.transform.parent == null).ToArray();
        }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Stand-in only: scene files are not written, so the host gives a builder for each name.
        /// </summary>
        public static Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.sceneName };
        }
    }
}
