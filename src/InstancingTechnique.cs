/*
 * Declares three choices for how instanced drawing is done: vertex-fetch instancing, no
 * instancing, or neither instancing nor state batching.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using CustomAvatarAnimation;

namespace Sledder
{
    /// <summary>
    /// Indicates which instancing method to utilise.
    /// </summary>
    public enum InstancingTechnique
    {
        VFetchInstancing,
        NoInstancing,
        NoInstancingOrStateBatching,
    }
}
