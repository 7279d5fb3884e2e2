// Stand-in for Unity's GameObject: a named, tagged holder of components in a hierarchy that is
// switched on and off as a whole.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        private bool active = true;

        public string tag = "Untagged";
        public Transform transform { get; internal set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.Register(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            active = value;
            if (!wasActive && activeInHierarchy)
            {
                Engine.Activate(this);
            }
            else if (wasActive && !activeInHierarchy)
            {
                Engine.Deactivate(this);
            }
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only, while Unity's Find also takes a path through the
            // hierarchy with slashes.
            return Engine.Objects().FirstOrDefault(x => x.activeInHierarchy && x.name == name);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            Serializer.FillNulls(component);
            if (component is Transform newTransform)
            {
                newTransform.TakeOver(transform);
                components[components.IndexOf(transform)] = newTransform;
                transform = newTransform;
                return newTransform;
            }
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                Engine.Wake(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        /// <summary>
        /// This object's components first, then each child's, depth first in child order.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Collect(found, includeInactive);
            }
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                received |= Engine.Call(behaviour, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
            }
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
            {
                foreach (GameObject go in child.gameObject.SelfAndDescendants())
                {
                    yield return go;
                }
            }
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name);
            copy.tag = tag;
            copy.active = active;
            copy.components.Clear();
            foreach (Component component in components)
            {
                // Field by field copy: arrays, lists and class instances stay shared with the
                // original, and references to objects or components inside the copied hierarchy
                // still point at the original, while Unity's Instantiate copies serialized data
                // and remaps those references to the copy.
                Component clone = (Component)component.ShallowCopy();
                clone.gameObject = copy;
                clone.ResetCopy();
                copy.components.Add(clone);
                if (clone is Transform cloneTransform)
                {
                    copy.transform = cloneTransform;
                }
            }
            copy.transform.SetParent(parent);
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }

        internal void RemoveComponent(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                Engine.Disable(behaviour);
                if (behaviour.awoken)
                {
                    Engine.Call(behaviour, "OnDestroy");
                }
            }
            component.destroyed = true;
            components.Remove(component);
        }

        internal void DestroyWhole()
        {
            if (destroyed)
            {
                return;
            }
            List<GameObject> all = SelfAndDescendants().ToList();
            if (activeInHierarchy)
            {
                Engine.Deactivate(this);
            }
            transform.SetParent(null);
            foreach (GameObject go in all)
            {
                foreach (Component component in go.components.ToArray())
                {
                    go.RemoveComponent(component);
                }
                go.destroyed = true;
                Engine.Unregister(go);
            }
        }
    }
}
