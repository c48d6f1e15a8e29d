using Microsoft.Xna.Framework.Content;

namespace Sledder
{
    /// <summary>
    /// The snowfall in front of the camera, 25 flakes a frame while it snows.
    /// </summary>
    public class FallingSnowParticleSystem : ParticleSystem
    {
        public FallingSnowParticleSystem(Game1 game, ContentManager content)
            : base(game, content)
        { }

        protected override void InitializeSettings()
        {
            textureName = "snowflake";
            maxParticles = 2000;
            duration = 3.0f;
        }
    }
}
