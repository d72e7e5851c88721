// Stand-in for UnityEngine (not Unity): assets (Sprite, AudioClip, Material, TextAsset, ScriptableObject),
// Renderer, Camera, Canvas, CanvasGroup, AudioSource, colliders and UnityEngine.Video. Nothing is drawn or heard:
// AudioSource.Play records the clip name in EngineHost.Sounds and plays for the clip's length.
using System;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class AudioClip : Object
    {
        public float length = 1f;
    }
    public class Material : Object
    {
        public Color color = Color.white;
    }
    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;
        public string text { get; }
        public override string ToString() => text;
    }
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public class Renderer : Component
    {
        Material mat, own;
        public Material sharedMaterial { get => mat; set => mat = value; }
        // As in Unity, reading material gives the renderer its own copy of the shared one, named "<name> (Instance)".
        public Material material
        {
            get
            {
                if (mat == null) mat = own = new Material { name = name };
                else if (mat != own) mat = own = new Material { name = mat.name + " (Instance)", color = mat.color };
                return mat;
            }
            set => mat = value;
        }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f, fieldOfView = 60f;
        public float aspect => (float)Screen.width / Screen.height;
        public static Camera main
        {
            get
            {
                foreach (var c in FindAll<Camera>())
                    if (c.isActiveAndEnabled) return c;
                return null;
            }
        }
        /// <summary>
        /// This stub always maps points orthographically from the camera position and ignores
        /// rotation and the orthographic flag, whereas Unity uses a perspective projection when
        /// orthographic is false; for example, with orthographicSize 5 on the 1920-pixel-high
        /// screen a unit is 192 pixels, so a point 1 unit right of the camera lands at x = 540 +
        /// 192 = 732.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var d = p - transform.position;
            float ppu = Screen.height / (2f * orthographicSize);
            return new Vector3(Screen.width / 2f + d.x * ppu, Screen.height / 2f + d.y * ppu, d.z);
        }
    }

    public class Canvas : Behaviour
    {
        public float referencePixelsPerUnit = 100f;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public enum AudioRolloffMode { Linear }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, loop;
        public float volume = 1f, pitch = 1f;
        public AudioRolloffMode rolloffMode;
        bool playing;
        float endTime;
        public bool isPlaying => playing && !destroyed && (loop || Time.unscaledTime < endTime);
        public void Play()
        {
            if (clip == null) return;
            playing = true;
            endTime = Time.unscaledTime + clip.length / Math.Max(Math.Abs(pitch), 0.01f);
            if (!mute && volume > 0f) EngineHost.Sounds.Add(clip.name);
        }
        public void Stop() => playing = false;
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            // The position is ignored here and only the clip name is recorded, whereas Unity plays
            // the clip from a temporary AudioSource placed at that point.
            if (clip != null) EngineHost.Sounds.Add(clip.name);
        }
        void OnDisable() => playing = false;
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object { }
    public class VideoPlayer : Behaviour
    {
        public VideoClip clip;
    }
}
