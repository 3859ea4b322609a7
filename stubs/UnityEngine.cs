// Stand-in for the Unity engine (namespace UnityEngine), which can't be had here: only what src/
// and the example host call. Where Unity would load a scene file and run its player loop, the host
// builds the scene in code and drives it with Engine.RunFrame and Input.BeginTouch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute( string _header )
        {
        }
    }

    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Every component of type T on an active GameObject of the scene.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(_object => _object.activeInHierarchy).SelectMany(_object => _object.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;

        public GameObject( string _name )
        {
            name = _name;
            // Every object gets a RectTransform, so that UI and scene objects alike have a position.
            transform = AddComponent<RectTransform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive( bool _value )
        {
            activeSelf = _value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour) Engine.behaviours.Add(behaviour);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The active GameObject of that name, or null.
        /// </summary>
        public static GameObject Find( string _name )
        {
            return Engine.objects.FirstOrDefault(_object => _object.name == _name && _object.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag( string _tag )
        {
            return gameObject.tag == _tag;
        }
    }

    public class Transform : Component
    {
        public Transform parent { get; private set; }

        public void SetParent( Transform _parent )
        {
            parent = _parent;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Runs the routine at once up to its first yield, then from the frame loop.
        /// </summary>
        public void StartCoroutine( IEnumerator _routine )
        {
            Engine.StartCoroutine(_routine);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds( float _seconds )
        {
            seconds = _seconds;
        }
    }

    /// <summary>
    /// The host's side of Unity's player loop: the scene's objects, frames and coroutines.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Routine> routines = new List<Routine>();

        private class Routine
        {
            public IEnumerator body;
            public int frame;
            public float wakeTime;
        }

        /// <summary>
        /// Forgets the objects and coroutines of the last scene, before the host builds a new one.
        /// </summary>
        public static void LoadNewScene()
        {
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
        }

        /// <summary>
        /// One frame: Awake, then Start, once for each active new behaviour; Update on the active
        /// ones; then the coroutines that are due.
        /// </summary>
        public static void RunFrame( float _deltaTime )
        {
            Time.deltaTime = _deltaTime;
            Time.time += _deltaTime;
            Time.frameCount++;

            List<MonoBehaviour> active = behaviours.Where(_behaviour => _behaviour.gameObject.activeInHierarchy).ToList();
            foreach (MonoBehaviour behaviour in active.Where(_behaviour => !_behaviour.awoken))
            {
                behaviour.awoken = true;
                SendMessage(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in active.Where(_behaviour => !_behaviour.started))
            {
                behaviour.started = true;
                SendMessage(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in active.Where(_behaviour => _behaviour.gameObject.activeInHierarchy))
            {
                SendMessage(behaviour, "Update");
            }

            foreach (Routine routine in routines.ToList())
            {
                if (routine.frame < Time.frameCount && routine.wakeTime <= Time.time) Step(routine);
            }
            Input.touches.Clear();
        }

        internal static void StartCoroutine( IEnumerator _body )
        {
            Routine routine = new Routine { body = _body };
            routines.Add(routine);
            Step(routine);
        }

        private static void Step( Routine _routine )
        {
            if (!_routine.body.MoveNext())
            {
                routines.Remove(_routine);
                return;
            }
            _routine.frame = Time.frameCount;
            WaitForSeconds wait = _routine.body.Current as WaitForSeconds;
            _routine.wakeTime = wait == null ? 0f : Time.time + wait.seconds;
        }

        // Unity calls Awake, Start and Update by name, whatever their access.
        private static void SendMessage( MonoBehaviour _behaviour, string _method )
        {
            for (Type type = _behaviour.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(_method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(_behaviour, null);
                    return;
                }
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        internal static int frameCount;
    }

    public enum TouchPhase
    {
        Began
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static readonly List<Touch> touches = new List<Touch>();

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static Touch GetTouch( int _index )
        {
            return touches[_index];
        }

        /// <summary>
        /// The host's touch: it begins at that screen point and lasts for the next frame.
        /// </summary>
        public static void BeginTouch( Vector2 _position )
        {
            touches.Add(new Touch { position = _position, phase = TouchPhase.Began });
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2( float _x, float _y )
        {
            x = _x;
            y = _y;
        }

        public static Vector2 Lerp( Vector2 _from, Vector2 _to, float _t )
        {
            _t = Math.Clamp(_t, 0f, 1f);
            return new Vector2(_from.x + (_to.x - _from.x) * _t, _from.y + (_to.y - _from.y) * _t);
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ")";
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3( float _x, float _y, float _z )
        {
            x = _x;
            y = _y;
            z = _z;
        }

        public float this[int _axis]
        {
            get { return _axis == 0 ? x : _axis == 1 ? y : z; }
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color( float _r, float _g, float _b, float _a = 1f )
        {
            r = _r;
            g = _g;
            b = _b;
            a = _a;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray( Vector3 _origin, Vector3 _direction )
        {
            origin = _origin;
            direction = _direction;
        }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds( Vector3 _center, Vector3 _size )
        {
            center = _center;
            size = _size;
        }

        /// <summary>
        /// Whether the ray meets the box, and how far along the ray it enters.
        /// </summary>
        public bool IntersectRay( Ray _ray, out float _distance )
        {
            float near = 0f;
            float far = float.MaxValue;
            for (int axis = 0; axis < 3; axis++)
            {
                float low = center[axis] - size[axis] / 2f;
                float high = center[axis] + size[axis] / 2f;
                if (_ray.direction[axis] == 0f)
                {
                    if (_ray.origin[axis] < low || _ray.origin[axis] > high) far = -1f;
                    continue;
                }
                float enter = (low - _ray.origin[axis]) / _ray.direction[axis];
                float exit = (high - _ray.origin[axis]) / _ray.direction[axis];
                near = Math.Max(near, Math.Min(enter, exit));
                far = Math.Min(far, Math.Max(enter, exit));
            }
            _distance = near;
            return near <= far;
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int( LayerMask _mask )
        {
            return _mask.value;
        }
    }

    public class Collider : Component
    {
        public Bounds bounds;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest active collider on a layer in the mask that the ray meets within the
        /// distance.
        /// </summary>
        public static bool Raycast( Ray _ray, out RaycastHit _hit, float _maxDistance, int _layerMask )
        {
            _hit = new RaycastHit();
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if ((_layerMask & (1 << collider.gameObject.layer)) == 0) continue;
                if (collider.bounds.IntersectRay(_ray, out float distance) && distance <= _maxDistance && (_hit.collider == null || distance < _hit.distance))
                {
                    _hit.collider = collider;
                    _hit.distance = distance;
                }
            }
            return _hit.collider != null;
        }
    }

    public class Camera : Component
    {
        /// <summary>
        /// The first active camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(_camera => _camera.CompareTag("MainCamera")); }
        }

        /// <summary>
        /// An orthographic camera looking along +z: the screen point (x, y) is the world point
        /// (x, y, 0).
        /// </summary>
        public Ray ScreenPointToRay( Vector2 _position )
        {
            return new Ray(new Vector3(_position.x, _position.y, 0f), new Vector3(0f, 0f, 1f));
        }
    }

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class AudioSource : Component
    {
        /// <summary>
        /// There is no sound device here: nothing is played.
        /// </summary>
        public void PlayOneShot( AudioClip _clip )
        {
        }
    }

    public static class Debug
    {
        public static void Log( object _message )
        {
            Console.WriteLine(_message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// The folder of the save file, set by the host.
        /// </summary>
        public static string persistentDataPath { get; set; }
    }

    public static class Random
    {
        /// <summary>
        /// An int from _min up to, but not including, _max.
        /// </summary>
        public static int Range( int _min, int _max )
        {
            return System.Random.Shared.Next(_min, _max);
        }
    }
}
