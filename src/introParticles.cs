#region Using Statements
using System;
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
    /// Small intro bursts of 2 to 5 soft particles spreading in all directions.
    /// </summary>
    public class introParticles : ParticleSystem2D
    {
        Game1 gameInstance;
        public introParticles(Game1 game, int howManyEffects)
            : base(game, howManyEffects)
        {
            gameInstance = game;
        }

        protected override void InitializeConstants()
        {
            textureFilename = "explosion";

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
            minLifetime = .7f;
            maxLifetime = 1.5f;

            minScale = .3f;
            maxScale = 1;

            // number of particles that each explosion creates.
            // setting minNumParticles to be higher will cause there
            // to be no empty explosions
            minNumParticles = 2;
            // Each effect reserves 5 particles in the pool.
            maxNumParticles = 5;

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
            // Lifetime, scale and rotation speed come from here. Velocity and acceleration are
            // replaced below.
            base.InitializeParticle(p, where);

            Vector2 direction = new Vector2(gameInstance.RandomNumberBetween(-250, 250), gameInstance.RandomNumberBetween(-250, 250));
            float angle = gameInstance.RandomNumberBetween(0, 6.28f);
            // A speed of 0 to 350 along a random heading spreads particles round a disc, denser
            // near the centre.
            direction = gameInstance.RandomNumberBetween(0, 350) * new Vector2((float)Math.Sin(angle), (float)Math.Cos(angle));
            // gravity makes our particles accelerate downwards
            p.Acceleration = new Vector2(0, 200);

            // the basic velocity is up, but we add the basic direction to help spread the fire out
            // around the effect as it flies up.
            p.Velocity = new Vector2(0, -50) + direction;
        }

    }
}
