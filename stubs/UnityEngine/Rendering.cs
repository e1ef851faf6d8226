// Stand-in for the engine's camera, renderers, textures (PNG through BigGustave), sound, animation
// and immediate-mode GUI. Nothing is drawn: state is kept so that the host can print it, and a
// clip's end event and an Animator's state exit are called as the engine would.
using System;
using System.Collections.Generic;
using System.IO;
using BigGustave;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;

        public static Camera main
        {
            // The first object tagged MainCamera that has a camera is returned even if that camera
            // is disabled, whereas Unity returns only an enabled one.
            get
            {
                foreach (GameObject go in Engine.All())
                    if (go.tag == "MainCamera" && go.GetComponent<Camera>() != null) return go.GetComponent<Camera>();
                return null;
            }
        }

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(d.x / (2 * HalfWidth) + 0.5f, d.y / (2 * orthographicSize) + 0.5f, d.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3((position.x - 0.5f) * 2 * HalfWidth, (position.y - 0.5f) * 2 * orthographicSize, position.z);
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipX;
        public int sortingOrder;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat { RGBAHalf }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        // Nothing is rendered, so the pixels read back are blank.
        public void ReadPixels(Rect source, int destX, int destY) { }

        public byte[] EncodeToPNG()
        {
            MemoryStream stream = new MemoryStream();
            PngBuilder.Create(width, height, true).Save(stream);
            return stream.ToArray();
        }

        /// <summary>
        /// Only the PNG's size is kept, not its pixels, and data that is not PNG fails, while
        /// Unity's LoadImage also loads the pixels and reads JPG.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                Png png = Png.Open(data);
                width = png.Width;
                height = png.Height;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture { width = width, height = height }; }
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, name = "texture " + texture.width + "x" + texture.height };
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public bool mute;

        public void PlayOneShot(AudioClip clip)
        {
            if (!mute) Console.WriteLine("[sound] " + clip.name);
        }
    }

    // The clip's end event (method name and length) is set by the scene.
    public class Animation : Behaviour
    {
        internal string endEvent;
        internal float length, startTime;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            startTime = Time.time;
        }

        public void Stop() { isPlaying = false; }
    }

    // The behaviours of the state that the trigger named exitTrigger leaves, set by the scene.
    public class Animator : Behaviour
    {
        internal string exitTrigger;
        internal List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

        /// <summary>
        /// Exit behaviours run at once on the matching trigger; in Unity a trigger only sets a
        /// parameter, and OnStateExit runs later, once a transition leaves the state.
        /// </summary>
        public void SetTrigger(string name)
        {
            if (enabled && name == exitTrigger)
                foreach (StateMachineBehaviour b in behaviours) b.OnStateExit(this, new AnimatorStateInfo(), 0);
        }
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { Engine.guiLabels.Add(text); }
    }
}
