// Stand-in for Unity's built-in components and UI (UnityEngine, UnityEngine.UI, UnityEngine.Events,
// UnityEngine.SceneManagement): state only, with no drawing; sound prints what it plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Blank placeholder art: a sprite, clip or sound with a name and no data.</summary>
    public class Sprite : Object { public Sprite(string name) { this.name = name; } }
    public class AnimationClip : Object { public AnimationClip(string name) { this.name = name; } }
    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }

    public class Renderer : Component
    {
        public int sortingOrder;
        /// <summary>
        /// Always zero-sized at the object's position here; Unity's bounds cover what the renderer
        /// draws.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer { public Sprite sprite; }

    public class Animation : Behaviour
    {
        public string playing;
        public void Play(string animation) { playing = animation; }
    }

    public class Canvas : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, isPlaying;

        public void Play()
        {
            isPlaying = true;
            if (!mute) Engine.Log("audio", gameObject.name + " plays " + clip.name + (loop ? " (loop)" : string.Empty));
        }

        public void Stop()
        {
            if (isPlaying) Engine.Log("audio", gameObject.name + " stops");
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (!mute) Engine.Log("audio", gameObject.name + " plays " + oneShot.name);
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) { listeners.Add(call); }
        public void Invoke() { foreach (Action call in listeners.ToArray()) call(); }
    }

    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> call) { listeners.Add(call); }
        public void Invoke(T arg) { foreach (Action<T> call in listeners.ToArray()) call(arg); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour { public Color color = new Color(1f, 1f, 1f); }
    public class Text : Graphic { public string text = string.Empty; }
    public class Image : Graphic { public Sprite sprite; }
    public class Selectable : MonoBehaviour { public bool interactable = true; }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class InputField : Selectable
    {
        /// <summary>How many characters fit the field; a longer text shows only its end, scrolled to the caret.</summary>
        const int VisibleCharacters = 10;
        public Text textComponent;
        string value = string.Empty;
        public string text
        {
            get { return value; }
            set { this.value = value; textComponent.text = value.Length > VisibleCharacters ? value.Substring(value.Length - VisibleCharacters) : value; }
        }
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
    }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution;
        public float matchWidthOrHeight;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// LoadSceneAsync returns nothing here, while Unity's returns an AsyncOperation.
    /// </summary>
    public static class SceneManager
    {
        /// <summary>The scene replaces the current one at the start of the next frame.</summary>
        public static void LoadSceneAsync(string sceneName) { Engine.pendingScene = sceneName; }
    }
}
