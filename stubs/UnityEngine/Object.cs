// Stand-in for the Unity engine: objects, GameObjects, components and the Transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object reads as null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        /// <summary>
        /// Unity's Equals compares as == does, so a destroyed object equals null there; here it is
        /// reference identity, so destroyed.Equals(null) is false although destroyed == null is
        /// true.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var copy = Copy(original, parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.Awaken();
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Instantiate(original, position, rotation, null);

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = Copy(original, parent);
            copy.Awaken();
            return copy;
        }

        public static void Destroy(Object obj) => PlayerLoop.destroyQueue.Add(obj);

        /// <summary>
        /// Unity sends OnDestroy to the awoken behaviours it destroys, while this stub calls
        /// nothing on the components it destroys.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray())
                {
                    DestroyImmediate(child.gameObject);
                }
                go.transform.SetParent(null);
                GameObject.scene.Remove(go);
                foreach (var component in go.components)
                {
                    component.destroyed = true;
                }
                go.transform.destroyed = true;
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        /// <summary>
        /// Does nothing here, while Unity moves the object into a scene that is kept across scene
        /// loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        // Copies the hierarchy, then its components' fields; a field that points into the copied
        // hierarchy points at the copy.
        static GameObject Copy(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyObject(original, map);
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent);
            foreach (var pair in map)
            {
                if (!(pair.Key is Component source) || source is Transform)
                {
                    continue;
                }
                for (var type = source.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    // Every instance field is copied here, private non-serialized ones too, while
                    // Unity's Instantiate copies only serialized fields; arrays are cloned
                    // shallowly, and a List or other reference is shared with the original, while
                    // Unity gives the copy its own list.
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(source);
                        if (value is Object o && map.TryGetValue(o, out var mapped))
                        {
                            value = mapped;
                        }
                        else if (value is Array array)
                        {
                            value = array.Clone();
                        }
                        field.SetValue(pair.Value, value);
                    }
                }
            }
            return copy;
        }

        static GameObject CopyObject(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { layer = source.layer, tag = source.tag, active = source.active };
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components)
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in source.transform.children)
            {
                CopyObject(child.gameObject, map).transform.SetParent(copy.transform);
            }
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        // Every GameObject in the scene; assets loaded by Resources are not.
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        readonly bool inScene;

        public int layer;
        public string tag = "Untagged";

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            // The Transform is kept out of components, so GetComponent<Transform>() gives null
            // here, while Unity lists the Transform as the object's first component.
            transform = new Transform { gameObject = this };
            if (inScene)
            {
                scene.Add(this);
            }
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy => inScene && !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only Awake is sent here, to components not yet awoken, while Unity also sends OnEnable
        /// or OnDisable to enabled behaviours whose activity changes.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            Awaken();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            component.OnAdded();
            Awaken();
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (var component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches the whole name only, while Unity's GameObject.Find treats a name containing '/'
        /// as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => scene.Find(go => go.name == name && go.activeInHierarchy);

        // Awake, once, on each component that is now active in the scene.
        internal void Awaken()
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (var component in components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.awoken)
                {
                    behaviour.awoken = true;
                    PlayerLoop.Call(behaviour, "Awake");
                }
            }
            foreach (var child in transform.children.ToArray())
            {
                child.gameObject.Awaken();
            }
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        // Itself and its active descendants.
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var found = new List<T>();
            Collect(gameObject, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found) where T : Component
        {
            if (!go.activeSelf)
            {
                return;
            }
            foreach (var component in go.components)
            {
                if (component is T t)
                {
                    found.Add(t);
                }
            }
            foreach (var child in go.transform.children)
            {
                Collect(child.gameObject, found);
            }
        }

        internal virtual void OnAdded()
        {
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so setting it sends no OnEnable or OnDisable, as Unity's enabled
        /// property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);

        public void StopAllCoroutines() => PlayerLoop.coroutines.RemoveAll(c => c.owner == this);

        public static void print(object message) => Debug.Log(message);
    }

    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // Setting it keeps the world position and rotation.
        public Transform parent
        {
            get => parentTransform;
            // Unity's parent setter also keeps the world scale; here localScale is left as it is,
            // so under a parent of scale 2 the object looks twice as large.
            set
            {
                var worldPosition = position;
                var worldRotation = rotation;
                SetParent(value);
                position = worldPosition;
                rotation = worldRotation;
                gameObject.Awaken();
            }
        }

        internal void SetParent(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
            set => localPosition = parentTransform == null ? value : Vector3.Scale(Inverse(parentTransform.lossyScale), Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position));
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        internal Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 up => rotation * Vector3.up;

        public Vector3 right => rotation * new Vector3(1, 0, 0);

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public Transform Find(string path)
        {
            var found = this;
            foreach (var childName in path.Split('/'))
            {
                found = found.children.Find(child => child.name == childName);
                if (found == null)
                {
                    return null;
                }
            }
            return found;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            if (relativeTo == Space.Self)
            {
                localRotation = localRotation * Quaternion.Euler(eulers);
            }
            else
            {
                rotation = Quaternion.Euler(eulers) * rotation;
            }
        }

        static Vector3 Inverse(Vector3 scale) => new Vector3(1 / scale.x, 1 / scale.y, 1 / scale.z);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
