using Microsoft.Xna.Framework;

namespace Sledder
{
    /// <summary>
    /// The rider. While the sled is ridden it follows the sled; after a bail it flies on its own,
    /// one fixed step of 0.016 s a call.
    /// </summary>
    public class avatar
    {
        public Vector3 position;
        public Vector3 rotation;
        public Vector3 velocity;
        public bool midair = false;

        // Clip indices into customAnimations. They start equal, so nothing is played until a clip
        // is switched.
        public int animation = 0;
        public int lastanimation = 0;

        // Seconds of the current bail's flight.
        public float longestbail = 0.0f;

        // Matches the sled's gravity, per call.
        const float g = .015f;

        public void fly()
        {
            velocity.Y = velocity.Y - g;
            position += velocity;
            // tumble head over heels while airborne
            rotation.Y += .15f;
            rotation.Z += .05f;
            longestbail += 0.016f;
        }

        /// <summary>
        /// The rider met a tree in the air: it stops moving sideways and drops.
        /// </summary>
        public void slideDown()
        {
            velocity.X = 0;
            velocity.Z = 0;
            velocity.Y = velocity.Y - g;
            position += velocity;
        }
    }
}
