// Stand-in for the Unity engine: the components the scripts use, plain, with no rendering, sound
// or particles behind them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Behaviour
    {
        public Material material = new Material();

        /// <summary>
        /// The box at the object's position with its localScale as size.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.localScale); } }

        /// <summary>
        /// The box centre lies inside an enabled camera's view.
        /// </summary>
        public bool isVisible
        {
            get
            {
                foreach (GameObject go in Host.objects)
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (!go.live || camera == null || !camera.enabled) continue;
                    Vector3 point = camera.WorldToViewportPoint(bounds.center);
                    if (point.z > 0 && point.x >= 0 && point.x <= 1 && point.y >= 0 && point.y <= 1) return true;
                }
                return false;
            }
        }

        internal override Component Clone(GameObject owner)
        {
            Renderer copy = (Renderer)base.Clone(owner);
            copy.material = new Material { color = material.color };
            return copy;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>
    /// A box at the object's position with its localScale as size.
    /// </summary>
    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
    }

    public struct ContactPoint
    {
        public Vector3 normal;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float aspect = 16f / 9;

        /// <summary>
        /// The enabled camera on the active object tagged "MainCamera".
        /// </summary>
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                Camera camera = go != null ? go.GetComponent<Camera>() : null;
                return camera != null && camera.enabled ? camera : null;
            }
        }

        /// <summary>
        /// x and y run 0..1 across the view, z is the distance in front of the camera.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = transform.rotation.inverse * (position - transform.position);
            float height = 2 * p.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector3(0.5f + p.x / (height * aspect), 0.5f + p.y / height, p.z);
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public float GetFloat(string name) { object value; return parameters.TryGetValue(name, out value) ? (float)value : 0; }
        public bool GetBool(string name) { object value; return parameters.TryGetValue(name, out value) && (bool)value; }

        public void InterruptMatchTarget(bool completeMatch)
        {
        }
    }

    public class ParticleEmitter : Component
    {
        public void Emit()
        {
        }
    }

    public class ParticleSystem : Component
    {
        public float duration = 5;
        float m_startTime = float.NegativeInfinity;

        public bool isPlaying { get { return Time.time - m_startTime < duration; } }

        public void Play()
        {
            m_startTime = Time.time;
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public int fontSize = 14;
    }
}
