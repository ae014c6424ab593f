// Stand-in for Unity's engine (UnityEngine): the built-in components the scripts use.
// Not Unity: nothing is rendered and no sound is played; each keeps what the scripts set and read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Font : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string name, Vector2 offset) => offsets[name] = offset;
        public void SetTextureScale(string name, Vector2 scale) => scales[name] = scale;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : Vector2.zero;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class LineRenderer : Renderer
    {
        internal List<Vector3> positions = new List<Vector3> { Vector3.zero, Vector3.zero };
        public Color startColor = Color.white, endColor = Color.white;
        public int positionCount => positions.Count;
        public void SetVertexCount(int count)
        {
            while (positions.Count < count) positions.Add(Vector3.zero);
            positions.RemoveRange(count, positions.Count - count);
        }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class ParticleSystem : Component
    {
        public float startLifetime = 5;
        public void Play() { }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        /// <summary>
        /// A parameter never set reads false here. Unity returns the default from the animator
        /// controller and warns when the name does not exist.
        /// </summary>
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
        public void SetInteger(string name, int value) => parameters[name] = value;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying, loop, playOnAwake = true;
        public float volume = 1, pitch = 1;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume = 1;
        public static bool pause;
    }

    public class CanvasRenderer : Component
    {
        public float alpha = 1;
        public float GetAlpha() => alpha;
    }

    // An orthographic camera: a screen point becomes a ray along the camera's forward.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main
        {
            get
            {
                var g = GameObject.FindGameObjectWithTag("MainCamera");
                return g == null ? null : g.GetComponent<Camera>();
            }
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            // The ray always starts on the camera's plane, as from an orthographic camera. Unity
            // cameras are perspective unless set orthographic, and their rays then fan out from
            // the camera's position.
            float k = 2 * orthographicSize / Screen.height;
            var offset = new Vector3((position.x - Screen.width / 2f) * k, (position.y - Screen.height / 2f) * k, 0);
            return new Ray(transform.position + transform.rotation * offset, transform.forward);
        }
    }
}
