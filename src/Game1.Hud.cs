/*
 * Draws the sledding HUD for the partial Game1 class: the single- and two-player finish summaries,
 * the crash screen, the in-run gauges, and a fogged 3D mountain model. Each 2D method takes a
 * position fraction and adds it, scaled, to fixed screen coordinates, so the same call slides
 * elements in or out as the caller changes position. The methods share state on the class:
 * spriteBatch, players, levelStage, and popup, a 0-to-1 slide amount that both drawCrashHUD and
 * drawHUD move. spriteBatch must already be begun, because drawFinishHUD ends it and begins it
 * again around its particle drawing.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace Sledder
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// In single-player the incoming position is flipped and copied to HUDpos before anything
        /// is placed. The two-player branch uses the raw value and fixed layouts instead.
        /// </summary>
        public void drawFinishHUD(float position, sled sourceSLED, GameTime gameTime) ///HUD
        {
            if (players == 1)
            {
                // Example: a passed position of 0.3 becomes 0.7, so a falling input makes the
                // elements below move forward along their paths.
                position = 1 - position;

                HUDpos = position;
                float scale = 1f;
                Vector2 loc = new Vector2();

                // The finish banner follows an arc and grows. At position 0.5, X = -200 +
                // sin(π/2)*600 = 400, Y = -100 + 450 = 350, and scale = sqrt(5) ≈ 2.24. At
                // position 0.1 the scale is 1.
                if (position < 1) ///MOVING PARTS
                {
                    loc.X = -200 + (float)Math.Sin((position) * Math.PI) * 600;
                    loc.Y = -100 + position * 900;
                    scale = (float)Math.Pow(position * 10f, 0.5f);
                    spriteBatch.Draw(finish, loc, null, Color.White, 0f, new Vector2(150 , 50), scale, SpriteEffects.None, 1f);
                }

                // Stats appear only after the halfway point. Labels move right and values move
                // left; at position 1 the labels sit at x≈100 and the timer panels at x=400.
                if (position > 0.5)
                {
                    if (!sourceSLED.crashed)
                    {
                        // The black copy is drawn first, 2 pixels right and up, so it shows as a
                        // shadow behind the red text.
                        spriteBatch.DrawString(Font3, "Completion Time :", new Vector2(-498 + position * 600, 48), Color.Black);
                        spriteBatch.DrawString(Font3, "Completion Time :", new Vector2(-500 + position * 600, 50), Color.Red);
                        spriteBatch.Draw(timer, new Vector2(1000 - position * 600, 30), Color.White);
                        drawTimerReadout(new Vector2(1000 - position * 600, 30), sourceSLED.completionTime);
                    }
                    else
                    {
                        // A crashed sled shows a zero time, and the banner is drawn again. Once
                        // position reaches 1, loc stays (0,0) and scale stays 1 here.
                        drawTimerReadout(new Vector2(1100 - position * 600, 100), 0);
                        spriteBatch.Draw(finish, loc, null, Color.White, 0f, new Vector2(150, 50), scale, SpriteEffects.None, 1f);
                    }
                    spriteBatch.DrawString(Font3, "Top Speed :", new Vector2(-398 + position * 600, 108), Color.Black);
                    spriteBatch.DrawString(Font3, "Top Speed :", new Vector2(-400 + position * 600, 110), Color.Red);
                    spriteBatch.Draw(timer, new Vector2(1000 - position * 600, 90), Color.White);
                    // Speed is scaled by 25 and truncated before "mph" is added. For example, a
                    // topSpeed of 2.5 shows as 62mph.
                    spriteBatch.DrawString(digital, Convert.ToString((int)(sourceSLED.topSpeed * 25)) + "mph", new Vector2(1020 - position * 600, 110), Color.Red);

                    //retry button
                    spriteBatch.Draw(retry, new Vector2(1300 - position * 900, 425), null, Color.White, 0f, new Vector2(200, 25), 1f, SpriteEffects.None, 1f);
                    //quit
                    spriteBatch.Draw(quit, new Vector2(-500 + position * 900, 475), null, Color.White, 0f, new Vector2(200, 25), 1f, SpriteEffects.None, 1f);
                }

                // The New Best tags are drawn whatever the position, sliding from x=1230 toward
                // 430 at position 1. The speed tag sits 60 pixels below the time tag.
                if (newtopspeed)
                {
                    spriteBatch.DrawString(Font3, "New Best", new Vector2(1230 - position * 800, 140), Color.LimeGreen);
                }

                if (newBestTime)
                {
                    spriteBatch.DrawString(Font3, "New Best", new Vector2(1230 - position * 800, 80), Color.LimeGreen);
                }

                // The medal index comes from this run's completion time and picks both the medal
                // texture and the sparkle placement.
                if (newMedal) //NEW MEDAL HUD
                {
                    int medalnum = medalAwarded(HILL.hillnum, sourceSLED.completionTime);
                    spriteBatch.DrawString(Font3, "New Medal Awarded :", new Vector2(-498 + position * 600, 208), Color.Black);
                    spriteBatch.DrawString(Font3, "New Medal Awarded :", new Vector2(-500 + position * 600, 210), Color.Red);
                    spriteBatch.Draw(newmedal, new Vector2(1460 - position * 800, 240), null, Color.White, 0f, new Vector2(200, 25), 1f, SpriteEffects.None, 1f);
                    //draw medal      
                    spriteBatch.Draw(medal[medalnum], new Vector2(1500 - position * 800, 240), null, Color.White, 0f, new Vector2(200, 25), 1f, SpriteEffects.None, 1f);
                    // The batch is ended so the two particle systems can draw, then begun again so
                    // the caller and later draws still have an open batch.
                    spriteBatch.End();

                    // New particles are emitted on every call that takes this branch, at points
                    // that track the sliding medal graphic.
                    sparkles.AddParticles(new Vector2(1275 - position * 800, 275));
                    sparkles2.AddParticles(new Vector2(1405 - position * 800, 275));

                    sparkles.Draw(gameTime);
                    sparkles2.Draw(gameTime);
                    spriteBatch.Begin();
                }
                else if (medalAwarded(HILL.hillnum, currentBest) == 4)
                {
                    // When the stored best already earns medal 4, that medal is shown and the
                    // method returns, skipping the next-medal readout.
                    spriteBatch.Draw(newmedal, new Vector2(1300 - position * 800, 200), null, Color.White, 0f, new Vector2(200, 25), 1f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(medal[4], new Vector2(1340 - position * 800, 200), null, Color.White, 0f, new Vector2(200, 25), 1f, SpriteEffects.None, 1f);
                    return;
                }
                else //NEXT MEDAL HUD
                {
                    spriteBatch.DrawString(Font3, "Next Medal At :", new Vector2(-468 + position * 600, 168), Color.Black);
                    spriteBatch.DrawString(Font3, "Next Medal At :", new Vector2(-470 + position * 600, 170), Color.Red);

                    // The target is the medalTimes column one past the medal earned by
                    // currentBest, not by this run. For example, a best earning medal 2 reads
                    // medalTimes[hill, 3].
                    float nextmedaltime = medalTimes[HILL.hillnum, medalAwarded(HILL.hillnum, currentBest) + 1];

                    spriteBatch.Draw(timer, new Vector2(1000 - position * 600, 150), Color.White);

                    drawTimerReadout(new Vector2(1000 - position * 600, 150), nextmedaltime);
                }
            }

            else //PLAYERS == 2
            {
                // Two-player labels use the raw position, so they move right as position grows,
                // reaching x=250 at position 1.
                spriteBatch.DrawString(Font3, "Completion Time :", new Vector2(-348 + position * 600, 53), Color.Black);
                spriteBatch.DrawString(Font3, "Completion Time :", new Vector2(-350 + position * 600, 55), Color.Red);
                spriteBatch.Draw(timer, new Vector2(1100 - position * 600, 50 - 5), Color.White);

                spriteBatch.DrawString(Font3, "Top Speed :", new Vector2(-238 + position * 600, 138), Color.Black);
                spriteBatch.DrawString(Font3, "Top Speed :", new Vector2(-240 + position * 600, 140), Color.Red);
                spriteBatch.Draw(timer, new Vector2(1100 - position * 600, 140 - 10), Color.White);
                spriteBatch.DrawString(digital, Convert.ToString((int)(sourceSLED.topSpeed * 25)) + "mph", new Vector2(1119 - position * 600, 150), Color.Red);


                if (!sourceSLED.crashed)
                {

                    drawTimerReadout(new Vector2(1100 - position * 600, 50-5), sourceSLED.completionTime);
                    // This sled wins if it was faster, or if the other sled crashed or has not
                    // completed. Equal times fall to the loser graphic.
                    if ((sourceSLED.completionTime < otherSLED(sourceSLED).completionTime) || otherSLED(sourceSLED).crashed 
                        || !otherSLED(sourceSLED).completed)
                        spriteBatch.Draw(winner, new Vector2(150, 80), Color.White);
                    else
                        spriteBatch.Draw(loser, new Vector2(150, 80), Color.White);
                }
                else
                {
                    drawTimerReadout(new Vector2(1100 - position * 600, 50-5), 0);

                    // The crash graphic is scaled to 0.35 around its (400,300) origin, placing it
                    // near the split-screen centre.
                    spriteBatch.Draw(murder, new Vector2(350, 140), null, Color.White, 0f, new Vector2(400, 300), .35f, SpriteEffects.None, 1f);	
                }

                // Retry and quit show only once levelStage is past 2, at fixed spots that do not
                // slide.
                if (levelStage>2)
                {
                    spriteBatch.Draw(retry, new Vector2(300, 170), null, Color.White, 0f, new Vector2(200, 25), 1f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(quit, new Vector2(300, 215), null, Color.White, 0f, new Vector2(200, 25), 1f, SpriteEffects.None, 1f);
                }
            }
        }

        /// <summary>
        /// popup drives the bail-time panel, while position drives the buttons. Both single-player
        /// slides end with the elements at x=400.
        /// </summary>
        public void drawCrashHUD(float position) ///HUD
        {

            // popup rises by 0.036 per call and is clamped at 1. Starting from 0, it reaches the
            // clamp on the 28th call (28*0.036 = 1.008), moving the panel from x=800 to x=400.
            popup += 0.036f;
            if (popup > 1)
                popup = 1;

            if (players == 1)
            {
                spriteBatch.Draw(airtime, new Vector2(800 - 400 * popup, 110), null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                spriteBatch.DrawString(Font3, "Bail Time:", new Vector2(875 - 400 * popup, 130), Color.White);
                // A bail equal to the saved record still counts as New Best. Both branches draw
                // the same readout.
                if (SLED.SLEDDER.longestbail >= gameData.bailtime)
                {
                    drawTimerReadout2(new Vector2(878 - 400 * popup, 150), SLED.SLEDDER.longestbail);
                    spriteBatch.DrawString(Font3, "New Best", new Vector2(880 - 400 * popup, 205), Color.LimeGreen);
                }
                else
                {
                    drawTimerReadout2(new Vector2(878 - 400 * popup, 150), SLED.SLEDDER.longestbail);
                }

                // The buttons show while position is at most 0.5. They start together at x=400 and
                // spread apart in opposite directions as position grows.
                if (!(position > 0.5))
                {
                    //retry button
                    spriteBatch.Draw(retry, new Vector2(400 - position * 900, 400), null, Color.White, 0f, new Vector2(200, 25), 1f, SpriteEffects.None, 1f);
                    //quit
                    spriteBatch.Draw(quit, new Vector2(400 + position * 900, 450), null, Color.White, 0f, new Vector2(200, 25), 1f, SpriteEffects.None, 1f);
                }
            }
            else //PLAYERS == 2
            {
                // Two-player crash buttons appear only once levelStage is past 2.
                if (levelStage >2)
                {
                    spriteBatch.Draw(retry, new Vector2(500, 150), null, Color.White, 0f, new Vector2(200, 25), 1f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(quit, new Vector2(500, 225), null, Color.White, 0f, new Vector2(200, 25), 1f, SpriteEffects.None, 1f);
                }

            }
        }

        /// <summary>
        /// Draws the in-run gauges for one sled. Position 0 keeps them partly off-screen and 1
        /// slides them in: the timer moves from y=-150 to 50 and the boost meter from x=-150 to 50.
        /// </summary>
        public void drawHUD(float position, sled sourceSLED) ///HUD
        {
            if (players == 1)
            {
                // The skipped notice is drawn first so the gauges draw over it.
                if (sourceSLED.skipped) ///DRAW SKIPPED
                {
                    spriteBatch.Draw(skipped, new Vector2(350, 300), null, Color.White, 0f, new Vector2(200, 150), 1f, SpriteEffects.None, 1f);
                }
                // The hangtime panel exists only while levelStage is 2. popup changes only while
                // airtime is above 0.4: it rises 0.06 per call within 2 of the jump and falls 0.04
                // per call afterwards.
                if (levelStage == 2) ///DRAW HANGTIME
                {
                    if (sourceSLED.airtime > 0.4f)
                    {
                        if (sourceSLED.timeSinceJump > 2)
                        {
                            popup -= 0.04f;
                            if (popup < 0)
                                popup = 0;
                        }
                        else
                        {
                            popup += 0.06f;
                            if (popup > 1)
                            {
                                popup = 1;
                            }
                        }
                    }
                    // The panel stays drawn for 2 after a jump even once airtime drops, so it can
                    // slide back out.
                    if (sourceSLED.airtime > 0.4f || sourceSLED.timeSinceJump < 2)
                    {
                        spriteBatch.Draw(airtime, new Vector2(800 - 400 * popup, 110), null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                        spriteBatch.DrawString(Font3, "Hangtime:", new Vector2(875- 400 * popup, 130), Color.White);
                        // The record view shows when the current airtime exactly equals longJump,
                        // or for 1 after the longest jump. It then shows longJump instead of the
                        // live airtime.
                        if (sourceSLED.airtime == sourceSLED.longJump || sourceSLED.timeSinceLongJump < 1)
                        {
                            drawTimerReadout2(new Vector2(878 - 400 * popup, 150), sourceSLED.longJump);
                            spriteBatch.DrawString(Font3, "New Best", new Vector2(880 - 400 * popup, 205), Color.LimeGreen);
                        }
                        else
                        {
                            drawTimerReadout2(new Vector2(878 - 400 * popup, 150), sourceSLED.airtime);
                        }
                    }
                }
                ///SPEED
                spriteBatch.Draw(speedometer, new Vector2(750 - 200 * position,550-200*position), null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                // The needle angle in radians is speed*1.9 - 2.55, pivoting at (10,50). At speed 0
                // it points to -2.55, and at speed 1 to -0.65.
                spriteBatch.Draw(needle, new Vector2(830 - 200 * position, 635 -200*position), null, Color.White, (sourceSLED.velocity.Length() * 1.9f) - 2.55f, new Vector2(10, 50), 1f, SpriteEffects.None, 1.0f);
                ///TIME
                spriteBatch.Draw(timer, new Vector2(300, -150 + 200 * position), Color.White);
                // Level stages 1, 2 and 3 each pick a different readout value. Any other stage
                // leaves the timer panel empty.
                if (levelStage == 1) ///LEVELTIME
                {
                    drawTimerReadout(new Vector2(300, -150 + 200 * position), 0f);
                }
                else if (levelStage == 2) //SHOW COMPLETED TIME ON CRASH
                {
                    drawTimerReadout(new Vector2(300, -150 + 200 * position), (leveltime - 8));
                }
                else if (levelStage == 3)///COMPLETION TIME
                {
                    drawTimerReadout(new Vector2(300, -150 + 200 * position), sourceSLED.completionTime);
                }
                /// BOOST
                spriteBatch.Draw(boostmeter, new Vector2(-150 + 200* position, 100), Color.White);
                // Float colour components: bright is green and dim is red.
                Color bright = new Color(0, 1, 0.2f);
                Color dim = new Color(1, 0, 0.2f);

                // Four bars stack upward at y=400, 300, 200 and 100 and light at boost ≥0.25,
                // ≥0.5, ≥0.75 and exactly 1. For example, a boost of 0.6 lights the bottom two.
                if (sourceSLED.boost >= 0.25f)
                    spriteBatch.Draw(boostbar, new Vector2(-150 + 200 * position, 400), bright);
                else
                {
                    spriteBatch.Draw(boostbar, new Vector2(-150 + 200 * position, 400), dim);
                }

                if (sourceSLED.boost >= 0.50f)
                    spriteBatch.Draw(boostbar, new Vector2(-150 + 200 * position, 300), bright);
                else
                {
                    spriteBatch.Draw(boostbar, new Vector2(-150 + 200 * position, 300), dim);
                }

                if (sourceSLED.boost >= 0.75f)
                    spriteBatch.Draw(boostbar, new Vector2(-150 + 200 * position, 200), bright);
                else
                {
                    spriteBatch.Draw(boostbar, new Vector2(-150 + 200 * position, 200), dim);
                }

                // The top bar needs boost to equal 1 exactly, so 0.999 leaves it dim.
                if (sourceSLED.boost == 1)
                    spriteBatch.Draw(boostbar, new Vector2(-150 + 200 * position, 100), bright);
                else
                {
                    spriteBatch.Draw(boostbar, new Vector2(-150 + 200 * position, 100), dim);
                }
            }
            else //players==2, totally different hud
            {
                // The two-player layout is half scale and sits at fixed x. The skipped notice uses
                // scale 0.75.
                if (sourceSLED.skipped) ///DRAW SKIPPED
                {
                    spriteBatch.Draw(skipped, new Vector2(300, 150), null, Color.White, 0f, new Vector2(200, 150), .75f, SpriteEffects.None, 1f);
                }
                ///SPEED/TIME
                spriteBatch.Draw(timer, new Vector2(550, -150 + 300 * position),new Color(1, 1, 1, .5f));
                // Live speed shows as velocity length times 25. The speed panel slides
                // 300*position and the time panel 200*position, so at position 1 they sit at y=150
                // and y=50.
                spriteBatch.DrawString(digital, Convert.ToString((int)(sourceSLED.velocity.Length() * 25)) + "mph", new Vector2(565, -130 + 300 * position), Color.LimeGreen);
                // Both panels are drawn with alpha 0.5 so the game shows through.
                spriteBatch.Draw(timer, new Vector2(550, -150 + 200 * position),new Color(1,1,1,.5f));
                if (levelStage == 1) ///LEVELTIME
                {
                    drawTimerReadout(new Vector2(550, -150 + 200 * position), 0f);
                }
                else if (levelStage == 2) //SHOW COMPLETED TIME ON CRASH
                {
                    drawTimerReadout(new Vector2(550, -150 + 200 * position), (leveltime - 8));
                }
                else if (levelStage == 3)///COMPLETION TIME
                {
                    drawTimerReadout(new Vector2(550, -150 + 200 * position), sourceSLED.completionTime);
                }

                /// BOOST
                spriteBatch.Draw(boostmeter, new Vector2(-100 + 200 * position, 150), null, Color.White, 0f, new Vector2(50,200), .5f, SpriteEffects.None, 1f);
                // Same colours as the single-player meter.
                Color bright = new Color(0, 1, 0.2f);
                Color dim = new Color(1, 0, 0.2f);

                // Two-player thresholds are strict, so a boost of exactly 0.25, 0.5 or 0.75 lights
                // one bar fewer than in single-player. The top bar still needs exactly 1.
                if (sourceSLED.boost > 0.25f)
                    spriteBatch.Draw(boostbar, new Vector2(-100 + 200 * position, 300), null, bright, 0f, new Vector2(50, 200), .5f, SpriteEffects.None, 1f);
                else
                {
                    spriteBatch.Draw(boostbar, new Vector2(-100 + 200 * position, 300), null, dim, 0f, new Vector2(50, 200), .5f, SpriteEffects.None, 1f);
                }

                if (sourceSLED.boost > 0.50f)
                    spriteBatch.Draw(boostbar, new Vector2(-100 + 200 * position, 250), null, bright, 0f, new Vector2(50, 200), .5f, SpriteEffects.None, 1f);
                else
                {
                    spriteBatch.Draw(boostbar, new Vector2(-100 + 200 * position, 250), null, dim, 0f, new Vector2(50, 200), .5f, SpriteEffects.None, 1f);
                }

                if (sourceSLED.boost > 0.75f)
                    spriteBatch.Draw(boostbar, new Vector2(-100 + 200 * position, 200), null, bright, 0f, new Vector2(50, 200), .5f, SpriteEffects.None, 1f);
                else
                {
                    spriteBatch.Draw(boostbar, new Vector2(-100 + 200 * position, 200), null, dim, 0f, new Vector2(50, 200), .5f, SpriteEffects.None, 1f);
                }

                if (sourceSLED.boost == 1)
                    spriteBatch.Draw(boostbar, new Vector2(-100 + 200 * position, 150), null, bright, 0f, new Vector2(50, 200), .5f, SpriteEffects.None, 1f);
                else
                {
                    spriteBatch.Draw(boostbar, new Vector2(-100 + 200 * position, 150), null, dim, 0f, new Vector2(50, 200), .5f, SpriteEffects.None, 1f);
                }
            }
        }

        /// <summary>
        /// Renders a model at a world offset from the given sled's camera, so each call draws the
        /// mountains for that sled's view.
        /// </summary>
        private void drawMountains(Model model, Vector3 location, sled sourceSLED)
        {
            // Absolute bone transforms are copied so each mesh is placed by its full bone chain
            // rather than only its local offset.
            Matrix[] transforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transforms);
            
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    // Default lighting is set up first; the ambient colour and light direction
                    // assigned below then override parts of it.
                    effect.EnableDefaultLighting();

                    // While snow falls, white fog starts at distance 500 and fully covers at 2000.
                    // Otherwise fog is switched off, so the effect settings left from a snowy draw
                    // do not carry over.
                    if (snowfalling)
                    {
                        effect.FogEnabled = true;
                        effect.FogColor = new Vector3(1, 1, 1);
                        effect.FogStart = 500;
                        effect.FogEnd = 2000;
                    }
                    else
                    {
                        effect.FogEnabled = false;
                    }
                    
                    effect.AmbientLightColor = mountainAmbientLight;
                    effect.DirectionalLight0.Enabled = true;
                    effect.DirectionalLight0.Direction = lightPosition;

                    // The bone transform is applied before the translation, so the model keeps its
                    // own layout and is then moved as a whole to location.
                    effect.World = transforms[mesh.ParentBone.Index] * Matrix.CreateTranslation(location);
                    // The view is built from the sled's camera position, focal point and up
                    // vector. The projection comes from the shared projectionMatrix.
                    effect.View = Matrix.CreateLookAt(sourceSLED.cameraPosition, sourceSLED.FOCALPOINT, sourceSLED.cameraUp);
                    effect.Projection = projectionMatrix;
                }
                // The mesh is drawn only after all its effects are set, so every part uses the
                // same fog, light and camera.
                mesh.Draw();
            }
        }
    }
}
