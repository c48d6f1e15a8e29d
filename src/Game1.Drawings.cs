/*
 * Draws the game's screens and scene elements as part of Game1: the level-select menu, the
 * two-player select screen with avatars, the in-race avatars and sled models, the start and finish
 * banners, a map marker and the timer readouts. The 2D methods except drawMap call
 * spriteBatch.Draw without Begin or End, so the caller must already be inside a sprite batch.
 * drawMap opens and closes its own batch and then turns depth buffering back on. Each 3D method
 * takes a sled whose cameraPosition, FOCALPOINT and cameraUp build the view matrix, so one scene
 * can be drawn from either player's camera. drawSled writes the yaw, pitch and roll it computes
 * into the sled's rotation field, and drawAvatar's crashed branch reads that field.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
// AVATAR BITS
using Microsoft.Xna.Framework.Storage;
using CustomAvatarAnimation;

namespace Sledder
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Drawings
        /// <summary>
        /// Maps menuselection 1–6 to a course name and its medal, found by medalAwarded with the
        /// index menuselection - 1 and that course's gameData entry. menuselection must be at least
        /// 1 and a valid position in levelLocation, because it indexes that array below.
        /// </summary>
        public void drawLevelSelect(GameTime gameTime)
        {
            string levelname;
            int medalnum = 0;

            if (menuselection == 1)// default start
            {
                levelname = "Silverton";
                medalnum = medalAwarded(0, gameData.L1);

            }
            else if (menuselection == 2)
            {
                levelname = "Steamboat";
                medalnum = medalAwarded(1, gameData.L2);

            }
            else if (menuselection == 3)
            {
                levelname = "Breckenridge";
                medalnum = medalAwarded(2, gameData.L3);

            }
            else if (menuselection == 4)
            {
                levelname = "Aspen";
                medalnum = medalAwarded(3, gameData.L4);

            }
            else if (menuselection == 5)
            {
                levelname = "Vail";
                medalnum = medalAwarded(4, gameData.L5);

            }
            else if (menuselection == 6)
            {
                levelname = "Telluride";
                medalnum = medalAwarded(5, gameData.L6);

            }
            else
            {
                // Any menuselection outside 1–6, such as 7, lands here and looks up no medal.
                levelname = "Wolf Creek";
            }

            // draw base image
            spriteBatch.Draw(lsPane, new Rectangle(0, 0, graphics.GraphicsDevice.Viewport.Width,
                graphics.GraphicsDevice.Viewport.Height), Color.White);

            // draw level name
            spriteBatch.DrawString(Font5, Convert.ToString(menuselection) + ". " + levelname, new Vector2(268, 90), Color.White);

            // In trial mode, courses 3 and up show the not-available image, and the lock check is
            // skipped for them.
            if (Guide.IsTrialMode && menuselection > 2)
            {
                spriteBatch.Draw(notavailable, new Vector2(328, 88), Color.White);
            }
            else if (!levelIsUnlocked(menuselection))
            {
                spriteBatch.Draw(locked, new Vector2(360, 70), null, Color.White, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 1);
            }
            // conditions is compared with the DAY, DUSK, NIGHT and SNOW constants; any other value
            // is labelled "Error" instead of throwing.
            string conditionname;
            if (conditions == DAY)
            {
                conditionname = "Clear";
            }
            else if (conditions == DUSK)
            {
                conditionname = "Dusk";
            }
            else if (conditions == NIGHT)
            {
                conditionname = "Night";
            }
            else if (conditions == SNOW)
            {
                conditionname = "Snow";
            }
            else
            {
                conditionname = "Error";
            }
            spriteBatch.DrawString(Font3, "Conditions: " + conditionname, new Vector2(280, 165), Color.White);
            // The lock image is drawn over the conditions label when that condition is not
            // unlocked.
            if (!conditionIsUnlocked(conditions))
            {
                spriteBatch.Draw(locked, new Vector2(432, 128), Color.White);
            }
            spriteBatch.Draw(CO, new Vector2(460, 260), Color.White);
            // The cursor moves 10% of the remaining distance on each call and is kept in a field,
            // so it glides across frames. Starting at (0,0) with a target of (100,50), it goes to
            // (10,5), then (19,9.5), and gets closer each call without landing exactly on the
            // target.
            cursorpos = Vector2.Lerp(cursorpos, levelLocation[menuselection - 1], 0.1f);
            // The origin (50,50) puts that texel of the cursor image on the point, offset from the
            // chart drawn at (460,260).
            spriteBatch.Draw(COcursor, new Vector2(460, 260) + cursorpos, null, Color.White, 0, new Vector2(50, 50), 1, SpriteEffects.None, 1);
            spriteBatch.Draw(timer, new Vector2(300, 450), Color.White);

            // draw the time and the medals
            drawProgress(new Vector2(315, 470), menuselection - 1);
            // medalnum stays 0 for course 7, so medal[0] is drawn there.
            spriteBatch.Draw(medal[medalnum], new Vector2(553, 446), Color.White);
        }

        /// <summary>
        /// Draws both players' avatars on sleds side by side at x = -2.5 and x = 2.5, seen by a
        /// fixed camera at (0,2,8) looking at (0,2,0). The second player is drawn only when
        /// avatarRenderer2 exists and player2registered is set. Both avatars use the bone
        /// transforms of the first custom animation and the same expression.
        /// </summary>
        public void drawPlayerSelect()
        {
            // Switching renderStates to prepare for model rendering from previous spriteBatch rendering
            device.RenderState.CullMode = CullMode.None;
            // These states are set again because earlier sprite drawing in the frame leaves the
            // device set up for 2D; without depth testing the 3D models would overlap wrongly.
            GraphicsDevice.RenderState.DepthBufferEnable = true;
            GraphicsDevice.RenderState.AlphaBlendEnable = true;
            GraphicsDevice.RenderState.AlphaTestEnable = true;
            // Wrap addressing lets model textures tile when their coordinates go past 0..1.
            GraphicsDevice.SamplerStates[0].AddressU = TextureAddressMode.Wrap;
            GraphicsDevice.SamplerStates[0].AddressV = TextureAddressMode.Wrap;

            Vector3 playerpos = new Vector3(-2.5f, 0.0f, 0.0f);
            Vector3 playerrot = Vector3.Zero;

            Vector3 cameraPosition = new Vector3(0.0f, 2.0f, 8f);
            Vector3 focalPoint = new Vector3(0.0f, 2.0f, 0f);
            Vector3 cameraUp = Vector3.UnitY;

            // Check if avatar is ready
            if (avatarRenderer != null)
            {
                // draw the sled (which we will just not account for in the stuff)
                drawModel(sled, playerpos + new Vector3(0, 1.4f, -1), Vector3.Zero);

                // XNA multiplies matrices left to right, so the leftmost term is applied first.
                // The two X rotations of 90 and -90 degrees cancel, and Y -180 turns the avatar
                // around. playerrot is zero here, so its three terms add no rotation. The avatar
                // is then scaled by 2.8 and moved to playerpos.
                avatarRenderer.World = 
                    Matrix.CreateRotationX(MathHelper.ToRadians(90)) *
                    Matrix.CreateRotationX(MathHelper.ToRadians(-90)) *
                    Matrix.CreateRotationY(MathHelper.ToRadians(-180)) *
                    Matrix.CreateRotationY(playerrot.X) *
                    Matrix.CreateFromAxisAngle(SLED.right, playerrot.Y) * 
                    Matrix.CreateFromAxisAngle(SLED.front, playerrot.Z) * 
                    Matrix.CreateScale(2.8f) *
                    Matrix.CreateTranslation(playerpos);

                avatarRenderer.Projection = projectionMatrix;
                avatarRenderer.View = Matrix.CreateLookAt(cameraPosition, focalPoint, cameraUp);

                // Draw the avatar given its location and expression
                avatarRenderer.Draw(customAnimations[0].BoneTransforms, customExpression);
            }

            // playerpos is reused for the second player, mirrored to the right.
            playerpos = new Vector3(2.5f, 0.0f, 0.0f);

            // Check if avatar is ready
            if (avatarRenderer2 != null && player2registered)
            {
                // draw the sled
                drawModel(sled2, playerpos + new Vector3(0, 1.4f, -1), Vector3.Zero);

                avatarRenderer2.World =
                    Matrix.CreateRotationX(MathHelper.ToRadians(90)) *
                    Matrix.CreateRotationX(MathHelper.ToRadians(-90)) *
                    Matrix.CreateRotationY(MathHelper.ToRadians(-180)) *
                    Matrix.CreateRotationY(playerrot.X) *
                    Matrix.CreateFromAxisAngle(SLED2.right, playerrot.Y) *
                    Matrix.CreateFromAxisAngle(SLED2.front, playerrot.Z) *
                    Matrix.CreateScale(2.8f) *
                    Matrix.CreateTranslation(playerpos);

                avatarRenderer2.Projection = projectionMatrix;
                avatarRenderer2.View = Matrix.CreateLookAt(cameraPosition, focalPoint, cameraUp);

                // Draw the avatar given its location and expression
                avatarRenderer2.Draw(customAnimations[0].BoneTransforms, customExpression);
            }
        }

        // run each movement-animation with the avatar interior
        public void drawAvatar(sled sourceSLED)
        {
            // Takes its pose from the field SLED and not from sourceSLED, which only supplies the
            // camera.
            Vector3 avatarPosition;
            Vector3 avatarRotation;
            // While riding, the avatar uses its own SLEDDER pose. After a crash it sits 1.15 units
            // down the sled's up axis from the sled and takes the rotation stored by drawSled.
            if (!SLED.crashed)
            {
                avatarPosition = SLED.SLEDDER.position;
                avatarRotation = SLED.SLEDDER.rotation;
            }
            else
            {
                // move it relative to the sled
                avatarPosition = SLED.position - (1.15f * SLED.up);
                avatarRotation = SLED.rotation;
            }
            if (avatarRenderer != null)
            {
                if (!SLED.crashed)
                {
                    // Riding pose: pitch from rotation.Y is applied about the world X axis and yaw
                    // from rotation.X about Y, then the avatar is scaled by 4.
                    avatarRenderer.World = Matrix.CreateRotationX(MathHelper.ToRadians(90)) *
                                            Matrix.CreateRotationX(MathHelper.ToRadians(-90)) *
                                            Matrix.CreateRotationY(MathHelper.ToRadians(-180)) *
                                            Matrix.CreateRotationX(avatarRotation.Y) *
                                            Matrix.CreateRotationY(avatarRotation.X) *
                                            Matrix.CreateScale(4) *
                                            Matrix.CreateTranslation(avatarPosition);
                }
                else
                {
                    // Crashed pose: yaw is applied first and then the angles about the sled's own
                    // right and front axes, the same order drawSled uses for the sled mesh.
                    avatarRenderer.World = Matrix.CreateRotationX(MathHelper.ToRadians(90)) *
                                            Matrix.CreateRotationX(MathHelper.ToRadians(-90)) *
                                            Matrix.CreateRotationY(MathHelper.ToRadians(-180)) *
                                            Matrix.CreateRotationY(avatarRotation.X) *
                                            Matrix.CreateFromAxisAngle(SLED.right, avatarRotation.Y) *
                                            Matrix.CreateFromAxisAngle(SLED.front, avatarRotation.Z) *
                                            Matrix.CreateScale(4) *
                                            Matrix.CreateTranslation(avatarPosition);
                }

                avatarRenderer.Projection = projectionMatrix;
                // The view comes from the given sled's camera, so one avatar can be drawn once for
                // each player's viewport.
                avatarRenderer.View = Matrix.CreateLookAt(sourceSLED.cameraPosition,
                                                            sourceSLED.FOCALPOINT,
                                                            sourceSLED.cameraUp);
                avatarRenderer.Draw(blendedAnimation.BoneTransforms, customExpression);
            }
        }

        /// <summary>
        /// Same steps as drawAvatar, but for the second player's SLED2, avatarRenderer2 and
        /// blendedAnimation2.
        /// </summary>
        public void drawAvatar2(sled sourceSLED)
        {
            Vector3 avatarPosition;
            Vector3 avatarRotation;
            if (!SLED2.crashed)
            {
                avatarPosition = SLED2.SLEDDER.position;
                avatarRotation = SLED2.SLEDDER.rotation;
            }
            else
            {
                // move it relative to the sled
                avatarPosition = SLED2.position - (1.15f * SLED2.up);
                avatarRotation = SLED2.rotation;
            }
            if (avatarRenderer2 != null)
            {
                if (!SLED2.crashed)
                {
                    avatarRenderer2.World = Matrix.CreateRotationX(MathHelper.ToRadians(90)) *
                                            Matrix.CreateRotationX(MathHelper.ToRadians(-90)) *
                                            Matrix.CreateRotationY(MathHelper.ToRadians(-180)) *
                                            Matrix.CreateRotationX(avatarRotation.Y) *
                                            Matrix.CreateRotationY(avatarRotation.X) *
                                            Matrix.CreateScale(4) *
                                            Matrix.CreateTranslation(avatarPosition);
                }
                else
                {
                    avatarRenderer2.World = Matrix.CreateRotationX(MathHelper.ToRadians(90)) *
                                            Matrix.CreateRotationX(MathHelper.ToRadians(-90)) *
                                            Matrix.CreateRotationY(MathHelper.ToRadians(-180)) *
                                            Matrix.CreateRotationY(avatarRotation.X) *
                                            Matrix.CreateFromAxisAngle(SLED2.right, avatarRotation.Y) *
                                            Matrix.CreateFromAxisAngle(SLED2.front, avatarRotation.Z) *
                                            Matrix.CreateScale(4) *
                                            Matrix.CreateTranslation(avatarPosition);
                }

                avatarRenderer2.Projection = projectionMatrix;
                avatarRenderer2.View = Matrix.CreateLookAt(sourceSLED.cameraPosition,
                                                            sourceSLED.FOCALPOINT,
                                                            sourceSLED.cameraUp);
                avatarRenderer2.Draw(blendedAnimation2.BoneTransforms, customExpression);
            }
        }

        /// <summary>
        /// Turns modelSled's front, right and up vectors into yaw, pitch and roll angles, then
        /// draws the matching mesh and its snow chunks. sourceSled supplies the camera, and it is
        /// the sled that gets reset if the roll step throws.
        /// </summary>
        private void drawSled(sled modelSled, sled sourceSled)
        {
            // take the sled's front and right direction.
            // get the sine of the xz values of the "front" direction.
            // get the sine of the yx values of the "right" direction.

            // Create the vector of our front pointing in the xz direction.
            Vector3 flatFront = VCALC.projectVectorOntoPlane(modelSled.front, Vector3.UnitY);

            // Atan2(X, Z) measures yaw from +Z: a flat front along +Z gives 0, and along +X gives
            // PI/2.
            float yaw = (float)Math.Atan2(flatFront.X, flatFront.Z);


            // now we have to calculate "roll" and "pitch"
            // pitch -- rotation about the X axis is precisely the .Y value of the gradient, so
            float pitch = (float)Math.Asin(modelSled.front.Y);

            // roll -- first create our algorithm

            Vector3 newUp = VCALC.arbitraryRotation(modelSled.up, modelSled.right, -pitch);
            // newUp is the up vector with the pitch removed by rotating it about right by -pitch,
            // so its tilt away from vertical comes from roll alone.
            Vector3 newFlatUp = VCALC.projectVectorOntoPlane(newUp, Vector3.UnitY);
            // Cosine of the angle between the pitch-corrected up vector and its projection onto
            // the XZ plane: the projection's length over the vector's, in 0..1 so Acos yields
            // 0..PI/2, and 0 for an up vector standing vertical.
            float angle_cos = newFlatUp.Length() / newUp.Length();
            // The sign of right.Y decides the roll direction. With angle_cos 0, Acos gives PI/2
            // and roll is 0. With angle_cos 0.5, Acos gives PI/3, so roll is PI/6 when right.Y is
            // positive and -PI/6 otherwise. A right.Y of exactly 0 takes the negative branch.
            float roll;
            try
            {
                if (Math.Sign(modelSled.right.Y) == 1)
                {
                    roll = MathHelper.PiOver2 - (float)Math.Acos(angle_cos);
                }
                else
                {
                    roll = -MathHelper.PiOver2 + (float)Math.Acos(angle_cos);
                }
            }
            catch
            {
                // If the roll step throws, roll falls back to 0 and the camera sled is moved back
                // onto the map, wiped out and switched to animation 9.
                roll = 0;
                System.Console.WriteLine("Exception in 2");
                moveBackToMap(sourceSled);
                wipeOut(sourceSled);
                switchAnimation(sourceSled, 9);
            }

            // Roll is stored negated, matching the -roll used in the world matrix below and the
            // angle about front in drawAvatar's crashed branch.
            modelSled.rotation = new Vector3(yaw, pitch, -roll);

            // and finally make the sled's position slightly above SLEDDER
            Vector3 loc = modelSled.position + (0.75f * modelSled.up);

            // and now let's position it based on that
            Model modelSledM;
            // This is a reference comparison: SLED gets the first mesh and any other sled gets
            // sled2.
            if (modelSled == SLED)
            {
                modelSledM = sled;
            }
            else
            {
                modelSledM = sled2;
            }
            // Absolute bone transforms place each mesh part in the model's own space before the
            // sled's rotation and translation are applied.
            Matrix[] transforms = new Matrix[modelSledM.Bones.Count];
            modelSledM.CopyAbsoluteBoneTransformsTo(transforms);
            foreach (ModelMesh mesh in modelSledM.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    // This cast expects every mesh effect to be a BasicEffect; any other effect
                    // type throws InvalidCastException.
                    BasicEffect b = (BasicEffect)effect;
                    b.EnableDefaultLighting();
                    // A dim diffuse light of 0.2 with a strong ambient of 0.8 keeps the sled
                    // evenly lit from every side.
                    b.DirectionalLight0.DiffuseColor = new Vector3(0.2f);
                    b.AmbientLightColor = new Vector3(0.8f);
                    // The sled is yawed, then pitched about its right axis and rolled about its
                    // front axis, then moved to loc, 0.75 units up its up axis from the sled's
                    // position.
                    b.World = transforms[mesh.ParentBone.Index] *
                        Matrix.CreateRotationY(yaw) *
                        Matrix.CreateFromAxisAngle(modelSled.right, pitch) *
                        Matrix.CreateFromAxisAngle(modelSled.front, -roll) *
                        Matrix.CreateTranslation(loc);
                    b.View = Matrix.CreateLookAt(sourceSled.cameraPosition,
                                                sourceSled.FOCALPOINT,
                                                sourceSled.cameraUp);
                    b.Projection = projectionMatrix;
                }

                mesh.Draw();
            }

            // show the snow associated with the sled
            for (int i = 0; i < 20; i++)
            {
                // Each BLOWER array must hold at least 20 particles. Each particle's model value
                // selects the chunk mesh, and the true flag is passed on every snow draw.
                drawModel(chunk[modelSled.BLOWER.rearSNOW[i].model], 
                    modelSled.BLOWER.rearSNOW[i].position, 
                    modelSled.BLOWER.rearSNOW[i].rotation,
                    sourceSled,
                    true);

                drawModel(chunk[modelSled.BLOWER.sideSNOW[i].model],
                    modelSled.BLOWER.sideSNOW[i].position,
                    modelSled.BLOWER.sideSNOW[i].rotation,
                    sourceSled,
                    true);
            }
        }

        // draw the start and finish lines
        private void drawBanners(sled sourceSLED)
        {
            // Banners turn only about Y, by the angles stored on HILL.
            drawModel(banner, HILL.startbanner, new Vector3(0, HILL.startbanrot, 0), sourceSLED);
            drawModel(banner, HILL.finishbanner, new Vector3(0, HILL.finishbanrot, 0), sourceSLED);
        }

        // draw a 2D image representation of the map
        public void drawMap()
        {
            // Begins and ends its own batch, so it must not be called while another
            // spriteBatch.Begin is open.
            spriteBatch.Begin();
            

            // The marker moves a quarter of a pixel per world unit from a base of (162,450). For
            // example, X = 100 and Z = -200 give (137,500). The logo is drawn at 0.02 scale.
            spriteBatch.Draw(logo, new Vector2(162 - (int)(SLED.position.X / 4), 450 - (int)(SLED.position.Z / 4)), null, Color.White, 0, new Vector2(0, 0), 0.02f, SpriteEffects.None, 1);

            spriteBatch.End();

            // Sprites disable the DepthBuffer when using Renderstate.
            // Meaning all the models we will render from now one will be
            // rendered overlapping each other.
            // Therefore we have to enable the depth buffer again.
            GraphicsDevice.RenderState.DepthBufferEnable = true;
        }

        /// <summary>
        /// Formats a time in seconds as m:ss:cc. For example, 75.5 loses 60 once, giving 1 minute
        /// and 15.5 left, which becomes 15 seconds and 50 hundredths, drawn as "1:15:50".
        /// </summary>
        public void drawTimerReadout(Vector2 basepos, float time)
        {
            // (19,20) is where the digits sit relative to basepos.
            Vector2 pos = new Vector2(19, 20);
            int min = 0;
            // Each pass removes one minute. A negative time skips the loop and then floors to
            // negative seconds and hundredths.
            while (time >= 60)
            {
                time -= 60;
                min++;
            }
            string minutes = "";
            if (min == 0)
            {
                minutes = "0";
            }
            else
            {
                minutes = Convert.ToString(min);
            }

            int sec = (int)Math.Floor(time);
            string seconds = "";
            if (sec < 10)
            {
                seconds = "0" + Convert.ToString(sec);
            }
            else
            {
                seconds = Convert.ToString(sec);
            }
            // Hundredths are truncated and not rounded: 0.999 seconds gives 99.
            int centi = (int)Math.Floor((time - sec) * 100);
            string hundreths = "";
            if (centi < 10)
            {
                hundreths = "0" + Convert.ToString(centi);
            }
            else
            {
                hundreths = Convert.ToString(centi);
            }
            if (time == 0)
            {
                spriteBatch.DrawString(digital, "0:00:00", basepos + pos, Color.Red);
            }
            else
            {
                spriteBatch.DrawString(digital, minutes + ":" + seconds + ":" + hundreths, basepos + pos, Color.Red);
            }
        }

        /// <summary>
        /// Draws the time as seconds and hundredths, with the seconds unpadded. For example, 9.5
        /// gives 9 seconds and 50 hundredths, drawn as "9:50".
        /// </summary>
        public void drawTimerReadout2(Vector2 basepos, float time)
        {
            Vector2 pos = new Vector2(19, 20);
            int min = 0;
            while (time >= 60)
            {
                time -= 60;
                min++;
            }
            
            int sec = (int)Math.Floor(time);
            string seconds = Convert.ToString(sec);
            int centi = (int)Math.Floor((time - sec) * 100);
            string hundreths = "";
            if (centi < 10)
            {
                hundreths = "0" + Convert.ToString(centi);
            }
            else
            {
                hundreths = Convert.ToString(centi);
            }
            if (time == 0)
            {
                spriteBatch.DrawString(digital, "0:00:00", basepos + pos, Color.Red);
            }
            else
            {
                spriteBatch.DrawString(digital, seconds + ":" + hundreths, basepos + pos, Color.Red);
            }
        }
        #endregion
    }
}
