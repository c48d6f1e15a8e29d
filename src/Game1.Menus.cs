/*
 * Draws every menu screen over a 3D hill backdrop, picking the screen from the integer gamestate.
 * Most screens place a menuboard sprite whose x is offset by 600 times the absolute value of
 * transition. The boards rest in place at zero and slide off as transition moves toward ±1.
 * Several screens draw the selection pointer only once transition is exactly zero. The records
 * screen has three pages, chosen by recordswitch, that show gameData values with medals from
 * medalAwarded. The player-select screen ends the shared sprite batch around drawPlayerSelect and
 * then begins it again.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;

namespace Sledder
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Called with the game time so the hill backdrop can animate. It must run outside any open
        /// SpriteBatch because it opens and closes its own batch.
        /// </summary>
        protected void drawMenu(GameTime gameTime)
        {
            // The 3D hill is drawn before spriteBatch.Begin so that every 2D menu element lands on
            // top of it.
            drawHill(SLED, gameTime);

            spriteBatch.Begin();
            // Main menu. The pointer rows and the five labels share the same 60-pixel spacing.
            if (gamestate == 1)
            {
                // The else binds only to the trial check, so the no-storage image appears only
                // outside trial mode. That image is stretched to the full viewport, while the
                // purchase image is drawn at its own size from the top-left corner.
                if (Guide.IsTrialMode)
                    spriteBatch.Draw(purchase, new Vector2(0,0), Color.White);

                else if (savesDisabled)
                    spriteBatch.Draw(noSD, new Rectangle(0, 0, graphics.GraphicsDevice.Viewport.Width, graphics.GraphicsDevice.Viewport.Height), Color.White);

                // With transition 0 the board's x is 400. With transition 0.5 or -0.5 it is 700,
                // and at ±1 it is 1000, so either sign of transition slides it right.
                spriteBatch.Draw(menuboard, new Vector2(400 + 600 * Math.Abs(transition), 0), Color.White); 
                // The texture point (400,300) is placed at screen point (250,200) and the image is
                // drawn at 60% scale. It ignores transition and stays still while the board
                // slides.
                spriteBatch.Draw(murder, new Vector2(250, 200), null, Color.White, 0, new Vector2(400, 300), .6f, SpriteEffects.None, 1);

                // The pointer is hidden during a slide, so the 600 * |transition| term inside this
                // branch always adds zero.
                if (transition == 0)
                    spriteBatch.Draw(pointer, new Vector2(430 + 600 * Math.Abs(transition), 95 + menuselection * 60), Color.White);

                // Label y values step by 60 (160, 220, 280, 340, 400) to line up with the pointer
                // formula above.
                spriteBatch.DrawString(Font3, "1 player", new Vector2(480 + 600 * Math.Abs(transition), 160), Color.White);
                spriteBatch.DrawString(Font3, "2 players", new Vector2(480 + 600 * Math.Abs(transition), 220), Color.White);
                spriteBatch.DrawString(Font3, "Progress", new Vector2(480 + 600 * Math.Abs(transition), 280), Color.White);
                spriteBatch.DrawString(Font3, "Options", new Vector2(480 + 600 * Math.Abs(transition), 340), Color.White);
                spriteBatch.DrawString(Font3, "Exit", new Vector2(480 + 600 * Math.Abs(transition), 400), Color.White);
                    
            }
            else if (gamestate == 2)
            {
                // Reused for every medal on the page. It holds the latest medalAwarded result,
                // which is used as an index into the medal texture array.
                int medalint = 0;
                spriteBatch.Draw(menuboard, new Vector2(400 + 600 * Math.Abs(transition), 0), Color.White);

                // This screen uses a base of 55 rather than 95. With menuselection 1 the pointer
                // sits at 115, next to "Return" at 120.
                if (transition == 0)
                    spriteBatch.Draw(pointer, new Vector2(430 + 600 * Math.Abs(transition), 55 + menuselection * 60), Color.White);

                
                
                spriteBatch.DrawString(Font3, "Return", new Vector2(480 + 600 * Math.Abs(transition), 120 + 0), Color.White);
                
                  // recordswitch is printed as the page number. Only values 1, 2 and 3 have a
                  // branch below, so any other value shows just the header, page line and game
                  // total.
                  spriteBatch.DrawString(Font3, "Page " +Convert.ToString(recordswitch) + "/3", new Vector2(480 + 600 * Math.Abs(transition), 160), Color.White);

                 spriteBatch.DrawString(Font3, "Game Total:", new Vector2(465 + 600 * Math.Abs(transition), 220), Color.Yellow);
                    // The completion percentage from percentcomplete() is converted with
                    // Convert.ToString and shown on every page.
                    spriteBatch.DrawString(Font3, Convert.ToString(percentcomplete()) + "%", new Vector2(480 + 600 * Math.Abs(transition), 245), Color.Yellow);
                 // Page 1 shows the bail record on the right board and the Silverton and Steamboat
                 // courses on the left board.
                 if (recordswitch == 1)
                 {
                    //Longest Bail
                   
                        spriteBatch.DrawString(Font3, "Longest", new Vector2(460 + 600 * Math.Abs(transition), 300), Color.Yellow);
                        spriteBatch.DrawString(Font3, "Bail:", new Vector2(480 + 600 * Math.Abs(transition), 325), Color.Yellow);
                        // The same index goes to drawProgress and medalAwarded for each record.
                        // Indices 0–5 pair with courses L1–L6 (index = L-number minus one), and 6,
                        // 7 and 8 pair with bailtime, jumptime and topspeed.
                        drawProgress(new Vector2(460 + 600 * Math.Abs(transition), 360),6);
                        
                        spriteBatch.DrawString(Font3, "Medal:", new Vector2(460 + 600 * Math.Abs(transition), 430), Color.DarkRed);
                        // medalAwarded turns the stored bail value into an index into the medal
                        // array.
                        medalint = medalAwarded(6, gameData.bailtime);
                        spriteBatch.Draw(medal[medalint], new Vector2(560 + 600 * Math.Abs(transition), 410), Color.White);

                    // The left board is the same texture mirrored with FlipHorizontally. Its x is
                    // 0 minus 600 * |transition|, so it slides left while the right board slides
                    // right.
                    spriteBatch.Draw(menuboard, new Vector2(0 - 600 * Math.Abs(transition), 0), null, Color.White, 0, new Vector2(0,0), 1, SpriteEffects.FlipHorizontally, 1);

                        // Left-board text starts at x 160 and uses the negative offset so it moves
                        // with the mirrored board.
                        spriteBatch.DrawString(Font3, "Silverton", new Vector2(160 - 600 * Math.Abs(transition), 100), Color.Yellow);
                        spriteBatch.DrawString(Font3, "Best Time:", new Vector2(160 - 600 * Math.Abs(transition), 140), Color.Navy);
                        drawProgress(new Vector2(160 - 600 * Math.Abs(transition), 160), 0);
                        spriteBatch.DrawString(Font3, "Medal:", new Vector2(160 - 600 * Math.Abs(transition), 230), Color.DarkRed);
                        // Course index 0 is paired with gameData.L1.
                        medalint = medalAwarded(0, gameData.L1);
                        spriteBatch.Draw(medal[medalint], new Vector2(260 - 600 * Math.Abs(transition), 210), Color.White);

                        spriteBatch.DrawString(Font3, "Steamboat", new Vector2(160 - 600 * Math.Abs(transition), 300), Color.Yellow);
                        spriteBatch.DrawString(Font3, "Best Time:", new Vector2(160 - 600 * Math.Abs(transition), 340), Color.Navy);
                        drawProgress(new Vector2(160 - 600 * Math.Abs(transition), 360),1);

                        spriteBatch.DrawString(Font3, "Medal:", new Vector2(160 - 600 * Math.Abs(transition), 430), Color.DarkRed);
                        // Course index 1 is paired with gameData.L2.
                        medalint = medalAwarded(1, gameData.L2);
                        spriteBatch.Draw(medal[medalint], new Vector2(260 - 600 * Math.Abs(transition), 410), Color.White);
                 }
                 else if (recordswitch == 2)
                 {
                     //Longest Jump
                   
                        spriteBatch.DrawString(Font3, "Longest", new Vector2(460 + 600 * Math.Abs(transition), 300), Color.Yellow);
                        // Page 2 swaps the right-board record to the longest jump. It keeps the
                        // same layout as the bail record on page 1.
                        spriteBatch.DrawString(Font3, "Jump:", new Vector2(480 + 600 * Math.Abs(transition), 325), Color.Yellow);
                        drawProgress(new Vector2(460 + 600 * Math.Abs(transition), 360),7);
                       
                        spriteBatch.DrawString(Font3, "Medal:", new Vector2(460 + 600 * Math.Abs(transition), 430), Color.DarkRed);
                        // The jump record uses index 7 with gameData.jumptime.
                        medalint = medalAwarded(7, gameData.jumptime);
                        spriteBatch.Draw(medal[medalint], new Vector2(560 + 600 * Math.Abs(transition), 410), Color.White);

                        
                     
                        // Each page draws its own mirrored left board, so only one left board is
                        // drawn per frame.
                        spriteBatch.Draw(menuboard, new Vector2(0 - 600 * Math.Abs(transition), 0), null, Color.White, 0, new Vector2(0,0), 1, SpriteEffects.FlipHorizontally, 1);

                        spriteBatch.DrawString(Font3, "Aspen", new Vector2(160 - 600 * Math.Abs(transition), 100), Color.Yellow);
                        spriteBatch.DrawString(Font3, "Best Time:", new Vector2(160 - 600 * Math.Abs(transition), 140), Color.Navy);
                        // Page 2 shows L4 and L5, not L3. Courses are not listed in L order across
                        // the pages: page 3 holds L3 and L6.
                        drawProgress(new Vector2(160 - 600 * Math.Abs(transition), 160),3);

                        spriteBatch.DrawString(Font3, "Medal:", new Vector2(160 - 600 * Math.Abs(transition), 230), Color.DarkRed);
                        // Index 3 is paired with gameData.L4 for Aspen.
                        medalint = medalAwarded(3, gameData.L4);
                        spriteBatch.Draw(medal[medalint], new Vector2(260 - 600 * Math.Abs(transition), 210), Color.White);

                        spriteBatch.DrawString(Font3, "Vail", new Vector2(160 - 600 * Math.Abs(transition), 300), Color.Yellow);
                        spriteBatch.DrawString(Font3, "Best Time:", new Vector2(160 - 600 * Math.Abs(transition), 340), Color.Navy);
                        drawProgress(new Vector2(160 - 600 * Math.Abs(transition), 360),4);

                        spriteBatch.DrawString(Font3, "Medal:", new Vector2(160 - 600 * Math.Abs(transition), 430), Color.DarkRed);
                        // Index 4 is paired with gameData.L5 for Vail.
                        medalint = medalAwarded(4, gameData.L5);
                        spriteBatch.Draw(medal[medalint], new Vector2(260 - 600 * Math.Abs(transition), 410), Color.White);
                 }
                 else if (recordswitch == 3)
                 {
                     //Top Speed
                   
                        spriteBatch.DrawString(Font3, "Top Speed", new Vector2(460 + 600 * Math.Abs(transition), 300), Color.Yellow);
                        
                        // The top-speed label fits on one line, but its progress bar stays at y
                        // 360 to match the other pages.
                        drawProgress(new Vector2(460 + 600 * Math.Abs(transition), 360),8);
                      
                        spriteBatch.DrawString(Font3, "Medal:", new Vector2(460 + 600 * Math.Abs(transition), 430), Color.DarkRed);
                        // Index 8 is paired with gameData.topspeed.
                        medalint = medalAwarded(8, gameData.topspeed);
                        spriteBatch.Draw(medal[medalint], new Vector2(560 + 600 * Math.Abs(transition), 410), Color.White);
                    

                        spriteBatch.Draw(menuboard, new Vector2(0 - 600 * Math.Abs(transition), 0), null, Color.White, 0, new Vector2(0,0), 1, SpriteEffects.FlipHorizontally, 1);

                        spriteBatch.DrawString(Font3, "Breckenridge", new Vector2(160 - 600 * Math.Abs(transition), 100), Color.Yellow);
                        spriteBatch.DrawString(Font3, "Best Time:", new Vector2(160 - 600 * Math.Abs(transition), 140), Color.Navy);
                        drawProgress(new Vector2(160 - 600 * Math.Abs(transition), 160), 2);

                        spriteBatch.DrawString(Font3, "Medal:", new Vector2(160 - 600 * Math.Abs(transition), 230), Color.DarkRed);
                        // Index 2 is paired with gameData.L3 for Breckenridge.
                        medalint = medalAwarded(2, gameData.L3);
                        spriteBatch.Draw(medal[medalint], new Vector2(260 - 600 * Math.Abs(transition), 210), Color.White);

                        spriteBatch.DrawString(Font3, "Telluride", new Vector2(160 - 600 * Math.Abs(transition), 300), Color.Yellow);
                        spriteBatch.DrawString(Font3, "Best Time:", new Vector2(160 - 600 * Math.Abs(transition), 340), Color.Navy);
                        drawProgress(new Vector2(160 - 600 * Math.Abs(transition), 360),5);

                        spriteBatch.DrawString(Font3, "Medal:", new Vector2(160 - 600 * Math.Abs(transition), 430), Color.DarkRed);
                        // Index 5 is paired with gameData.L6 for Telluride.
                        medalint = medalAwarded(5, gameData.L6);
                        spriteBatch.Draw(medal[medalint], new Vector2(260 - 600 * Math.Abs(transition), 410), Color.White);
                 }
            }
            else if (gamestate == 3)
            {
                    // Options screen. Here the title image is drawn before the board, so the board
                    // overlaps it; the main menu uses the opposite order.
                    spriteBatch.Draw(murder, new Vector2(250, 200), null, Color.White, 0, new Vector2(400, 300), .6f, SpriteEffects.None, 1);
                    spriteBatch.Draw(menuboard, new Vector2(400 + 600 * Math.Abs(transition), 0), Color.White);

                    if (transition == 0)
                        spriteBatch.Draw(pointer, new Vector2(430 + 600 * Math.Abs(transition), 95 + menuselection * 60), Color.White);

                    
                    // There are six rows from 160 to 460, so the pointer formula reaches "Return"
                    // at menuselection 6 (95 + 360 = 455).
                    spriteBatch.DrawString(Font3, "Controls" , new Vector2(480 + 600 * Math.Abs(transition), 160), Color.White);
                    
                        // The sound row's text is chosen from soundOn each frame, so toggling the
                        // flag updates the label on the next draw.
                        if (soundOn == true)
                        {
                            spriteBatch.DrawString(Font3, "Sound: On", new Vector2(480 + 600 * Math.Abs(transition), 220), Color.White);
                        }
                        else
                        {
                            spriteBatch.DrawString(Font3, "Sound: Off", new Vector2(480 + 600 * Math.Abs(transition), 220), Color.White);
                        }
                        // The rumble row works the same way from rumbleOn, at y 280.
                        if (rumbleOn == true)
                        {
                            spriteBatch.DrawString(Font3, "Rumble: On", new Vector2(480 + 600 * Math.Abs(transition), 280), Color.White);
                        }
                        else
                        {
                            spriteBatch.DrawString(Font3, "Rumble: Off", new Vector2(480 + 600 * Math.Abs(transition), 280), Color.White);
                        }
                        spriteBatch.DrawString(Font3, "Dedication", new Vector2(480 + 600 * Math.Abs(transition), 340), Color.White);
                        spriteBatch.DrawString(Font3, "Credits", new Vector2(480 + 600 * Math.Abs(transition), 400), Color.White);
                        spriteBatch.DrawString(Font3, "Return", new Vector2(480 + 600 * Math.Abs(transition), 460), Color.White);
            }
                else if (gamestate == 4)
                //dedication
                {
                    // The origin equals the position at scale 1, so the image's top-left corner
                    // ends up at screen (0,0).
                    spriteBatch.Draw(cdh, new Vector2(400, 300), null, Color.White, 0, new Vector2(400, 300), 1f, SpriteEffects.None, 1);
                }
                else if (gamestate == 5)
                //pause
                {
                    // Pause screen. "Purchase" is listed whether or not the game is in trial mode.
                    spriteBatch.Draw(murder, new Vector2(250, 200), null, Color.White, 0, new Vector2(400, 300), .6f, SpriteEffects.None, 1);
                    spriteBatch.Draw(menuboard, new Vector2(400 + 600 * Math.Abs(transition), 0), Color.White);

                    if (transition == 0)
                        spriteBatch.Draw(pointer, new Vector2(430 + 600 * Math.Abs(transition), 95 + menuselection * 60), Color.White);

                    spriteBatch.DrawString(Font3, "Exit Game", new Vector2(480 + 600 * Math.Abs(transition), 160), Color.White);
                    spriteBatch.DrawString(Font3, "Continue", new Vector2(480 + 600 * Math.Abs(transition), 220), Color.White);
                    
                    
                        spriteBatch.DrawString(Font3, "Purchase", new Vector2(480 + 600 * Math.Abs(transition), 280), Color.White);
                }
                else if (gamestate == 6)
                {
                    // This screen matches the pause layout but has only the "Exit Game" and
                    // "Continue" rows.
                    spriteBatch.Draw(murder, new Vector2(250, 200), null, Color.White, 0, new Vector2(400, 300), .6f, SpriteEffects.None, 1);
                    spriteBatch.Draw(menuboard, new Vector2(400 + 600 * Math.Abs(transition), 0), Color.White);

                    if (transition == 0)
                        spriteBatch.Draw(pointer, new Vector2(430 + 600 * Math.Abs(transition), 95 + menuselection * 60), Color.White);

                    spriteBatch.DrawString(Font3, "Exit Game", new Vector2(480 + 600 * Math.Abs(transition), 160), Color.White);
                    spriteBatch.DrawString(Font3, "Continue", new Vector2(480 + 600 * Math.Abs(transition), 220), Color.White);
                }
                else if (gamestate == 7)
                //controls page
                {
                    // The controls image is stretched to the current viewport size.
                    spriteBatch.Draw(controls, new Rectangle(0, 0, graphics.GraphicsDevice.Viewport.Width, graphics.GraphicsDevice.Viewport.Height), Color.White);
                }
                else if (gamestate == 8)
                //level select
                {
                    // While loading is set, the load screen replaces the level-select view. Both
                    // are drawn inside the sprite batch opened above.
                    if (loading)
                        drawLoadscreen();
                    else
                        drawLevelSelect(gameTime);
                }
                else if (gamestate == 9)
                //player select
                {
                    // Player select: Player 2 goes on the right board and Player 1 on the mirrored
                    // left board.
                    spriteBatch.Draw(menuboard, new Vector2(400 + 600 * Math.Abs(transition), 0), Color.White);
                    spriteBatch.DrawString(Font3, "Player 2", new Vector2(460 + 600 * Math.Abs(transition), 100), Color.White);

                    spriteBatch.Draw(menuboard, new Vector2(0 - 600 * Math.Abs(transition), 0), null, Color.White, 0, new Vector2(0,0), 1, SpriteEffects.FlipHorizontally, 1);
                    spriteBatch.DrawString(Font3, "Player 1", new Vector2(210 - 600 * Math.Abs(transition), 100), Color.White);
                    

                    // Both sleds are reset with two zero vectors on every frame this screen is
                    // drawn, not just once on entry.
                    SLED.reset(Vector3.Zero, Vector3.Zero);
                    SLED2.reset(Vector3.Zero, Vector3.Zero);

                    // Reading the gamertag for controllingPlayer can fail when no profile is
                    // available at that index. The catch shows a log-in prompt instead and writes
                    // a console message.
                    try
                    {
                        spriteBatch.DrawString(Font3, Gamer.SignedInGamers[controllingPlayer].Gamertag, new Vector2(155 - 600 * Math.Abs(transition), 450), Color.White);
                    }
                    catch
                    {
                        spriteBatch.DrawString(Font3, "Please Log In", new Vector2(155 - 600 * Math.Abs(transition), 450), Color.White);
                        Console.WriteLine("Exception in 5");

                    }
                    try
                    {
                        // The second gamertag is only looked up after player 2 has registered;
                        // until then "Press Start" is shown.
                        if (player2registered)
                        {
                            spriteBatch.DrawString(Font3, Gamer.SignedInGamers[controllingPlayer2].Gamertag, new Vector2(460 + 600 * Math.Abs(transition), 450), Color.White);
                        }
                        else
                            spriteBatch.DrawString(Font3, "Press Start", new Vector2(460 + 600 * Math.Abs(transition), 450), Color.White);
                    }
                    catch
                    {
                        // If the player-2 lookup throws, the code treats it as still signing in
                        // and does not end the frame.
                        spriteBatch.DrawString(Font3, "Logging in...", new Vector2(460 + 600 * Math.Abs(transition), 450), Color.White);
                        Console.WriteLine("Exception in 4");
                    }
                    // The shared batch is ended before drawPlayerSelect runs, so the two do not
                    // overlap.
                    spriteBatch.End();
                    try
                    {
                        // The player-select drawing happens only when the boards have finished
                        // sliding. Any exception from it is caught and logged, so the menu still
                        // draws.
                        if (transition == 0)
                            { drawPlayerSelect(); }
                    }
                    catch {
                        Console.WriteLine("Exception in 3");
                    }
                    // The batch is begun again so that the End after the state chain still has a
                    // matching Begin.
                    spriteBatch.Begin();
                }
                else if (gamestate == 10)
                //credits
                {
                    // The credits image is stretched to the viewport, like the controls page.
                    spriteBatch.Draw(credits, new Rectangle(0, 0, graphics.GraphicsDevice.Viewport.Width, graphics.GraphicsDevice.Viewport.Height), Color.White);
                }
                else if (gamestate == -1)
                {
                    // Log-in prompt screen. The board and the "Press A"/"Press B" text slide with
                    // the usual 600 * |transition| offset.
                    spriteBatch.Draw(menuboard, new Vector2(400 + 600 * Math.Abs(transition), 0), Color.White);
                    // The title image is drawn after the board here, at 50% scale instead of 60%.
                    spriteBatch.Draw(murder, new Vector2(250, 200), null, Color.White, 0, new Vector2(400, 300), .5f, SpriteEffects.None, 1);
                    spriteBatch.DrawString(Font3, "Press A", new Vector2(480 + 600 * Math.Abs(transition), 160), Color.White);
                    spriteBatch.DrawString(Font3, "to return", new Vector2(480 + 600 * Math.Abs(transition), 200), Color.White);
                    spriteBatch.DrawString(Font3, "Press B", new Vector2(480 + 600 * Math.Abs(transition), 340), Color.White);
                    spriteBatch.DrawString(Font3, "to log in", new Vector2(480 + 600 * Math.Abs(transition), 380), Color.White);
                    // This text uses 720 times negative transition rather than the absolute value,
                    // so its direction follows the sign. For example, transition -1 moves it to x
                    // 800, while +1 moves it to x -640.
                    spriteBatch.DrawString(Font3, "Please log in with", new Vector2(80 + 720 * -transition, 360), Color.Black);
                    spriteBatch.DrawString(Font3, "a profile with Xbox Live", new Vector2(60 + 720 * -transition, 400), Color.Black);
                    spriteBatch.DrawString(Font3, "purchase privileges", new Vector2(80 + 720 * -transition, 440), Color.Black);
                }

            // Closes the batch for every gamestate, including states with no branch, which draw
            // nothing but the hill.
            spriteBatch.End();
            // SpriteBatch in this XNA version turns depth buffering off while it draws. It is
            // switched back on so that later 3D drawing is depth-tested again.
            GraphicsDevice.RenderState.DepthBufferEnable = true;
        }
    }
}
