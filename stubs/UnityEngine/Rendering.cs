// Stands in for Unity's engine (renderers, animators, textures and WWW); it is not Unity.
using System.IO;

namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Color color = new Color(1f, 1f, 1f);
    }

    public class Animator : Behaviour
    {
        public string state { get; private set; }

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class WWW
    {
        public WWW(string url)
        {
            // Unity's WWW downloads the URL; this stub loads nothing and only names an empty
            // texture.
            texture = new Texture2D { name = Path.GetFileName(url) };
        }

        public Texture2D texture { get; }
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder;
    }
}
