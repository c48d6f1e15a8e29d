using Microsoft.Xna.Framework;

namespace Sledder
{
    /// <summary>
    /// One 2D particle of a ParticleSystem2D. It is active from Initialize until TimeSinceStart
    /// reaches Lifetime; a new particle is inactive, so it starts in the free queue.
    /// </summary>
    public class Particle
    {
        public Vector2 Position;
        public Vector2 Velocity;
        public Vector2 Acceleration;
        public float Lifetime;
        public float TimeSinceStart;
        public float Scale;
        public float Rotation;
        public float RotationSpeed;

        public bool Active
        {
            get { return TimeSinceStart < Lifetime; }
        }

        public void Initialize(Vector2 position, Vector2 velocity, Vector2 acceleration,
            float lifetime, float scale, float rotationSpeed, Game1 game)
        {
            Position = position;
            Velocity = velocity;
            Acceleration = acceleration;
            Lifetime = lifetime;
            Scale = scale;
            RotationSpeed = rotationSpeed;
            // a random starting angle, so a burst does not all face one way
            Rotation = game.RandomNumberBetween(0, MathHelper.TwoPi);
            TimeSinceStart = 0.0f;
        }

        /// <summary>
        /// Advances the particle by dt seconds.
        /// </summary>
        public void Update(float dt)
        {
            Velocity += Acceleration * dt;
            Position += Velocity * dt;
            Rotation += RotationSpeed * dt;
            TimeSinceStart += dt;
        }
    }
}
