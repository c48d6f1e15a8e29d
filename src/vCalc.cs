using System;
using Microsoft.Xna.Framework;

namespace Sledder
{
    /// <summary>
    /// Vector helpers for the sled physics. Rotations are right-handed: UnitX turned by -PI/2
    /// about UnitY gives UnitZ.
    /// </summary>
    public class vCalc
    {
        public float dotProduct(Vector3 a, Vector3 b)
        {
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }

        /// <summary>
        /// a x b.
        /// </summary>
        public Vector3 crossProductRH(Vector3 a, Vector3 b)
        {
            return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        /// <summary>
        /// b x a, the left-handed twin of crossProductRH.
        /// </summary>
        public Vector3 crossProductLH(Vector3 a, Vector3 b)
        {
            return crossProductRH(b, a);
        }

        /// <summary>
        /// Turns v about the unit axis by angle radians (Rodrigues' formula).
        /// </summary>
        public Vector3 arbitraryRotation(Vector3 v, Vector3 axis, float angle)
        {
            float cos = (float)Math.Cos(angle);
            float sin = (float)Math.Sin(angle);
            return v * cos + crossProductRH(axis, v) * sin + axis * (dotProduct(axis, v) * (1 - cos));
        }

        /// <summary>
        /// v less its part along the unit normal n.
        /// </summary>
        public Vector3 projectVectorOntoPlane(Vector3 v, Vector3 n)
        {
            return v - n * dotProduct(v, n);
        }
    }
}
