// Stand-in for the Unity engine's built-in components and assets: plain data that the host
// reads and writes; nothing is drawn, played or animated.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
        /// <summary>Taps are given in world units, so the point comes back unchanged.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        /// <summary>The stand-in's speaker: the clip's name goes to the log.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Debug.Log("Sound: " + clip.name);
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    /// <summary>Keeps the last trigger set; no animation plays.</summary>
    public class Animator : Behaviour
    {
        static readonly List<string> names = new List<string>();
        public string trigger;

        public static int StringToHash(string name)
        {
            if (!names.Contains(name)) names.Add(name);
            return names.IndexOf(name);
        }

        public void SetTrigger(int id) => trigger = names[id];
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour { }

    /// <summary>Its box is size times |localScale|, centred on the object's position.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal Vector3 Extent() => new Vector3(size.x * System.Math.Abs(transform.localScale.x), size.y * System.Math.Abs(transform.localScale.y), 0);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    /// <summary>The host clicks only an active, interactable button.</summary>
    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }
}
