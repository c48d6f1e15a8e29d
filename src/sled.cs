/*
 * Holds one sled's physical state and frame: position, per-step velocity, a local front/right/up
 * basis, contact points, centre of mass and camera anchor, plus jump, boost and checkpoint
 * bookkeeping. move advances position by velocity and ticks the air timers by a fixed 0.016 per
 * call. rotate turns the contacts, centre of mass, camera anchor and basis together about world
 * axes in X, Y, Z order. The velocity helpers split velocity along the basis and turn only its
 * forward part, so they rely on front, right and up staying orthonormal.
 */
using System;
using Microsoft.Xna.Framework;

namespace Sledder
{
    public class sled
    {
        public snowBlower BLOWER;
        public float Lrumble;
        public float Rrumble;
        public float longJump;
        public float topSpeed;
        public float lasttopSpeed;

        public Vector3 COM;

        public float timeSinceLongJump = 0.0f;
        public float timeSinceJump = 0.0f;
        public float tilt = 0.0f;
        public float lasttilt = 0.0f;
        public float lastlowtilt = 0.0f;

        public float boost = 1.0f;

        public Vector3 position;
        public Vector3 rotation;
        public Vector3 camAnchor;

        public Vector3 velocity;
        public Vector3 omega;

        public float theta;
        public float phi;

        /// <summary>
        /// There is room for 35 contacts, and the loops here fill and rotate the first
        /// numOfContacts of them, each built from its index.
        /// </summary>
        public contact[] contactPoint = new contact[35];
        public int numOfContacts = 34;

        // Normals
        public Vector3 front;
        public Vector3 right;
        public Vector3 up;

        public bool midair = false;
        public float midairtime = 0.0f;
        public float airtime = 0.0f;

        public Vector3 cameraPosition = new Vector3(130.0f, 30, -50.0f);
        public Vector3 cameraUp = new Vector3(0, 1, 0);
        public Vector3 FOCALPOINT = new Vector3(0.0f, 0.0f, 0.0f);

        public bool crashed = false;
        public bool completed = false;
        public bool skipped = false;

        public avatar SLEDDER = new avatar();

        public float boostdelay = 0.0f;
        public bool boosting = false;

        public bool[] checkpointCleared = new bool[10];
        public Vector2[,] CPdot = new Vector2[10,10];

        public float completionTime;

        public float camAnchorLength = 0.0f;
        
        /// <summary>
        /// The quarter turn is applied before COM, camAnchor and the basis are assigned, so it
        /// lasts only on the contact points, because the fields set afterward replace their rotated
        /// values.
        /// </summary>
        public sled(Vector3 pos, Game1 game)
        {
            BLOWER = new snowBlower(game);
            completed = false;
            crashed = false;
            topSpeed = 0.0f;
            boost = 1.0f;
            position = pos;
            for (int i = 0; i < numOfContacts; i++)
            {
                contactPoint[i] = new contact(i);
            }
            rotate(0.0f, -MathHelper.PiOver2, 0.0f, new vCalc());
            COM = new Vector3(0,0.9f,0.5f);
            camAnchor = new Vector3(0.0f, 9.25f, -9.0f);
            front = Vector3.UnitZ;
            right = -Vector3.UnitX;
            up = Vector3.UnitY;
        }
        public void reset(Vector3 pos, Vector3 rot)
        {
            boostdelay = 0.0f;
            tilt = 0.0f;
            lasttilt = 0.0f;
            skipped = false;
            completed = false;
            crashed = false;
            topSpeed = 0.0f;
            boost = 1.0f;
            velocity = Vector3.Zero;
            omega = Vector3.Zero;
            position = pos;
            for (int i = 0; i < numOfContacts; i++)
            {
                contactPoint[i] = new contact(i);
            }
            rotate(0.0f, -MathHelper.PiOver2, 0.0f, new vCalc());
            // Reset uses a lower centre of mass and camera anchor than the constructor.
            COM = new Vector3(0, 0.4f, 0.5f);
            camAnchor = new Vector3(0.0f, 7.0f, -9.0f);
            // This is measured before the final rotation, and rotation preserves length, so it
            // still matches the rotated anchor.
            camAnchorLength = camAnchor.Length();
            front = Vector3.UnitZ;
            right = -Vector3.UnitX;
            up = Vector3.UnitY;
            // This is applied last so the requested orientation turns the freshly reset basis, COM
            // and anchor as well as the contacts.
            rotate(rot.X, rot.Y, rot.Z, new vCalc());
        }

