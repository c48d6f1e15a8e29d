using Microsoft.Xna.Framework;

namespace Sledder
{
    /// <summary>
    /// One chunk of sprayed snow. model 0 to 2 is the index into chunk[] that drawSled draws.
    /// </summary>
    public class snow
    {
        public Vector3 position;
        public Vector3 velocity;
        public Vector3 rotation;
        public int model;
        public bool active = false;

        // Matches the sled's gravity, per call.
        const float g = .015f;

        public snow(int model)
        {
            this.model = model;
        }

        /// <summary>
        /// Throws the chunk from position.
        /// </summary>
        public void reset(Vector3 position, Vector3 velocity)
        {
            this.position = position;
            this.velocity = velocity;
            active = true;
        }

        public void move()
        {
            if (active)
            {
                velocity.Y = velocity.Y - g;
                position += velocity;
                rotation += new Vector3(.2f, .1f, .15f);
            }
        }

        /// <summary>
        /// Stops the chunk where it lies.
        /// </summary>
        public void land()
        {
            velocity = Vector3.Zero;
            active = false;
        }
    }
}
