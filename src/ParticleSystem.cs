#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Sledder
{
    /// <summary>
    /// A 3D point-sprite particle system. The particles live in a fixed ring of ParticleVertex,
    /// from firstActive up to firstFree; new ones go in at firstFree and old ones retire from
    /// firstActive once they are older than the subclass's duration. A full ring drops new
    /// particles. Velocities are per second.
    /// </summary>
    public abstract class ParticleSystem : DrawableGameComponent
    {
        // these must be filled by the class deriving from ParticleSystem.
        protected string textureName;
        protected string effectName = "ParticleEffect";
        protected int maxParticles;
        protected float duration;

        ContentManager content;
        Random random = new Random();

        Effect particleEffect;
        VertexDeclaration vertexDeclaration;

        ParticleVertex[] particles;
        int firstActive = 0;
        int firstFree = 0;

        // seconds since the system started, the clock that the particles' birth times are on.
        float currentTime = 0;

        protected ParticleSystem(Game1 game, ContentManager content)
            : base(game)
        {
            this.content = content;
        }

        // Each ParticleSystem sets textureName, maxParticles and duration here.
        protected abstract void InitializeSettings();

        public override void Initialize()
        {
            // Must come first, because the ring size below depends on maxParticles.
            InitializeSettings();
            particles = new ParticleVertex[maxParticles];

            // base.Initialize triggers LoadContent, which needs the settings, so it runs last.
            base.Initialize();
        }

        protected override void LoadContent()
        {
            particleEffect = content.Load<Effect>(effectName);
            particleEffect.CurrentTechnique = particleEffect.Techniques["Particles"];
            particleEffect.Parameters["Texture"].SetValue(content.Load<Texture2D>(textureName));
            particleEffect.Parameters["Duration"].SetValue(duration);
            vertexDeclaration = new VertexDeclaration(GraphicsDevice, ParticleVertex.VertexElements);

            base.LoadContent();
        }

        public void AddParticle(Vector3 position, Vector3 velocity)
        {
            int nextFree = (firstFree + 1) % particles.Length;

            // the ring is full
            if (nextFree == firstActive)
                return;

            particles[firstFree].Position = position;
            particles[firstFree].Velocity = velocity;
            particles[firstFree].Random = new Color((float)random.NextDouble(), (float)random.NextDouble(), (float)random.NextDouble(), (float)random.NextDouble());
            particles[firstFree].Time = currentTime;

            firstFree = nextFree;
        }

        public void SetCamera(Matrix view, Matrix projection)
        {
            particleEffect.Parameters["View"].SetValue(view);
            particleEffect.Parameters["Projection"].SetValue(projection);
        }

        public override void Update(GameTime gameTime)
        {
            currentTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Particles are added in birth order, so the oldest is always at firstActive.
            while (firstActive != firstFree && currentTime - particles[firstActive].Time >= duration)
            {
                firstActive = (firstActive + 1) % particles.Length;
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (firstActive == firstFree)
                return;

            GraphicsDevice device = GraphicsDevice;
            device.VertexDeclaration = vertexDeclaration;
            device.RenderState.PointSpriteEnable = true;
            device.RenderState.AlphaBlendEnable = true;
            device.RenderState.DepthBufferWriteEnable = false;

            particleEffect.Parameters["CurrentTime"].SetValue(currentTime);
            particleEffect.Begin();
            foreach (EffectPass pass in particleEffect.CurrentTechnique.Passes)
            {
                pass.Begin();
                if (firstActive < firstFree)
                {
                    device.DrawUserPrimitives(PrimitiveType.PointList, particles, firstActive, firstFree - firstActive);
                }
                else
                {
                    // the live particles wrap round the end of the ring, so they take two draws.
                    device.DrawUserPrimitives(PrimitiveType.PointList, particles, firstActive, particles.Length - firstActive);
                    if (firstFree > 0)
                        device.DrawUserPrimitives(PrimitiveType.PointList, particles, 0, firstFree);
                }
                pass.End();
            }
            particleEffect.End();

            device.RenderState.PointSpriteEnable = false;
            device.RenderState.DepthBufferWriteEnable = true;
        }
    }
}
