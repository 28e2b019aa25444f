// Stand-in for Unity's object model: Object (Instantiate, DestroyImmediate), GameObject, Component,
// Transform with its hierarchy math, MonoBehaviour with coroutines. Engine.cs runs them frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Clones the whole GameObject of original under parent, children and components with it, and
        /// points every field of the copies that referred inside the original at the matching copy.
        /// Returns the copy of original itself.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = source.Clone(copies);
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent);
            foreach (Object item in copies.Values)
            {
                if (item is Transform || !(item is Component))
                {
                    continue;
                }
                for (Type type = item.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public
                        | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Components are copied by MemberwiseClone, so a field holding a list or
                        // array is shared by original and copy and the objects inside it are not
                        // remapped, whereas Unity's Instantiate gives the copy its own collection
                        // with references into the clone remapped.
                        Object value = field.GetValue(item) as Object;
                        if (value != null && copies.ContainsKey(value))
                        {
                            field.SetValue(item, copies[value]);
                        }
                    }
                }
            }
            return (T)copies[original];
        }

        /// <summary>
        /// The game destroys whole GameObjects only.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            // References to a destroyed object still compare unequal to null here, since Object
            // does not override ==, unlike Unity, where a destroyed Object == null is true; a
            // Component passed in throws InvalidCastException, where Unity would destroy just that
            // component.
            GameObject go = (GameObject)obj;
            go.transform.SetParent(null);
            go.Unregister();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        bool active = true;
        bool destroyed;

        /// <summary>
        /// Adds the listed components; a RectTransform among them takes the Transform's place.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool isRect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            Add(isRect ? new RectTransform() : new Transform());
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform))
                {
                    Add((Component)Activator.CreateInstance(type));
                }
            }
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Add(new T());
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    return component as T;
                }
            }
            return null;
        }

        Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal GameObject Clone(Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(name);
            copy.components.Clear();
            copy.tag = tag;
            copy.active = active;
            copies[this] = copy;
            foreach (Component component in components)
            {
                copies[component] = copy.Add(component.Copy());
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone(copies).transform.SetParent(copy.transform);
            }
            return copy;
        }

        internal void Unregister()
        {
            Engine.objects.Remove(this);
            destroyed = true;
            foreach (Transform child in transform.children)
            {
                child.gameObject.Unregister();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

        internal virtual Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class Transform : Component
    {
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get { return parentTransform; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// Keeps the local values, as Unity's SetParent(parent, false) does.
        /// </summary>
        public void SetParent(Transform value)
        {
            // Unity's one-argument SetParent keeps the world position instead, as
            // SetParent(parent, true) does; this one never touches localPosition, localRotation or
            // localScale.
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = value;
            if (value != null)
            {
                value.children.Add(this);
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parent == null ? inParent : parent.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = parent == null ? point : parent.InverseTransformPoint(point);
            Vector3 unscaled = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(unscaled.x / localScale.x, unscaled.y / localScale.y, unscaled.z / localScale.z);
        }

        /// <summary>
        /// Turns by Euler angles about the object's own axes.
        /// </summary>
        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }

        internal override Component Copy()
        {
            Transform copy = (Transform)base.Copy();
            copy.parentTransform = null;
            copy.children = new List<Transform>();
            return copy;
        }
    }

    public class RectTransform : Transform
    {
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Runs the routine to its first yield now; Engine.RunFrame resumes it when its wait is over.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            if (coroutine.Step())
            {
                Engine.coroutines.Add(coroutine);
            }
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            coroutine.done = true;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal double resumeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Step()
        {
            if (done || !routine.MoveNext())
            {
                done = true;
                return false;
            }
            // Any yield other than WaitForSeconds, a yielded Coroutine included, resumes with no
            // delay here, whereas Unity waits for a yielded Coroutine to finish.
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            resumeAt = Engine.now + (wait == null ? 0 : wait.seconds);
            return true;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
