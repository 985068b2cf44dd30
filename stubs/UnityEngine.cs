// Stands in for the game's API (UnityEngine): only the members that the mod and the example call.
namespace UnityEngine
{
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float xMax => x + width;
        public float yMax => y + height;
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0f, 0f);
    }

    /// <summary>
    /// Nothing that shows is drawn, so a colour holds no value.
    /// </summary>
    public struct Color
    {
        public Color(float r, float g, float b, float a)
        {
        }
    }

    public enum TextAnchor
    {
        UpperLeft,
        MiddleLeft
    }
}
