/*
 * Stores a surface normal for each of two triangles per grid cell, indexed [n, m, triangle] over a
 * 550 by 550 grid.
 */
#region Using Statements
using System;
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
    class normals
    {
        public Vector3[, , ] normal;
        public normals()
        {
            normal = new Vector3[550, 550, 2];

            for (int x = 0; x < 100; x++)
            {
                for (int y = 0; y < 100; y++)
                {
                    normal[x, y, 0] = Vector3.Zero;
                    normal[x, y, 1] = Vector3.Zero;
                }
            }
        }

        public void setNormal(int n, int m, int triangle, Vector3 newNormal)
        {
            // The argument is a struct copy, so normalizing it here leaves the caller's vector
            // untouched and always stores unit length.
            newNormal.Normalize();
            normal[n, m, triangle] = newNormal;
        }
    }
}
