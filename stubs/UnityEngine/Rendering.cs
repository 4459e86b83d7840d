// Stand-in for the Unity engine: nothing is drawn; sprites are blank named placeholders, and the
// host prints what the renderers hold.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public string name;

        /// <summary>Not in Unity: a blank placeholder with a name.</summary>
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer
    {
        public Material material = new Material();
    }
}
