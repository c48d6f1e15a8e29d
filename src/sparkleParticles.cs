#region Using Statements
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
    /// Sparkle bursts of 20 to 125 particles that are thrown upward and fall under gravity.
    /// </summary>
    public class sparkleParticles : ParticleSystem2D
    {
        Game1 gameInstance;
        public sparkleParticles(Game1 game, int howManyEffects)
            : base(game, howManyEffects)
        {
            gameInstance = game;
        }

        protected override void InitializeConstants()
        {
            textureFilename = "sparkle";

            // low minInitialSpeed to allow particles to
            // rest near the origin.
            minInitialSpeed = 100;
            maxInitialSpeed = 300;

            // additional particle settings. For an explosion, gravity should
            // affect the particles more over time, as they are consumed by
            // the fire.
            minAcceleration = 0;
            maxAcceleration = 0;

            // explosions should be relatively short lived
            minLifetime = .4f;
            maxLifetime = 1f;

            minScale = .1f;
            maxScale = .8f;

            // number of particles that each explosion creates.
            // setting minNumParticles to be higher will cause there
            // to be no empty explosions
            minNumParticles = 20;
            // Each effect reserves 125 particles in the pool.
            maxNumParticles = 125;

            // Particles can spin as they fly outwards. These values
            // are in radians-per-second.
            minRotationSpeed = -MathHelper.PiOver4;
            maxRotationSpeed = MathHelper.PiOver4;

            // use additive blending.
            spriteBlendMode = SpriteBlendMode.Additive;

            // explosions should be drawn above the projectiles and tile map,
            // but underneath the foreground layer.
            DrawOrder = AdditiveDrawOrder;
        }

        protected override void InitializeParticle(Particle p, Vector2 where)
        {
            // Only lifetime, scale and rotation speed from the base call are kept. Velocity and
            // acceleration are replaced below.
            base.InitializeParticle(p, where);

            // Screen Y grows downward, so velocity Y ranges from -350 to -150, which is upward.
            Vector2 direction = new Vector2(gameInstance.RandomNumberBetween(-100, 100), gameInstance.RandomNumberBetween(-100, 100));
            // gravity makes our particles accelerate downwards
            p.Acceleration = new Vector2(0, 200);

            // the basic velocity is up, but we add the basic direction to help spread the fire out
            // around the effect as it flies up.
            p.Velocity = new Vector2(0, -250) + direction;
        }

    }
}
