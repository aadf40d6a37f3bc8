// Stand-in for the Unity engine's 2D pieces the scripts use: sprites and textures (named, with a
// size, nothing drawn), SpriteRenderer, Animator, Collider2D and Canvas.
namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// The size comes from the PNG header; other data gives an empty texture.
        /// </summary>
        internal static Texture2D FromPng(string name, byte[] data)
        {
            bool png = data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
            return new Texture2D(png ? BigEndian(data, 16) : 0, png ? BigEndian(data, 20) : 0) { name = name };
        }

        private static int BigEndian(byte[] data, int offset)
        {
            return data[offset] << 24 | data[offset + 1] << 16 | data[offset + 2] << 8 | data[offset + 3];
        }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture.name };
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite { get; set; }
        public Vector2 size { get; set; }
    }

    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
    }

    public class Collider2D : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
    }
}
