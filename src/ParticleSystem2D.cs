#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion



namespace Sledder
{

    /// <summary>
    /// A reusable, abstract base class for building your own simple 2D
    /// particle systems.
    /// </summary>
    public abstract class ParticleSystem2D : DrawableGameComponent
    {
        /// <summary>
        /// Draw orders for subclasses. Additive systems draw after alpha-blended ones.
        /// </summary>
        public const int AlphaBlendDrawOrder = 100;
        public const int AdditiveDrawOrder = 200;

        Game1 game;

        Texture2D texture;

        Vector2 origin;

        /// <summary>
        /// Pool size is howManyEffects × maxNumParticles. For example, 3 effects × 125 gives 375
        /// particles, allocated once.
        /// </summary>
        int howManyEffects;

        Particle[] particles;

        /// <summary>
        /// Holds exactly the inactive particles. A particle must never be in this queue while it is
        /// active.
        /// </summary>
        Queue<Particle> freeParticles;
        public int FreeParticleCount { get { return freeParticles.Count; } }

        // these must be filled by the class deriving from
        // ParticleSystem2D.

        protected int minNumParticles;
        protected int maxNumParticles;

        protected string textureFilename;

        protected float minInitialSpeed;
        protected float maxInitialSpeed;

        protected float minAcceleration;
        protected float maxAcceleration;

        protected float minRotationSpeed;
        protected float maxRotationSpeed;

        protected float minLifetime;
        protected float maxLifetime;

        protected float minScale;
        protected float maxScale;

        // set this to Additive for joyous particle explosions, and
        // Alpha for nastier explosions.
        protected SpriteBlendMode spriteBlendMode;



        // Each ParticleSystem2D will call InitializeConstants at the
        // beginning of the Initialize function. This is where you should
        // set its important fields like minNumParticles.
        protected abstract void InitializeConstants();


        protected ParticleSystem2D(Game1 game,
            int howManyEffects)
            : base(game)
        {
            this.game = game;
            this.howManyEffects = howManyEffects;
        }




        public override void Initialize()
        {
            // Must come first, because the pool size below depends on maxNumParticles.
            InitializeConstants();

            // the particles array holds every particle that could
            // ever be in use. This includes both the particles that
            // are actively in use, and particles that are free and
            // just sitting inside the array.
            // The number of particles we could possibly have is the
            // maximum number of effects times the maximum number of
            // particles that each effect could spawn
            // at once.
            particles = new Particle[
                howManyEffects * maxNumParticles];

            // the freeParticles queue will contain all of the particles that
            // are free to become new sparks. At the beginning of the game,
            // every particle is free, so we need to fill this full of particles.
            freeParticles = new Queue<Particle>(
                howManyEffects * maxNumParticles);


            // initialize the particles
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i] = new Particle();

                // and also enqueue the particles in the freeParticles queue
                // since initially all of the particles will be free.
                freeParticles.Enqueue(particles[i]);
            }

            // base.Initialize triggers LoadContent, which needs textureFilename, so it runs last.
            base.Initialize();
        }

        protected override void LoadContent()
        {
            if (string.IsNullOrEmpty(textureFilename))
            {
                string message =
@"textureFilename wasn't set properly, so the particle system doesn't know what texture to load. Make sure your particle system's InitializeConstants function properly sets textureFilename.";
                throw new InvalidOperationException(message);
            }

            // Load the texture
            texture = game.Content.Load<Texture2D>(textureFilename);

            // Integer division, so a 33-pixel-wide texture gets an origin X of 16. Rotation and
            // scaling pivot on this point.
            origin.X = texture.Width / 2;
            origin.Y = texture.Height / 2;

            base.LoadContent();
        }

        /// <summary>
        /// this function is called when you want to create a new effect.
        /// It will add some small amount of particles at position where,
        /// using the free particles from the particles array.
        /// </summary>
        public void AddParticles(Vector2 where)
        {
            // the number of particles for this effect is random, but
            // clamps between minNumParticles and maxNumParticles
            var numParticles = game.random.Next(minNumParticles, maxNumParticles);

            // Stops early when the pool is exhausted, so a burst may come out smaller, but nothing
            // is allocated.
            for (int i = 0; i < numParticles && freeParticles.Count > 0; i++)
            {
                // first, get a particle from the freeParticles queue.
                Particle particle = freeParticles.Dequeue();

                // initialize the particles with some initial values.
                InitializeParticle(particle, where);
            }
        }

        /// <summary>
        /// Speed and acceleration share one random direction. Subclasses may overwrite both after
        /// calling this.
        /// </summary>
        protected virtual void InitializeParticle(Particle p, Vector2 where)
        {
            // first, pick a random direction for the particle to fly off in
            Vector2 direction = PickRandomDirection();

            // pick a random speed
            float speed = game.RandomNumberBetween(minInitialSpeed, maxInitialSpeed);

            // pick a random acceleration
            float acceleration = game.RandomNumberBetween(minAcceleration, maxAcceleration);

            // pick a random amount of time for this particle to last
            float lifetime = game.RandomNumberBetween(minLifetime, maxLifetime);

            // pick a random scale
            float scale = game.RandomNumberBetween(minScale, maxScale);

            // pick a random rotation speed
            float rotationSpeed = game.RandomNumberBetween(minRotationSpeed, maxRotationSpeed);

            // set the particle up to go!
            p.Initialize(where, speed * direction, acceleration * direction,
                lifetime, scale, rotationSpeed, game);
        }

        protected virtual Vector2 PickRandomDirection()
        {
            // A uniform angle gives a unit vector in any direction.
            float angle = game.RandomNumberBetween(0, MathHelper.TwoPi);

            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        public override void Update(GameTime gameTime)
        {
            // Elapsed seconds since the last update. Particle motion is scaled by this.
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // go through all the particles
            foreach (Particle particle in particles)
            {
                if (particle.Active)
                {
                    particle.Update(dt);

                    // Re-queued only on the frame a particle turns inactive. Inactive particles
                    // are skipped afterwards, so none is queued twice.
                    if (!particle.Active)
                    {
                        // if the particle isn't active anymore, we should
                        // add it to the queue of free particles, since it's
                        // no longer being used.
                        freeParticles.Enqueue(particle);
                    }
                }
            }


            base.Update(gameTime);
        }

        // particle effects, such as fire.
        // we'll draw these with additive blending so that the particles
        // are glowing.
        public override void Draw(GameTime gameTime)
        {

            // One Begin/End pair draws all particles with the subclass's blend mode.
            game.spriteBatch.Begin(spriteBlendMode);

            foreach (Particle particle in particles)
            {
                if (!particle.Active) continue;

                // The more a particle is lived, the faster it's fading
                // away. We'll use a parabola such that particles fade
                // out slowly at first and more and more quickly over
                // time.

                // timeRatio is a term between 0 and 1 representing how
                // lived this particle is.
                float timeRatio = particle.TimeSinceStart / particle.Lifetime;
                // Parabola that is 0 at birth and at death and 1 at mid-life. For example,
                // timeRatio 0.25 gives alpha 0.75.
                float alpha = 4 * timeRatio * (1 - timeRatio);
                Color color = new Color(new Vector4(1, 1, 1, alpha));

                // as a particle dies, also have it shrink a little bit.
                // multiply particle.Scale by a factor between 0.75 and
                // 1 based on how lived this particle is.
                float scale = particle.Scale * (.75f + .25f * timeRatio);

                game.spriteBatch.Draw(
                    texture, particle.Position,
                    null, color, particle.Rotation,
                    origin, scale, SpriteEffects.None, 0);
            }

            game.spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