        public void move()
        {
            if (midair)
            {
                // Time in the air is counted at a fixed 0.016 per call, not from real elapsed
                // time.
                midairtime += 0.016f;
                // Only flights longer than 0.35 count as jumps; for example, 22 midair calls give
                // 0.352. While a jump continues, airtime tracks it and timeSinceJump is held at
                // zero, so timeSinceJump measures the time since the jump ended.
                if (midairtime > 0.35f)
                {
                    airtime = midairtime;
                    timeSinceJump = 0.0f;
                    if (midairtime > longJump)
                    {
                        longJump = midairtime;
                        timeSinceLongJump = 0.0f;
                    }
                }
            }
            else
            {
                midairtime = 0.0f;
            }
            timeSinceJump += 0.016f;
            timeSinceLongJump += 0.016f;
            // Velocity is a displacement per call and is added without any time step.
            position += velocity;
        }
        public void setCamUpVector()
        {
            Vector3 normal = new Vector3();
            if (midair)
            {
                normal = Vector3.UnitY;
            }
            else
            {
                normal = up;
            }
            // The camera up vector eases 3% of the way toward its target each call, so the camera
            // roll settles gradually; in the air the target is world up.
            cameraUp = Vector3.Lerp(cameraUp, normal, 0.03f);
        }

        public void rotateVelocity(float xrot, float yrot, float zrot, vCalc VCALC)
        {
            // rotates velocity by x, then y, then z
            Vector3 velocity0 = front * VCALC.dotProduct(velocity, front);
            Vector3 velocity1 = right * VCALC.dotProduct(velocity, right);
            Vector3 velocity2 = up * VCALC.dotProduct(velocity, up);

            if (xrot != 0)
            {
                velocity0 = VCALC.arbitraryRotation(velocity0, Vector3.UnitX, xrot);
            }
            if (yrot != 0)
            {
                velocity0 = VCALC.arbitraryRotation(velocity0, Vector3.UnitY, yrot);
            }
            if (zrot != 0)
            {
                velocity0 = VCALC.arbitraryRotation(velocity0, Vector3.UnitZ, zrot);
            }
            velocity = velocity0 + velocity1 + velocity2;
        }
        public void turnVelocity(float turn, vCalc VCALC)
        {
            Vector3 velocity0 = front * VCALC.dotProduct(velocity, front);
            Vector3 velocity1 = right * VCALC.dotProduct(velocity, right);
            Vector3 velocity2 = up * VCALC.dotProduct(velocity, up);

            if (turn != 0)
            {
                // The forward part turns about the sled's own up axis, leaving the sideways and
                // vertical parts unchanged.
                velocity0 = VCALC.arbitraryRotation(velocity0, up, turn);
            }
            velocity = velocity0 + velocity1 + velocity2;
        }
        public void turnToVelocity(vCalc VCALC)
        {
            // Sideways speed drives a yaw of -turn/30 radians; for example, 0.3 sideways gives
            // -0.01, so the sled slowly swings to face its motion.
            float turn = VCALC.dotProduct(velocity, right);

            rotate(0.0f, -turn / 30, 0.0f, VCALC);
        }

        public void rotate(float xrot, float yrot, float zrot, vCalc VCALC)
        {

            // The contacts rotate first through their own rotate, then the same angles turn COM,
            // the camera anchor and the basis so all stay aligned. Zero angles are skipped.
            for (int i = 0; i < numOfContacts; i++)
            {
                contactPoint[i].rotate(xrot, yrot, zrot, VCALC);

            }
            if (xrot != 0)
            {
                COM = VCALC.arbitraryRotation(COM, Vector3.UnitX, xrot);
                camAnchor = VCALC.arbitraryRotation(camAnchor, Vector3.UnitX, xrot);
                front = VCALC.arbitraryRotation(front, Vector3.UnitX, xrot);
                right = VCALC.arbitraryRotation(right, Vector3.UnitX, xrot);
                up = VCALC.arbitraryRotation(up, Vector3.UnitX, xrot);
            }
            if (yrot != 0)
            {
                COM = VCALC.arbitraryRotation(COM, Vector3.UnitY, yrot);
                camAnchor = VCALC.arbitraryRotation(camAnchor, Vector3.UnitY, yrot);
                front = VCALC.arbitraryRotation(front, Vector3.UnitY, yrot);
                right = VCALC.arbitraryRotation(right, Vector3.UnitY, yrot);
                up = VCALC.arbitraryRotation(up, Vector3.UnitY, yrot);
            }
            if (zrot != 0)
            {
                COM = VCALC.arbitraryRotation(COM, Vector3.UnitZ, zrot);
                camAnchor = VCALC.arbitraryRotation(camAnchor, Vector3.UnitZ, zrot);
                front = VCALC.arbitraryRotation(front, Vector3.UnitZ, zrot);
                right = VCALC.arbitraryRotation(right, Vector3.UnitZ, zrot);
                up = VCALC.arbitraryRotation(up, Vector3.UnitZ, zrot);
            }
        }
    }
}
