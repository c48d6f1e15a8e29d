using System;
using Microsoft.Xna.Framework;

namespace Sledder
{
    /// <summary>
    /// The loaded course: its start, its ten checkpoint gates and its banners. hillnum 0 to 5
    /// picks the hill texture, the hill picture and the medal row.
    /// </summary>
    public class hill
    {
        // Each gate's two ends as (x, world z), filled by LoadHeightData.
        public Vector2[,] checkpoint = new Vector2[10, 2];
        public Vector3 startpoint;
        public Vector3 startrotation;
        public int hillnum = 0;

        public Vector3 startbanner;
        public Vector3 finishbanner;
        public float startbanrot;
        public float finishbanrot;

        public hill(Vector3 startpoint, Vector3 startrotation)
        {
            reset(startpoint, startrotation, 0);
        }

        /// <summary>
        /// The checkpoints must be loaded first: the finish banner stands at the middle of gate 9,
        /// turned to span it. The start banner stands at the start point, facing the start
        /// rotation.
        /// </summary>
        public void reset(Vector3 startpoint, Vector3 startrotation, int hillnum)
        {
            this.startpoint = startpoint;
            this.startrotation = startrotation;
            this.hillnum = hillnum;

            startbanner = startpoint;
            startbanrot = startrotation.Y;

            Vector2 middle = (checkpoint[9, 0] + checkpoint[9, 1]) / 2;
            Vector2 across = checkpoint[9, 1] - checkpoint[9, 0];
            finishbanner = new Vector3(middle.X, 0, middle.Y);
            finishbanrot = (float)Math.Atan2(across.X, across.Y) + MathHelper.PiOver2;
        }
    }
}
