using Microsoft.Xna.Framework;

namespace Sledder
{
    /// <summary>
    /// A sign beside the course, placed by the heightmap. model 0 to 5 picks what is drawn.
    /// </summary>
    public class sign
    {
        public Vector3 position;
        public int model;
    }
}
