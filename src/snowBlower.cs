/*
 * Produces snow spray behind and beside a sled. The constructor creates two 3D particle systems,
 * registers them as game components so the game updates and draws them, and fills two 20-slot ring
 * buffers of snow objects. advance moves every snow object and gives both systems the sled's
 * camera view. blow reads the sled's forward and sideways speed, sets the two sound volumes, and
 * drains two timeouts that, when they run out, respawn the oldest snow slot and add a particle.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Sledder
{
    public class snowBlower
    {
        public ParticleSystem particles;
        public ParticleSystem sideparticles;
        public snow[] rearSNOW = new snow[20];
        public snow[] sideSNOW = new snow[20];
        int rearIndex = 0;
        int sideIndex = 0;
        float rearTimeout = 1.0f;
        float sideTimeout = 1.0f;
        vCalc VCALC = new vCalc();
        Random rand = new Random();

        int blowingContact = 20;

        public snowBlower(Game1 game)
        {
            particles = new SnowParticleSystem(game, game.Content);
            sideparticles = new SnowParticleSystem(game, game.Content);
            game.Components.Add(particles);
            game.Components.Add(sideparticles);

            // Snow objects are built with x cycling 0, 1, 2.
            int x = 0;
            for (int i = 0; i < 20; i++)
            {
                rearSNOW[i] = new snow(x);
                sideSNOW[i] = new snow(x);
                x ++;
                if (x > 2) x = 0;
            }
        }
        public void advance(sled sourceSLED, Matrix projectionMatrix)
        {
            for (int i = 0; i < 20; i++)
            {
                rearSNOW[i].move();
                sideSNOW[i].move();
            }
            particles.SetCamera(Matrix.CreateLookAt(sourceSLED.cameraPosition, sourceSLED.FOCALPOINT, sourceSLED.cameraUp), projectionMatrix);
            sideparticles.SetCamera(Matrix.CreateLookAt(sourceSLED.cameraPosition, sourceSLED.FOCALPOINT, sourceSLED.cameraUp), projectionMatrix);

        }
        public void blow(sled SLED, SoundEffectInstance frontSound, SoundEffectInstance sideSound)
        {
            // velocity vector dotted with normal value * velocity = habitual snow blowing force 
            float refdot = VCALC.dotProduct(SLED.front, SLED.velocity);
            if (refdot > 0)
            {
                // Faster forward motion drains the timeout faster. While refdot stays at or below
                // 0.8 the timeout is never reset, so it stays negative and emission fires on the
                // first call above 0.8.
                rearTimeout -= refdot / 1.0f;
                // Volume follows refdot/4 only while refdot is under 2, so it peaks below 0.5;
                // above that it keeps its last value.
                if (refdot / 2.0f < 1.0f)
                {
                    frontSound.Volume = refdot / 4.0f;
                }
                if (rearTimeout < 0.0f)
                {
                    if (refdot > 0.8f)
                    {
                        rearTimeout = 1.0f;
                        // Contacts 20 to 30 are used in turn, and the loop checks up to ten of
                        // them for one touching the ground; if none is, it uses the last one
                        // reached.
                        blowingContact++;
                        if (blowingContact > 30) blowingContact = 20;
                        int x = 0;
                        while (!SLED.contactPoint[blowingContact].inContact)
                        {
                            x++;
                            if (x > 9) break;

                            blowingContact++;
                            if (blowingContact > 30) blowingContact = 20;
                        }
                        Vector3 jitter = new Vector3();
                        float j = (float)(rand.NextDouble() * 2.0) - 1.0f;
                        jitter.X = j*1.5f;
                        j = (float)(rand.NextDouble() * 2.0) - 1.0f;
                        jitter.Z = j * 1.5f;

                        // Rear snow starts at a contact point, jittered up to 1.5 in X and Z and
                        // placed 0.4 behind, moving at 60% of the sled's velocity plus an upward
                        // kick of 20% of its speed.
                        rearSNOW[rearIndex].reset(jitter + SLED.position + SLED.contactPoint[blowingContact].position + 0.4f * -SLED.front, SLED.velocity * 0.6f + new Vector3(0, SLED.velocity.Length() * 0.2f, 0));
                        rearIndex++;
                        // Wrapping at 20 overwrites the oldest slot.
                        if (rearIndex > 19) rearIndex = 0;

                        particles.AddParticle((jitter + SLED.position + SLED.up * 1.0f + 2.4f * -SLED.front), SLED.velocity*30.0f);
                    }
                }
            }
            else
            {
                frontSound.Volume = 0;
            }
            float rotdot = VCALC.dotProduct(SLED.right, SLED.velocity);
            // Side volume rises with |rotdot| up to 0.5 and drops to 0 at or beyond it.
            if (Math.Abs(rotdot) / 0.5f < 1.0f)
            {
                sideSound.Volume = Math.Abs(rotdot) / 1.0f;
            }
            else
            {
                sideSound.Volume = 0;
            }
            if (Math.Abs(rotdot) > 0.01f)
            {

                // The timeout drains by 15 times the sideways speed: at 0.1 it emits every call,
                // and at 0.02 every fourth call (1, 0.7, 0.4, 0.1, -0.2).
                sideTimeout -= Math.Abs(rotdot) * 15.0f;
                if (sideTimeout < 0.0f)
                {
                    sideTimeout = 1.0f;
                    Vector3 jitter = new Vector3();
                    float j = (float)(rand.NextDouble() * 2.0) - 1.0f;
                    jitter.X = j*0.5f;
                    j = (float)(rand.NextDouble() * 2.0) - 1.0f;
                    jitter.Z = j * 0.5f;
                    j = (float)(rand.NextDouble() * 2.0) - 1.0f;
                    // j*2-1 places the snow between 3 behind and 1 ahead along front, and the
                    // velocity adds a sideways push along right and an upward kick scaled by both
                    // sideways and total speed.
                    sideSNOW[sideIndex].reset(jitter + SLED.position + SLED.front * (j*2.0f - 1.0f), SLED.velocity + SLED.right * rotdot * 0.65f + new Vector3(0, Math.Abs(rotdot) * 1.3f * SLED.velocity.Length(), 0));
                    sideIndex++;
                    if (sideIndex > 19) sideIndex = 0;

                    sideparticles.AddParticle((jitter + SLED.position + SLED.up * 1.0f + 2.4f * -SLED.front), (SLED.velocity + SLED.right * rotdot * 1.65f) * 30.0f);
                }
            }
        }
    }
}
