// Stand-in for what Unity draws and plays: camera, materials, trail, animator, audio and UI graphics hold their values, and log what a player would see or hear.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public static Camera main => Engine.All<Camera>().FirstOrDefault();
    }

    public static class RenderSettings
    {
        public static Color fogColor;
    }

    public class Texture2D { }

    public class Material
    {
        public Color color;
        public Texture2D mainTexture;
    }

    public class TrailRenderer : Behaviour { }

    public class Canvas : Behaviour { }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) => Debug.Log("Animator: " + name);
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play()
        {
            isPlaying = true;
            Debug.Log("Sound: " + gameObject.name);
        }
        public void Stop() => isPlaying = false;
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// A UI element; the host gives it the rectangle it covers on the screen.
    /// </summary>
    public class Graphic : Behaviour
    {
        public Rect screenRect;
    }

    public class Image : Graphic
    {
        public float fillAmount;
    }

    public class Text : Graphic
    {
        public string text;
    }
}
