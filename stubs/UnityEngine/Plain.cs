// Stand-in for the Unity engine: rendering, sound and particles. These are plain: they only keep
// the state that the scripts set; nothing is drawn and nothing is heard.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>This object's own material.</summary>
        public Material material = new Material();

        internal override Object Copy()
        {
            var copy = (Renderer)base.Copy();
            copy.material = (Material)material.Copy();
            return copy;
        }
    }

    public class Material : Object
    {
        public Color color;
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = new Vector2(1, 1);
        public void SetTextureOffset(string propertyName, Vector2 offset) => mainTextureOffset = offset;
        public void SetTextureScale(string propertyName, Vector2 scale) => mainTextureScale = scale;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
        /// <summary>Draws nothing.</summary>
        public void Emit() { }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public static class Gizmos
    {
        /// <summary>Editor only: does nothing.</summary>
        public static void DrawIcon(Vector3 center, string name) { }
    }
}
