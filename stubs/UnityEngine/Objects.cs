// Stand-in for the game engine (not available here): its object model, with only the members that
// the scripts in src/ and the host in example/ call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Copies a GameObject with its children and their components; the copy is named as the
        /// original with "(Clone)" behind it.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // The cast assumes a GameObject, so passing a component throws here, while Unity
            // copies the component's whole object.
            var copy = ((GameObject)(Object)original).Copy(null);
            copy.name += "(Clone)";
            return (T)(Object)copy;
        }

        /// <summary>
        /// Takes a GameObject and its children out of the scene.
        /// </summary>
        public static void Destroy(Object target)
        {
            var gameObject = (GameObject)target;
            gameObject.transform.parent = null;
            // Objects are removed at once here, while Unity defers destruction to the end of the
            // frame; passing a component throws here, while Unity removes just that component.
            Host.Objects.RemoveAll(other => other.IsUnder(gameObject));
        }
    }

    public class GameObject : Object
    {
        #region Fields
        private readonly List<Component> components = new List<Component>();
        private bool active = true;
        /// <summary>
        /// A new object's tag is null here, where Unity gives "Untagged".
        /// </summary>
        public string tag;
        #endregion

        public GameObject(string name)
        {
            this.name = name;
            this.transform = this.AddComponent<Transform>();
            Host.Objects.Add(this);
        }

        #region Properties
        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return this.active; }
        }

        public bool activeInHierarchy
        {
            get { return this.active && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy); }
        }
        #endregion

        #region Methods
        public void SetActive(bool value)
        {
            // Only the flag changes here; Unity also calls OnEnable or OnDisable.
            this.active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            this.components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return this.GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() where T : class
        {
            return this.components.OfType<T>().ToArray();
        }

        /// <summary>
        /// Looks on this object first, then depth first through its children, active or not.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class
        {
            var own = this.GetComponent<T>();
            for (int i = 0; own == null && i < this.transform.childCount; i++)
            {
                own = this.transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }
            return own;
        }

        internal bool IsUnder(GameObject ancestor)
        {
            return this == ancestor || (this.transform.parent != null && this.transform.parent.gameObject.IsUnder(ancestor));
        }

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(this.name) { tag = this.tag, active = this.active };
            copy.transform.parent = parent;
            copy.transform.localScale = this.transform.localScale;
            foreach (var component in this.components.Where(component => !(component is Transform)))
            {
                var clone = component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            for (int i = 0; i < this.transform.childCount; i++)
            {
                this.transform.GetChild(i).gameObject.Copy(copy.transform);
            }
            return copy;
        }
        #endregion
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return this.gameObject.transform; }
        }

        public string tag
        {
            get { return this.gameObject.tag; }
        }

        public T GetComponent<T>() where T : class
        {
            return this.gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            return this.gameObject.GetComponentInChildren<T>();
        }

        internal Component Copy()
        {
            return (Component)this.MemberwiseClone();
        }
    }

    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get
            {
                return this.parentTransform;
            }
            set
            {
                if (this.parentTransform != null)
                {
                    this.parentTransform.children.Remove(this);
                }
                this.parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
            }
        }

        public int childCount
        {
            get { return this.children.Count; }
        }

        public Transform GetChild(int index)
        {
            return this.children[index];
        }
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(routine);
        }
    }
}
