using Microsoft.Xna.Framework.Content;

namespace Sledder
{
    /// <summary>
    /// The powder a sled throws up; each sled has two, behind and beside it.
    /// </summary>
    public class SnowParticleSystem : ParticleSystem
    {
        public SnowParticleSystem(Game1 game, ContentManager content)
            : base(game, content)
        { }

        protected override void InitializeSettings()
        {
            textureName = "snowflake";
            maxParticles = 600;
            duration = 1.5f;
        }
    }
}
