/*
 * Holds one of 34 fixed sample points, chosen by index from a table, and tracks where that point
 * is after rotation. The constructor fills basepos from the table and derives position from it;
 * rotate then turns position about the world axes through a vCalc helper. inContact is a flag for
 * callers; nothing here writes it.
 */
using Microsoft.Xna.Framework;

namespace Sledder
{
    public class contact
    {
        /// <summary>
        /// Indexes 0 to 31 form rows of falling X, from 3.0 down to −2.0, each row symmetric in Z;
        /// 32 and 33 sit well above the rest at Y 4.3 and 3.7. Any other num leaves basepos as the
        /// zero vector.
        /// </summary>
        public contact(int num)
        {
            if (num == 0) { basepos.X = 3.0f; basepos.Y = 1.0f; basepos.Z = -.75f; }
            else if (num == 1) { basepos.X = 3.0f; basepos.Y = 1.0f; basepos.Z = 0f; }
            else if (num == 2) { basepos.X = 3.0f; basepos.Y = 1.0f; basepos.Z = .75f; }
            else if (num == 3) { basepos.X = 2.5f; basepos.Y = 1.0f; basepos.Z = -1.5f; }
            else if (num == 4) { basepos.X = 2.5f; basepos.Y = 0.5f; basepos.Z = -.75f; }
            else if (num == 5) { basepos.X = 2.5f; basepos.Y = 0.25f; basepos.Z = 0; }//5
            else if (num == 6) { basepos.X = 2.5f; basepos.Y = 0.5f; basepos.Z = .75f; }
            else if (num == 7) { basepos.X = 2.5f; basepos.Y = 1.0f; basepos.Z = 1.5f; }
            else if (num == 8) { basepos.X = 1.5f; basepos.Y = 1.0f; basepos.Z = -2f; }
            else if (num == 9) { basepos.X = 1.5f; basepos.Y = 0.25f; basepos.Z = -1.5f; }
            else if (num == 10) { basepos.X = 1.5f; basepos.Y = 0f; basepos.Z = -.75f; }//10
            else if (num == 11) { basepos.X = 1.5f; basepos.Y = 0f; basepos.Z = 0; }
            else if (num == 12) { basepos.X = 1.5f; basepos.Y = 0f; basepos.Z = .75f; }
            else if (num == 13) { basepos.X = 1.5f; basepos.Y = 0.25f; basepos.Z = 1.5f; }
            else if (num == 14) { basepos.X = 1.5f; basepos.Y = 1.0f; basepos.Z = 2f; }
            else if (num == 15) { basepos.X = 0.75f; basepos.Y = 1.0f; basepos.Z = -1.75f; }//15
            else if (num == 16) { basepos.X = 0.75f; basepos.Y = 0.0f; basepos.Z = -.75f; }
            else if (num == 17) { basepos.X = 0.75f; basepos.Y = 0.0f; basepos.Z = 0f; }
            else if (num == 18) { basepos.X = 0.75f; basepos.Y = 0.0f; basepos.Z = .75f; }
            else if (num == 19) { basepos.X = 0.75f; basepos.Y = 1.0f; basepos.Z = 1.75f; }
            else if (num == 20) { basepos.X = 0.0f; basepos.Y = .75f; basepos.Z = -1.5f; }//20
            else if (num == 21) { basepos.X = 0.0f; basepos.Y = 0.0f; basepos.Z = -.75f; }
            else if (num == 22) { basepos.X = 0.0f; basepos.Y = 0.0f; basepos.Z = 0f; }
            else if (num == 23) { basepos.X = 0.0f; basepos.Y = 0.0f; basepos.Z = .75f; }
            else if (num == 24) { basepos.X = 0.0f; basepos.Y = .75f; basepos.Z = 1.5f; }
            else if (num == 25) { basepos.X = -1.25f; basepos.Y = .5f; basepos.Z = -1.25f; }//25
            else if (num == 26) { basepos.X = -1.25f; basepos.Y = .25f; basepos.Z = -.75f; }
            else if (num == 27) { basepos.X = -1.25f; basepos.Y = .25f; basepos.Z = 0f; }
            else if (num == 28) { basepos.X = -1.25f; basepos.Y = .25f; basepos.Z = .75f; }
            else if (num == 29) { basepos.X = -1.25f; basepos.Y = .5f; basepos.Z = 1.25f; }
            else if (num == 30) { basepos.X = -2.0f; basepos.Y = .5f; basepos.Z = -.25f; }//30
            else if (num == 31) { basepos.X = -2.0f; basepos.Y = .5f; basepos.Z = .25f; }
            else if (num == 32) { basepos.X = .3f; basepos.Y = 4.3f; basepos.Z = 0f; }
            else if (num == 33) { basepos.X = 0.0f; basepos.Y = 3.7f; basepos.Z = 0f; }

            // Position starts as basepos with Y squashed to 55 percent: point 32 at Y 4.3 starts
            // at Y 2.365, while basepos keeps 4.3.
            position = basepos;
            position.Y = position.Y * 0.55f;
        }

        public Vector3 position;
        public Vector3 basepos;
        public bool inContact;

        /// <summary>
        /// Each nonzero angle rotates position about the world X, then Y, then Z axis, and zero
        /// angles are skipped. The current position is rotated, not basepos, so repeated calls
        /// accumulate while basepos keeps the unrotated table point.
        /// </summary>
        public void rotate(float xrot, float yrot, float zrot, vCalc VCALC)
        {
            
            if (xrot != 0)
                position = VCALC.arbitraryRotation(position, Vector3.UnitX,xrot);

            if (yrot != 0)
                position = VCALC.arbitraryRotation(position, Vector3.UnitY,yrot);

            if (zrot != 0)
                position = VCALC.arbitraryRotation(position, Vector3.UnitZ,zrot);
        }
    }
}
