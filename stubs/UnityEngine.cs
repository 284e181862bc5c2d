// Stand-in for the Unity engine: a plain scene of GameObjects and components, with only the members
// that the scripts and the example host call. It renders nothing and calls no script by itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine {
    public class Object {
        public static implicit operator bool(Object o) {
            return o != null;
        }

        /// <summary>
        /// The first component of type T on an active object of the scene, or null.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object {
            return GameObject.scene.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class GameObject : Object {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        readonly List<Component> components = new List<Component>();
        bool activeSelf = true;
        public string name;
        public Transform transform;

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public GameObject gameObject => this;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// The active object of the scene with this name, or null.
        /// </summary>
        public static GameObject Find(string name) {
            return scene.Find(o => o.name == name && o.activeInHierarchy);
        }

        public void SetActive(bool value) {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new() {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Host side: calls the named method, public or not, on each component of this object, as the
        /// engine calls Start and Update.
        /// </summary>
        public void SendMessage(string methodName) {
            foreach (Component component in components) {
                component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            }
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
    }

    public class Transform : Component {
        public Transform parent;

        /// <summary>
        /// The child with this name, shown or hidden, or null.
        /// </summary>
        public Transform Find(string name) {
            return GameObject.scene.Find(o => o.transform.parent == this && o.name == name)?.transform;
        }
    }

    public class MonoBehaviour : Component {
    }

    public class CanvasGroup : Component {
        public float alpha = 1;
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }
    }

    public class TooltipAttribute : Attribute {
        public TooltipAttribute(string tooltip) {
        }
    }
}

namespace UnityEngine.UI {
    public class Selectable : MonoBehaviour {
        /// <summary>
        /// The neighbours that navigation moves to, set by the host; null where there is none.
        /// </summary>
        public Selectable selectOnUp, selectOnDown, selectOnLeft, selectOnRight;

        public Selectable FindSelectableOnUp() {
            return selectOnUp;
        }

        public Selectable FindSelectableOnDown() {
            return selectOnDown;
        }

        public Selectable FindSelectableOnLeft() {
            return selectOnLeft;
        }

        public Selectable FindSelectableOnRight() {
            return selectOnRight;
        }

        public void Select() {
            EventSystem.current.currentSelectedGameObject = gameObject;
        }
    }
}

namespace UnityEngine.EventSystems {
    public class EventSystem {
        public static EventSystem current = new EventSystem();
        public GameObject currentSelectedGameObject;
    }
}

namespace UnityEngine.Events {
    public class UnityEvent {
        event Action calls;

        public void AddListener(Action call) {
            calls += call;
        }

        public void Invoke() {
            calls?.Invoke();
        }
    }
}

namespace UnityEngine.SceneManagement {
    /// <summary>
    /// Host side: loading a new scene empties the objects and the selection.
    /// </summary>
    public static class SceneManager {
        public static void NewScene() {
            GameObject.scene.Clear();
            EventSystem.current = new EventSystem();
        }
    }
}

namespace UnityEngine.AI {
}

namespace Cinemachine {
}
