using Microsoft.Xna.Framework;

namespace Sledder
{
    /// <summary>
    /// A tree on the course, placed by the heightmap. model cycles 0, 1, 2.
    /// </summary>
    public class tree
    {
        public Vector3 position;
        public float rotation;
        public int model;
    }
}
