/*
 * Holds one tree's world transform. The constructor picks a random size and yaw, Update rebuilds a
 * scale-then-yaw matrix and writes the X and Z translation, and updateH writes the height. The
 * scale-rotation product has no translation, so Update leaves M42 at zero, and updateH must run
 * after each Update for the tree to sit at its height.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace Sledder
{
    class TreeInstance
    {
        public Vector3 position;
        float zeta;
        float size;
        public bool offMap = false;

        // Some internal animation parameters.
        float spiralSpeed;
        float spinSpeed;
        Vector3 spinAxis;

        Matrix transform;

        public TreeInstance(Vector3 pos, float rot, bool offmap)
        {
            offMap = offmap;
            // Choose some random parameters.
            size = 0.025f + 0.01f * RandomNumberBetween(-1, 1);

            spiralSpeed = RandomNumberBetween(-1,1);
            spinSpeed = 0;

            spinAxis.X = RandomNumberBetween(-1, 1);
            spinAxis.Y = RandomNumberBetween(-1, 1);
            spinAxis.Z = RandomNumberBetween(-1, 1);

            // A near-zero random axis can't be normalized reliably, so it falls back to world up.
            if (spinAxis.LengthSquared() > .001f)
                spinAxis.Normalize();
            else
                spinAxis = Vector3.Up;

            position = pos;
            // The starting yaw is in radians, with a range a little over one full turn.
            zeta = RandomNumberBetween(0, 6.5f);
        }
        public void reset(Vector3 pos, float rot)
        {
            position = pos;
            zeta = rot;
        }
        // Matrix representing our current position, rotation and scale.
        public Matrix Transform
        {
            get
            {
                return transform;
            }
        }
        /// <summary>
        /// Rebuilds the transform from the tree's scale, rotation and
        /// horizontal position.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            Vector3 axis = new Vector3(0, 1, 0);
            Matrix scale;
            Matrix.CreateScale(size, out scale);
            Matrix Rotation;
            Matrix.CreateFromAxisAngle(ref axis, zeta, out Rotation);
            Matrix.Multiply(ref scale, ref Rotation, out transform);

            transform.M41 = position.X;
            transform.M43 = position.Z;
        }
        public void updateH(float H)
        {
            // Off-map trees keep their stored height, but the matrix is still refreshed from it.
            if (!offMap)
            {
                position.Y = H;
            }
            transform.M42 = position.Y;
        }
        // random tree scattering
        static float RandomNumberBetween(float min, float max)
        {
            // NextDouble is in [0,1), so results run from min up to just under max.
            return MathHelper.Lerp(min, max, (float)random.NextDouble());
        }
        /// <summary>
        /// Random number generator for the tree parameters.
        /// </summary>
        static Random random = new Random();
    }
}
