/*
 * Draws each frame's visuals: the 3D hill scene with its 2D race overlays, the pause menu, the
 * load screen, the timed intro sequence and formatted record readouts. drawHill sets render states
 * and clears the screen. It then draws sky dome, mountains, terrain, instanced trees, nearby
 * signs, banners, sleds, avatars, checkpoint flags and particles, and finally opens its own sprite
 * batch for overlays chosen by levelStage and leveltime. drawIntro walks through phases keyed on
 * introT and calls drawHill in its later phases, so it ends its sprite batch before each drawHill
 * call and begins a new one afterwards. drawLoadscreen and drawProgress call spriteBatch without
 * Begin or End, so callers must already be inside a batch.
 */
namespace Sledder
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using System;
    using System.Xml.Serialization;

    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Renders from sourceSLED's camera, using its cameraPosition, FOCALPOINT and cameraUp.
        /// SLED, and SLED2 when there are two players, are drawn in every call whichever sled is
        /// the viewer.
        /// </summary>
        private void drawHill(sled sourceSLED, GameTime gameTime)
        {
            // Blending and alpha testing are switched on and the reference alpha set before any
            // geometry is drawn, so every model below draws with these settings.
            GraphicsDevice.RenderState.AlphaBlendEnable = true;
            GraphicsDevice.RenderState.AlphaTestEnable = true;
            GraphicsDevice.RenderState.ReferenceAlpha = 50;
            this.device.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
            GraphicsDevice.RenderState.DepthBufferEnable = true;
            // Clears colour to white and depth to 1.0, the farthest value, so the first geometry
            // drawn always passes the depth test.
            this.device.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.White, 1.0f, 0);
            // Clamping stops textures from wrapping at their edges; the same addressing is set
            // again at the end of the method.
            GraphicsDevice.SamplerStates[0].AddressU = TextureAddressMode.Clamp;
            GraphicsDevice.SamplerStates[0].AddressV = TextureAddressMode.Clamp;

            // The dome is centred 1000 units straight below the camera, so it moves with the
            // viewer and the camera never reaches its edge.
            drawDome(sourceSLED.cameraPosition - 1000f * Vector3.UnitY, sourceSLED);

            drawMountains(mountains, new Vector3(256, 50f, -256), sourceSLED);

            // The view matrix is built from the same three sled vectors here, for the greater
            // terrain and for the trees, so all three passes share one view.
            DrawTerrain(Matrix.CreateLookAt(sourceSLED.cameraPosition, sourceSLED.FOCALPOINT, sourceSLED.cameraUp));

            DrawGreaterTerrain(Matrix.CreateLookAt(sourceSLED.cameraPosition, sourceSLED.FOCALPOINT, sourceSLED.cameraUp));


            // Update the instance transforms based on the current frame.
            System.Array.Resize(ref instanceTransforms, treeInstances.Count);

            // The Resize just above keeps instanceTransforms exactly as long as treeInstances, so
            // this copy never runs past either; an empty list gives an empty array and no trees.
            for (int i = 0; i < treeInstances.Count; i++)
            {
                this.instanceTransforms[i] = treeInstances[i].Transform;
            }

            this.device.RenderState.AlphaTestEnable = true;

            // All trees go through one DrawInstances call, using the copied world transforms plus
            // the shared projection and treeAmbientLight.
            instancedTreeModel.DrawInstances(instanceTransforms, Matrix.CreateLookAt(sourceSLED.cameraPosition, sourceSLED.FOCALPOINT,sourceSLED.cameraUp), projectionMatrix, treeAmbientLight);

            for (int i = 0; i < numOfSigns; i++)
            {
                // Horizontal distance in the X-Z plane only, so height is ignored; a camera at X
                // 0, Z 0 and a sign at X 30, Z 40 gives 50.
                double dist = Math.Pow(Math.Pow(sourceSLED.cameraPosition.X - SIGN[i].position.X, 2) + Math.Pow(sourceSLED.cameraPosition.Z - SIGN[i].position.Z, 2), 0.5);

                // Signs at treehorizon or farther are skipped entirely.
                if (dist < treehorizon)
                {
                    // Hills numbered below 3 and all later hills share the same sign table except
                    // that models 0 and 1 swap CW and CCW, and the snowman holds a fixed -1.5 yaw
                    // here but spins on later hills. A model value outside 0 to 5 draws nothing.
                    if (HILL.hillnum < 3)
                    {
                        if (SIGN[i].model == 0)
                        {
                            // Each sign's Y comes from getlocalheight at its X and Z, so signs sit
                            // on the terrain surface wherever they are placed.
                            Vector3 billPos = new Vector3(SIGN[i].position.X, getlocalheight(SIGN[i].position.X, SIGN[i].position.Z), SIGN[i].position.Z);
                            // CW turns with +signRotCounter and CCW with -signRotCounter, so the
                            // two models spin in opposite directions as the counter grows.
                            this.drawModel(CW, billPos, new Vector3(0, signRotCounter, 0), sourceSLED);
                        }
                        else if (SIGN[i].model == 1)
                        {
                            Vector3 billPos = new Vector3(SIGN[i].position.X, getlocalheight(SIGN[i].position.X, SIGN[i].position.Z), SIGN[i].position.Z);
                            this.drawModel(CCW, billPos, new Vector3(0, -signRotCounter, 0), sourceSLED);
                        }
                        else if (SIGN[i].model == 2)
                        {
                            Vector3 billPos = new Vector3(SIGN[i].position.X, getlocalheight(SIGN[i].position.X, SIGN[i].position.Z), SIGN[i].position.Z);
                            this.drawModel(billboard[0], billPos, new Vector3(0, -signRotCounter, 0), sourceSLED);
                        }
                        else if (SIGN[i].model == 3)
                        {
                            Vector3 billPos = new Vector3(SIGN[i].position.X, getlocalheight(SIGN[i].position.X, SIGN[i].position.Z), SIGN[i].position.Z);
                            this.drawModel(billboard[1], billPos, new Vector3(0, -signRotCounter, 0), sourceSLED);
                        }
                        else if (SIGN[i].model == 4)
                        {
                            Vector3 billPos = new Vector3(SIGN[i].position.X, getlocalheight(SIGN[i].position.X, SIGN[i].position.Z), SIGN[i].position.Z);
                            this.drawModel(billboard[2], billPos, new Vector3(0, -signRotCounter, 0), sourceSLED);
                        }
                        else if (SIGN[i].model == 5)
                        {
                            Vector3 billPos = new Vector3(SIGN[i].position.X, getlocalheight(SIGN[i].position.X, SIGN[i].position.Z), SIGN[i].position.Z);
                            this.drawModel(snowman, billPos, new Vector3(0, -1.5f, 0), sourceSLED);
                        }
                    }
                    else
                    {
                        // Same placement as the branch above, with the CW and CCW models exchanged
                        // so each slot spins the other way.
                        if (SIGN[i].model == 0)
                        {
                            Vector3 billPos = new Vector3(SIGN[i].position.X, getlocalheight(SIGN[i].position.X, SIGN[i].position.Z), SIGN[i].position.Z);
                            this.drawModel(CCW, billPos, new Vector3(0, -signRotCounter, 0), sourceSLED);
                        }
                        else if (SIGN[i].model == 1)
                        {
                            Vector3 billPos = new Vector3(SIGN[i].position.X, getlocalheight(SIGN[i].position.X, SIGN[i].position.Z), SIGN[i].position.Z);
                            this.drawModel(CW, billPos, new Vector3(0, signRotCounter, 0), sourceSLED);
                        }
                        else if (SIGN[i].model == 2)
                        {
                            Vector3 billPos = new Vector3(SIGN[i].position.X, getlocalheight(SIGN[i].position.X, SIGN[i].position.Z), SIGN[i].position.Z);
                            this.drawModel(billboard[0], billPos, new Vector3(0, -signRotCounter, 0), sourceSLED);
                        }
                        else if (SIGN[i].model == 3)
                        {
                            Vector3 billPos = new Vector3(SIGN[i].position.X, getlocalheight(SIGN[i].position.X, SIGN[i].position.Z), SIGN[i].position.Z);
                            this.drawModel(billboard[1], billPos, new Vector3(0, -signRotCounter, 0), sourceSLED);
                        }
                        else if (SIGN[i].model == 4)
                        {
                            Vector3 billPos = new Vector3(SIGN[i].position.X, getlocalheight(SIGN[i].position.X, SIGN[i].position.Z), SIGN[i].position.Z);
                            this.drawModel(billboard[2], billPos, new Vector3(0, -signRotCounter, 0), sourceSLED);
                        }
                        else if (SIGN[i].model == 5)
                        {
                            Vector3 billPos = new Vector3(SIGN[i].position.X, getlocalheight(SIGN[i].position.X, SIGN[i].position.Z), SIGN[i].position.Z);
                            this.drawModel(snowman, billPos, new Vector3(0, -signRotCounter, 0), sourceSLED);
                        }
                    }
                }

            }

            // Banners, sleds and avatars are drawn after terrain, trees and signs while depth
            // testing is still on.
            this.drawBanners(sourceSLED);
            this.drawSled(SLED, sourceSLED);
            this.drawAvatar(sourceSLED);
            if (players == 2)
            {
                this.drawSled(SLED2, sourceSLED);
                this.drawAvatar2(sourceSLED);
            }
            // Draw flags
            for (int i = 0; i < 10; i++)
            {
                // Each of the ten checkpoints has two ends, [i,0] and [i,1], and a flag is drawn
                // at each. The stored Vector2's Y is used as world Z, and the flag is raised 2
                // units above the ground height there.
                this.drawModel(flag, new Vector3(HILL.checkpoint[i, 0].X, this.getlocalheight(HILL.checkpoint[i, 0].X, HILL.checkpoint[i, 0].Y) + 2, HILL.checkpoint[i, 0].Y), sourceSLED);
                this.drawModel(flag, new Vector3(HILL.checkpoint[i, 1].X, this.getlocalheight(HILL.checkpoint[i, 1].X, HILL.checkpoint[i, 1].Y) + 2, HILL.checkpoint[i, 1].Y), sourceSLED);
            }

            // Particle systems are drawn after all solid models, with each sled's main and side
            // blower streams drawn in turn.
            this.SLED.BLOWER.particles.Draw(gameTime);
            this.SLED.BLOWER.sideparticles.Draw(gameTime);
            if (this.players == 2)
            {
                this.SLED2.BLOWER.particles.Draw(gameTime);
                this.SLED2.BLOWER.sideparticles.Draw(gameTime);
            }

            snowparticles.Draw(gameTime);

            // The 2D overlays are drawn only when gamestate is above 19; below that the frame
            // holds the 3D scene alone.
            if (this.gamestate > 19)
            {
                spriteBatch.Begin();

                // Stage 0 slides the hill title picture in and out. opacity climbs from 0 to 1
                // over the first 2 seconds, holds until 6 and drops back to 0 by 8. For example,
                // leveltime 1 gives 0.5 and leveltime 7 gives 0.5.
                if (this.levelStage == 0)
                {
                    float opacity;

                    if (this.leveltime < 2)
                        opacity = this.leveltime / 2;
                    else if (this.leveltime < 6)
                        opacity = 1;
                    else
                        opacity = 1 - (this.leveltime - 6) / 2;

                    Vector2 pos;

                    // opacity only moves the picture and does not tint it. With one player,
                    // opacity 1 gives y 200 and opacity 0 gives y 800, below the view. The -100
                    // offset on the next line puts the fully shown picture at 150, 100.
                    if (this.players == 1)
                        pos = new Vector2(250, 800 - opacity * 600);
                    else
                        pos = new Vector2(250, 600 - opacity * 500);
                    spriteBatch.Draw(hillpic[HILL.hillnum], pos + new Vector2(-100,-100), Color.White);
                }
                else if (this.levelStage == 1)
                {
                    // Stage 1 is the countdown, with countdowntime reaching 0 when leveltime
                    // reaches 8.
                    double countdowntime = 8 - this.leveltime;
                    Vector2 countdownpos;

                    if (this.players == 1)
                        countdownpos = new Vector2(400, 300);
                    else
                        countdownpos = new Vector2(400, 150);

                    // While more than 2 seconds remain the HUD gets leveltime - 5, so leveltime
                    // 5.5 passes 0.5. After that it gets a constant 1.
                    if (countdowntime > 2)
                    {
                        this.drawHUD(this.leveltime - 5, sourceSLED);
                    }
                    else
                    {
                        this.drawHUD(1, sourceSLED);
                    }

                    // Each digit shows for one second. fade drops from 1 to 0 inside its window
                    // and sets both the grey tint and a scale of fade/2. At countdowntime 2.5,
                    // "three" has gone and "two" draws with fade 0.5, a mid grey, at scale 0.25.
                    // The origin 200, 200 is the point placed at countdownpos and scaled about.
                    if (countdowntime <= 3 && countdowntime > 2)
                    {
                        float fade = (float)countdowntime - 2;
                        spriteBatch.Draw(three, countdownpos, null, new Color(fade, fade, fade), 0f, new Vector2(200, 200), fade / 2, SpriteEffects.None, 1f);
                    }

                    if (countdowntime <= 2 && countdowntime > 1)
                    {
                        float fade = (float)countdowntime - 1;
                        spriteBatch.Draw(two, countdownpos, null, new Color(fade, fade, fade), 0f, new Vector2(200, 200), fade / 2, SpriteEffects.None, 1f);
                    }

                    if (countdowntime <= 1 && countdowntime > 0)
                    {
                        float fade = (float)countdowntime - 0;
                        spriteBatch.Draw(one, countdownpos, null, new Color(fade, fade, fade), 0f, new Vector2(200, 200), fade / 2, SpriteEffects.None, 1f);
                    }
                }
                else if (this.levelStage == 2)
                {
                    // Stage 2 is the run. The normal HUD shows until the viewing sled crashes or
                    // completes. A crash shows the crash HUD with 0, and the finish HUD is drawn
                    // only while no transition is in progress.
                    if (!sourceSLED.crashed && !sourceSLED.completed)
                    {
                        drawHUD(1, sourceSLED);
                    }
                    else
                    {
                        if (sourceSLED.crashed)
                        {
                            this.drawCrashHUD(0);
                        }
                        if (transition == 0)
                        {
                            if (sourceSLED.completed)
                            {
                                this.drawFinishHUD(1, sourceSLED, gameTime);
                            }
                        }
                    }

                    // "Go!" shrinks and slides left until leveltime 9. At leveltime 8, xoffset 0
                    // gives x 250 and scale 1; at 8.5 it gives x 150 and scale 0.5. A second
                    // player's screen uses y 125 instead of 250.
                    if (this.leveltime < 9)
                    {
                        float xoffset = this.leveltime - 8;

                        if (this.players == 1)
                            spriteBatch.DrawString(gothFont, "Go!", new Vector2(250 - 200 * xoffset, 250), Color.LimeGreen, 0f, new Vector2(0, 100), 1 - xoffset, SpriteEffects.None, 1f);
                        else
                            spriteBatch.DrawString(gothFont, "Go!", new Vector2(250 - 200 * xoffset, 125), Color.LimeGreen, 0f, new Vector2(0, 100), 1 - xoffset, SpriteEffects.None, 1f);
                    }
                }
                else if (this.levelStage == 3)
                {
                    // Stage 3 with one player uses two one-second windows counted from
                    // SLED.completionTime + 8. With completionTime 60, leveltime 68.5 falls in the
                    // first window, giving a full HUD and a finish HUD value of 0.5. At 69.5 it
                    // falls in the second, giving a HUD value of 0.5 and a finish value of 0. From
                    // 70 on only the finish HUD is drawn, with 0.
                    if (this.players == 1)
                    {
                        // The window tests read SLED.completionTime, while the values passed on
                        // are computed from sourceSLED.completionTime.
                        if (this.leveltime < this.SLED.completionTime + 8 + 1)
                        {
                            this.drawHUD(1, sourceSLED);
                            if (transition == 0)
                            {
                                this.drawFinishHUD(sourceSLED.completionTime + 8 + 1 - this.leveltime, sourceSLED, gameTime);
                            }
                        }
                        else if (this.leveltime < this.SLED.completionTime + 8 + 2)
                        {
                            this.drawHUD(sourceSLED.completionTime + 8 + 2 - this.leveltime, sourceSLED);
                            if (transition == 0)
                            {
                                this.drawFinishHUD(0, sourceSLED, gameTime);
                            }
                        }
                        else
                        {
                            if (transition == 0)
                            {
                                this.drawFinishHUD(0, sourceSLED, gameTime);
                            }
                        }
                    }
                    else
                    {
                        // With two players stage 3 draws only the finish HUD with 1, and only
                        // while no transition is running.
                        if (transition == 0)
                        {
                            this.drawFinishHUD(1, sourceSLED, gameTime);
                        }
                    }
                }
                else if (this.levelStage == 4)
                {
                    // Stage 4 fades the HUD out over the first second after completionTime + 8 and
                    // the crash HUD over two. With completionTime 30, leveltime 38.4 passes 0.6 to
                    // the HUD and (40 - 38.4) / 2 = 0.8 to the crash HUD. From 40 on the crash HUD
                    // gets 0.
                    if (this.leveltime < this.SLED.completionTime + 8 + 1)
                    {
                        this.drawHUD(sourceSLED.completionTime + 8 + 1 - this.leveltime, sourceSLED);
                    }
                    if (this.leveltime < this.SLED.completionTime + 8 + 2)
                    {
                        this.drawCrashHUD((this.SLED.completionTime + 8 + 2 - this.leveltime) / 2);
                    }
                    else
                    {
                        this.drawCrashHUD(0);
                    }
                }

                // Achievement notices are drawn last in the same batch, so they appear above every
                // HUD element.
                ACHDISPLAY.draw(spriteBatch, ACHBG, Font6);

                spriteBatch.End();
            }

            // Leaves depth testing on, blending off and clamped texture addressing for whatever
            // draws after this method.
            GraphicsDevice.RenderState.DepthBufferEnable = true;
            GraphicsDevice.RenderState.AlphaBlendEnable = false;
            GraphicsDevice.SamplerStates[0].AddressU = TextureAddressMode.Clamp;
            GraphicsDevice.SamplerStates[0].AddressV = TextureAddressMode.Clamp;
        }

        /// <summary>
        /// The menu board sits at x 400 plus 600 times the absolute pausetransition, so a
        /// transition value of either sign moves it to the right by the same amount. The menu text
        /// and pointer appear only once transition is 0.
        /// </summary>
        protected void drawPauseMenu()
        {
            spriteBatch.Begin();
            spriteBatch.Draw(pauseoverlay, Vector2.Zero, Color.White);
            spriteBatch.Draw(menuboard, new Vector2(400 + 600 * Math.Abs(pausetransition), 0), Color.White);
            if (transition == 0)
            {
                if (showInstructions == false)
                {
                    // The pointer's y is 95 + (pauseSelection + 1) * 60. Selection 0 gives 155
                    // beside "Resume" at 160, and selection 3 gives 335 beside "Quit" at 340.
                    spriteBatch.Draw(pointer, new Vector2(430 + 600 * Math.Abs(pausetransition), 95 + (pauseSelection + 1) * 60), Color.White);
                    spriteBatch.DrawString(Font3, "Resume", new Vector2(480 + 600 * Math.Abs(pausetransition), 160), Color.White);
                    spriteBatch.DrawString(Font3, "Instructions", new Vector2(480 + 600 * Math.Abs(pausetransition), 220), Color.White);
                    spriteBatch.DrawString(Font3, "Restart", new Vector2(480 + 600 * Math.Abs(pausetransition), 280), Color.White);
                    spriteBatch.DrawString(Font3, "Quit", new Vector2(480 + 600 * Math.Abs(pausetransition), 340), Color.White);

                }
                else
                {
                    // When instructions are shown they replace the whole option list, and the
                    // pointer is not drawn.
                    spriteBatch.Draw(instructions, Vector2.Zero, Color.White);
                }

            }

            spriteBatch.End();
        }

        /// <summary>
        /// No Begin or End here; the caller must already have an open sprite batch.
        /// </summary>
        private void drawLoadscreen()
        {
            spriteBatch.Draw(this.loadscreen, Vector2.Zero, Color.White);
        }

        /// <summary>
        /// Phases are keyed on introT: particles and logo up to 1, logo to 3, shader layers rise
        /// from 3 to 4, the hill fades in from 4 to 5 and shows alone to 9. From 9 to 10 the title
        /// image and prompt animate in, and after 10 the title stays put or shrinks while a
        /// transition runs.
        /// </summary>
        protected void drawIntro(GameTime gameTime)
        {
            device.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);

            //draw logo
            this.spriteBatch.Begin();

            if (introT < 1)
            {
                if (introT < 0.4f)
                {
                    // Only while introT is under 0.4, 250 particles are added at the point 400,
                    // 300 on every call, so the total depends on how many frames fall in that
                    // window.
                    for (int i = 0; i < 250; i++)
                    {
                        introParticles.AddParticles(new Vector2(400, 300));
                    }
                }
                else if (introT > 0.5f)
                {
                    spriteBatch.Draw(this.logo, new Rectangle(0, 0, this.graphics.GraphicsDevice.Viewport.Width, this.graphics.GraphicsDevice.Viewport.Height), Color.White);
                    // The shader texture is drawn screenFade times over the logo, and the count
                    // falls as introT rises. introT 0.64 gives 200 - 160 = 40 layers, and introT 1
                    // gives 0.
                    int screenFade = 200 - (int)(Math.Pow(introT, 0.5) * 200);
                    for (int i = 0; i < screenFade; i++)
                    {
                        this.spriteBatch.Draw(shader, new Rectangle(0, 0, this.graphics.GraphicsDevice.Viewport.Width, this.graphics.GraphicsDevice.Viewport.Height), Color.White);
                    }
                }

                // The batch is ended before the particle system draws and begun again afterwards,
                // so those particle draws stay outside this method's batch.
                spriteBatch.End();
                this.introParticles.Draw(gameTime);
                spriteBatch.Begin();
                
            }
            else if (introT < 3)
            {
                spriteBatch.Draw(this.logo, new Rectangle(0, 0, this.graphics.GraphicsDevice.Viewport.Width, this.graphics.GraphicsDevice.Viewport.Height), Color.White);

                spriteBatch.End();
                this.introParticles.Draw(gameTime);
                spriteBatch.Begin();
            }
            else if (introT < 4)
            {
                spriteBatch.Draw(this.logo, new Rectangle(0, 0, this.graphics.GraphicsDevice.Viewport.Width, this.graphics.GraphicsDevice.Viewport.Height), Color.White);

                // The layer count rises from 0 at introT 3 to 50 at 4; introT 3.25 gives
                // sqrt(0.25) * 50 = 25.
                int screenFade = (int)(Math.Pow(introT - 3, 0.5) * 50);
                for (int i = 0; i < screenFade; i++)
                {
                    this.spriteBatch.Draw(shader, new Rectangle(0, 0, this.graphics.GraphicsDevice.Viewport.Width, this.graphics.GraphicsDevice.Viewport.Height), Color.White);
                }
                spriteBatch.End();
                this.introParticles.Draw(gameTime);
                spriteBatch.Begin();
            }
            else if (introT < 5)
            {
                // drawHill clears the screen, sets render state and runs its own sprite batch, so
                // this batch must be ended before calling it.
                spriteBatch.End();
                this.drawHill(SLED, gameTime);
                spriteBatch.Begin();
                // The shader layers fall from 50 at introT 4 to 0 at 5, revealing the hill scene.
                int screenFade = 50 - (int)(Math.Pow(introT - 4, 0.5) * 50);
                for (int i = 0; i < screenFade; i++)
                {
                    this.spriteBatch.Draw(shader, new Rectangle(0, 0, this.graphics.GraphicsDevice.Viewport.Width, this.graphics.GraphicsDevice.Viewport.Height), Color.White);
                }
            }
            else if (introT < 9)
            {
                spriteBatch.End();
                this.drawHill(SLED, gameTime);
                spriteBatch.Begin();
            }
            else if (introT < 10)
            {
                spriteBatch.End();
                this.drawHill(SLED, gameTime);
                spriteBatch.Begin();
                // angle grows 10 radians per second and is held at two pi, reaching a full turn
                // near introT 9.63. size grows from 0 to 1 over the second and is then held at 1.
                float angle = (introT - 9) * 10;
                float size = (introT - 9);
                if (size > 1) size = 1;
                if (angle > MathHelper.TwoPi) angle = MathHelper.TwoPi;
                spriteBatch.Draw(murder, new Vector2(400, 300), null, Color.White, angle, new Vector2(400, 300), size, SpriteEffects.None, 1f);
                // p runs from 0 to 1 over the second, sliding the prompt from x 1330 to 230. It is
                // drawn twice, 2 pixels apart, with a black copy beneath one whose colour swings
                // between blue and red with the cosine of introT.
                float p = (introT - 9f);
                if (p < 0) p = 0;
                if (p > 1) p = 1;
                spriteBatch.DrawString(Font5, "Press Start to Begin", new Vector2(1330 - 1100*p, 450), Color.Black);
                spriteBatch.DrawString(Font5, "Press Start to Begin", new Vector2(1332 - 1100 * p, 452), Color.Lerp(Color.Blue,Color.Red,(float)Math.Cos(introT*5)));
            }
            else
            {
                spriteBatch.End();
                this.drawHill(SLED, gameTime);
                spriteBatch.Begin();
                if (transition == 0)
                {
                    spriteBatch.Draw(murder, new Rectangle(0, 0, this.graphics.GraphicsDevice.Viewport.Width, this.graphics.GraphicsDevice.Viewport.Height), Color.White);
                    spriteBatch.DrawString(Font5, "Press Start to Begin", new Vector2(230, 450), Color.Black);
                    spriteBatch.DrawString(Font5, "Press Start to Begin", new Vector2(232, 452), Color.Lerp(Color.Blue, Color.Red, (float)Math.Cos(introT * 8)));
                }
                else
                {
                    // With transition 1 the title image is placed at 250, 200 and scaled by 0.6
                    // about its 400, 300 origin; at transition 0 it sits at 400, 300 at full size.
                    spriteBatch.Draw(murder, new Vector2(400-150*transition,300-100*transition), null, Color.White, 0f, new Vector2(400,300), 1-(0.4f*transition), SpriteEffects.None, 1f);
                }
            }

            spriteBatch.End();
        }

        /// <summary>
        /// Returns without drawing anything for any record outside 0 to 8 except the string for a
        /// zero time. Values 0 to 7 read a stored time in seconds, 8 reads the stored top speed.
        /// </summary>
        protected void drawProgress(Vector2 baseVec, int record)
        {
            // record 0-7 are times, 8 is top speed

            float time = 0f;

            if (record == 0)
            {
                time = this.gameData.L1;
            }
            else if (record == 1)
            {
                time = this.gameData.L2;
            }
            else if (record == 2)
            {
                time = this.gameData.L3;
            }
            else if (record == 3)
            {
                time = this.gameData.L4;
            }
            else if (record == 4)
            {
                time = this.gameData.L5;
            }
            else if (record == 5)
            {
                time = this.gameData.L6;
            }
            else if (record == 6)
            {
                time = this.gameData.bailtime;
            }
            else if (record == 7)
            {
                time = this.gameData.jumptime;
            }
            else if (record == 8)
            {
                time = this.gameData.topspeed;
            }


            // Records 0 to 7 are shown as minutes, seconds and hundredths. A negative record also
            // lands here with time 0 and prints "0:00:00".
            if (record < 8)
            {
                // Stored times above 500 seconds show as dashes rather than numbers.
                if (time > 500)
                {
                    spriteBatch.DrawString(digital, " --:--:--", baseVec, Color.PowderBlue);
                }
                else
                {
                    int minutes = 0;
                    // Whole minutes are taken off one by one. With 125.5, the loop leaves minutes
                    // 2 and time 5.5, giving secs "05", centi "50" and the string "2:05:50".
                    while (time >= 60)
                    {
                        time -= 60;
                        minutes++;
                    }

                    string minStr;

                    if (minutes == 0)
                    {
                        minStr = "0";
                    }
                    else
                    {
                        minStr = Convert.ToString(minutes);
                    }

                    int secs = (int)Math.Floor(time);
                    string secStr;

                    if (secs < 10)
                    {
                        secStr = "0" + Convert.ToString(secs);
                    }
                    else
                    {
                        secStr = Convert.ToString(secs);
                    }

                    // Hundredths are floored, not rounded, and padded to two digits the same way
                    // as the seconds.
                    int centi = (int)Math.Floor((time - secs) * 100);
                    string centiStr;
                    if (centi < 10)
                    {
                        centiStr = "0" + Convert.ToString(centi);
                    }
                    else
                    {
                        centiStr = Convert.ToString(centi);
                    }

                    // This test runs after the minutes were removed, so an exact whole-minute time
                    // such as 120 also takes this branch.
                    if (time == 0)
                    {
                        spriteBatch.DrawString(digital, "0:00:00", baseVec, Color.PowderBlue);
                    }
                    else
                    {
                        spriteBatch.DrawString(digital, minStr + ":" + secStr + ":" + centiStr, baseVec, Color.PowderBlue);
                    }
                }

            }
            else
            {
                // Top speed is multiplied by 25 and floored, so 2.5 shows as "62 mph". Any record
                // above 8 also reaches this branch with time still 0 and prints "0 mph".
                spriteBatch.DrawString(digital, Convert.ToString(Math.Floor(time * 25)) + " mph", baseVec, Color.PowderBlue);
            }
        }
    }
}
