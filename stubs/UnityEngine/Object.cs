// Stand-in for the Unity engine: objects, components and transforms, written from the scripts'
// calls. Nothing is rendered.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        /// <summary>
        /// An active deep copy of a GameObject, named "(Clone)".
        /// </summary>
        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be copied here; any other Object fails the cast, whereas Unity
            // also instantiates a component, copying its object and returning the copied
            // component.
            return ((GameObject)original).Copy(null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = (GameObject)Instantiate(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// The GameObject goes at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // A component passed in fails this cast, whereas Unity's Destroy removes just that
            // component from its object.
            Host.toDestroy.Add((GameObject)obj);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.destroyed;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get; private set; }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        /// <summary>
        /// Active in the scene: itself and all its parents active, and not destroyed.
        /// </summary>
        internal bool live
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.live); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T) return (T)component;
            }
            return null;
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>
        /// Its own components first, then its children's, depth first.
        /// </summary>
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (Component component in components)
            {
                if (component is T) found.Add((T)component);
            }
            // Children are searched whether active or not, unlike Unity, whose
            // GetComponentsInChildren skips inactive objects unless asked to include them.
            foreach (Transform child in transform)
            {
                found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            }
            return found.ToArray();
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            Host.Send(this, methodName, value);
        }

        public static GameObject Find(string name)
        {
            return Host.objects.Find(go => go.live && go.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null here, unlike Unity, which throws.
            return Host.objects.Find(go => go.live && go.tag == tag);
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name);
            copy.tag = tag;
            // The top copy is always active, unlike Unity, where a clone of an inactive object
            // stays inactive.
            copy.activeSelf = parent == null || activeSelf;
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            copy.transform.localScale = transform.localScale;
            copy.transform.parent = parent;
            foreach (Component component in components)
            {
                if (!(component is Transform)) copy.components.Add(component.Clone(copy));
            }
            foreach (Transform child in transform)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// A field for field copy that belongs to the given object.
        /// </summary>
        internal virtual Component Clone(GameObject owner)
        {
            // Reference fields still point at the original's objects, whereas Unity points
            // references inside the copied hierarchy at the copy's own parts.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Runs at once to the first yield, then one step a frame after Update, until its object
        /// goes.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Host.coroutines.Add((this, routine, Host.frame));
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Host.coroutines.RemoveAll(c => c.routine == routine);
        }

        internal override Component Clone(GameObject owner)
        {
            MonoBehaviour copy = (MonoBehaviour)base.Clone(owner);
            copy.awoken = false;
            copy.started = false;
            return copy;
        }
    }

    /// <summary>
    /// Keeps the world pose; children move and turn with their parent.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        public Vector3 localScale = new Vector3(1, 1, 1);
        Vector3 m_position;
        Quaternion m_rotation = Quaternion.identity;
        Transform m_parent;
        List<Transform> m_children = new List<Transform>();

        public Vector3 position
        {
            get { return m_position; }
            set
            {
                Vector3 delta = value - m_position;
                m_position = value;
                foreach (Transform child in m_children)
                {
                    child.position += delta;
                }
            }
        }

        public Quaternion rotation
        {
            get { return m_rotation; }
            set
            {
                Quaternion delta = value * m_rotation.inverse;
                m_rotation = value;
                foreach (Transform child in m_children)
                {
                    child.position = m_position + delta * (child.m_position - m_position);
                    child.rotation = delta * child.m_rotation;
                }
            }
        }

        public Transform parent
        {
            get { return m_parent; }
            set
            {
                if (m_parent != null) m_parent.m_children.Remove(this);
                m_parent = value;
                if (value != null) value.m_children.Add(this);
            }
        }

        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        /// <summary>
        /// Turns in place about a world axis, the angle in radians.
        /// </summary>
        public void RotateAround(Vector3 axis, float angle)
        {
            rotation = Quaternion.AngleAxis(angle / Mathf.Deg2Rad, axis) * rotation;
        }

        public IEnumerator GetEnumerator()
        {
            return m_children.ToArray().GetEnumerator();
        }
    }
}
