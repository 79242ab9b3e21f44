//Stand-In for the Unity Engine: Objects, Components and the Scene, with only the members that the game calls
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;

        //Clones a Prefab with each of its Components and sends Awake to the Clone
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            GameObject prefab = (GameObject)original;
            GameObject clone = new GameObject(prefab.name + "(Clone)");
            clone.tag = prefab.tag;
            clone.transform.position = position;
            foreach(Component component in prefab.components) {
                // Fields are copied one by one, so arrays and other references stay shared with
                // the prefab; Unity gives the clone its own copies of serialized fields.
                Component copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            clone.SendMessage("Awake");
            return clone;
        }
    }

    public class Transform {
        public Vector3 position;
    }

    public class GameObject : Object {
        //The Scene's Objects, in the order they were made
        public static readonly List<GameObject> scene = new List<GameObject>();

        public readonly List<Component> components = new List<Component>();
        public readonly Transform transform = new Transform();
        public string tag = "Untagged";
        private bool active = true;

        public GameObject(string name) {
            this.name = name;
            scene.Add(this);
        }

        public bool activeSelf {
            get {
                return active;
            }
        }

        public void SetActive(bool value) {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new() {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component {
            foreach(Component component in components) {
                if(component is T)
                    return (T)component;
            }
            return null;
        }

        //Calls the Method of that Name on each Component that has it
        public void SendMessage(string methodName, object value = null) {
            foreach(Component component in components.ToArray()) {
                MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if(method != null)
                    method.Invoke(component, method.GetParameters().Length == 0 ? null : new object[] { value });
            }
        }
    }

    public class Component : Object {
        public GameObject gameObject;

        public Transform transform {
            get {
                return gameObject.transform;
            }
        }

        public string tag {
            get {
                return gameObject.tag;
            }
        }

        public T GetComponent<T>() where T : Component {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component {
    }

    public class Collider : Component {
    }

    //Blank Placeholder for Missing Art
    public class Texture : Object {
    }

    public class AudioSource : Component {
        public bool isPlaying;

        public void Play() {
            isPlaying = true;
            System.Console.WriteLine("Play " + gameObject.name);
        }

        public void Stop() {
            isPlaying = false;
            System.Console.WriteLine("Stop " + gameObject.name);
        }
    }
}
