/*
 * Describes one particle vertex: start position, velocity, a random color and a time value, packed
 * into 32 bytes for a vertex buffer.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace Sledder
{
    internal struct ParticleVertex
    {
        public Vector3 Position;
        public Vector3 Velocity;
        public Color Random;
        public float Time;

        public const int SizeInBytes = 32;

        /// <summary>
        /// Offsets 0, 12, 24 and 28 follow the field order and sizes of 12, 12, 4 and 4 bytes,
        /// which sum to SizeInBytes; velocity travels in the Normal slot and time in texture
        /// coordinate 0, so a shader must read them through those semantics.
        /// </summary>
        public static readonly VertexElement[] VertexElements =
        {
            new VertexElement( 0, 0, VertexElementFormat.Vector3,
                                     VertexElementMethod.Default,
                                     VertexElementUsage.Position, 0),

            new VertexElement( 0, 12, VertexElementFormat.Vector3,
                                      VertexElementMethod.Default,
                                      VertexElementUsage.Normal, 0),

            new VertexElement( 0, 24, VertexElementFormat.Color,
                                      VertexElementMethod.Default,
                                      VertexElementUsage.Color, 0),

            new VertexElement( 0, 28, VertexElementFormat.Single,
                                      VertexElementMethod.Default,
                                      VertexElementUsage.TextureCoordinate, 0),

        };
    }
}
