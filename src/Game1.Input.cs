/*
 * Turns gamepad and keyboard presses into menu moves, race controls, restarts and the pause menu.
 * Most menu input compares this frame's state (PAD, KEYS) with the last frame's (LASTPAD,
 * LASTKEYS), so a held button acts once. AcceptMenuInput moves menuselection and calls Select or
 * Back. Those mostly write nextgamestate rather than gamestate, and they return menuselection to
 * 1. Picking a hill in Select resets each sled's run flags and requests state 20, and loadHill
 * loads a heightmap, sets the hill start and puts both sleds on it through resetSled. During a
 * run, acceptSledControl steers and boosts each sled, AcceptSkippingInput restarts or leaves, and
 * acceptPauseInput drives pauseSelect through pauseSelection.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.GamerServices;
using System.IO.IsolatedStorage;
namespace Sledder
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
/// <summary>
/// Handles a back press in any menu. It plays the select sound when sound is on, picks the state to
/// return to, and ends by putting menuselection on 1. States 2, 3, 5, 6, 8 and 9 lead back to 1,
/// the title; 4, 7 and 10 lead back to 3, the options. For -1 it changes no state and only opens
/// the sign-in guide. On state 0 or 1 nothing but the sound and the menuselection reset happens.
/// </summary>
protected void Back()
        {
            if (soundOn)
            {
                select.Play();
            }
            if (gamestate == -1)
            {
                // Asks the guide for sign-in with one player pane, limited to online profiles;
                // gamestate stays -1, so the same screen remains after the guide closes.
                Guide.ShowSignIn(1, true);
            }
            if (gamestate == 2)
            {
                nextgamestate = 1;
            }
            if (gamestate == 3)
            {
                nextgamestate = 1;
            }
            // Leaving the credits swaps the credits song back to the theme, undoing what Select
            // does on options entry 4; both calls are skipped when sound is off.
            if (gamestate == 4)
            {
                nextgamestate = 3;
                if (soundOn)
                {
                    theme.Play();
                    serrasong.Stop();
                }
            }
            else
            {
                // Reached for every state but 4, so 5 and 6 (the pause menus, going by Select's
                // labels) both return to the title.
                if (gamestate == 5)
                {
                    nextgamestate = 1;
                }
                else
                {
                    if (gamestate == 6)
                    {
                        nextgamestate = 1;
                    }
                }
            }
                
                       
                
            // These checks run after the chain above but match none of its states, so their order
            // with it doesn't matter.
            if (gamestate == 8)
            {
                nextgamestate = 1;
            }
            if (gamestate == 7)
            {
                nextgamestate = 3;
            }
            if (gamestate == 9)
            {
                nextgamestate = 1;
            }
            if (gamestate == 10)
            {
                nextgamestate = 3;
            }
            // Runs for every state, so even a back press on the title moves the highlight back to
            // the first entry.
            menuselection = 1;
        }
        /// <summary>
        /// Acts on a confirm press. The nested if/else on gamestate lets exactly one state's branch
        /// run per call, and most branches set nextgamestate and return menuselection to 1. For
        /// example, on the title (1) with menuselection 2 it requests state 9, sets players to 2
        /// and clears player2registered. On the options (3) with menuselection 2 it only toggles
        /// sound and stays put.
        /// </summary>
        protected void Select()
        {
            if (gamestate == -1)
            {
                // From state -1, the screen showShowPurchase sends to, a confirm returns to the
                // title.
                nextgamestate = 1;
            }
            else
            {
                if (gamestate == 0)
                {
                    // Outside trial mode, the press on state 0 also starts picking a storage
                    // device and sets up an avatar renderer; in trial mode both are skipped and
                    // only the move to the title happens.
                    if (Guide.IsTrialMode == false)
                    {
                        if (Gamer.SignedInGamers[controllingPlayer] != null)
                        {
                            // The selector call returns at once; result keeps its async handle and
                            // waitingOnDevice marks the choice as pending. A player who isn't
                            // signed in gets no selector.
                            result = Guide.BeginShowStorageDeviceSelector(controllingPlayer, null, null);
                            waitingOnDevice = true;
                        }
                        // Takes the avatar of the signed-in gamer whose PlayerIndex is the
                        // controlling player. If none matches, avatarRenderer keeps whatever it
                        // held before.
                        foreach (SignedInGamer player in Gamer.SignedInGamers)
                        {
                            if (player.PlayerIndex == controllingPlayer)
                            {
                                avatarRenderer = new AvatarRenderer(player.Avatar);
                                break;
                            }
                        }
                        // When no avatar was found and none existed from before, a random
                        // description is used, so outside trial mode avatarRenderer is never null
                        // after this block.
                        if (avatarRenderer == null)
                        {
                            AvatarDescription description = AvatarDescription.CreateRandom();
                            avatarRenderer = new AvatarRenderer(description);
                        }
                    }
                    
                    
                    // Runs in trial mode too, so a Start or Enter press on state 0 always ends on
                    // the title with its first entry highlighted.
                    nextgamestate = 1; menuselection = 1;
                
                }
                else
                {
                    // Title entries: 1 one-player hill select (8), 2 two-player setup (9), 3
                    // records (2), 4 options (3), 5 the pause screen, state 5 outside trial mode
                    // and 6 in it. Any other menuselection only plays the sound.
                    if (gamestate == 1)//title
                    {
                        if (soundOn) { select.Play(); }
                        if (menuselection == 1)
                        {
                            nextgamestate = 8;
                            menuselection = 1;
                            // A solo game; the hill select later checks players == 2 to decide
                            // whether SLED2's run flags are cleared too.
                            players = 1;
                        }
                        else
                            if (menuselection == 2)
                            {
                                nextgamestate = 9;
                                players = 2;
                                menuselection = 1;
                                // Cleared so that Select on state 9 won't pass on to the hill
                                // select until a second player registers again.
                                player2registered = false;
                            }
                            else
                                if (menuselection == 3)
                                {
                                    // The records screen opens on the first of its three
                                    // recordswitch values, which AcceptMenuInput cycles from 1 to
                                    // 3.
                                    recordswitch = 1;
                                    nextgamestate = 2;
                                    menuselection = 1;
                                }
                                else
                                    if (menuselection == 4)
                                    {
                                        nextgamestate = 3;
                                        menuselection = 1;
                                    }
                                    else
                                        if (menuselection == 5)
                                        {
                                            if (Guide.IsTrialMode == false)
                                            {
                                                nextgamestate = 5;
                                                menuselection = 1;
                                            }
                                            else
                                            {
                                                nextgamestate = 6;
                                                menuselection = 1;
                                            }
                                        }
                    }
                    else
                    {
                        if (gamestate == 2)//records
                        {if (soundOn) { select.Play(); }
                            // Any confirm on the records screen returns to the title.
                            nextgamestate = 1; menuselection = 1;
                        }
                        else
                        {
                            if (gamestate == 3)//options
                            {
                                // Options entries: 1 opens state 7, 2 toggles sound, 3 toggles
                                // rumble, 4 the credits, 5 the rules (10), 6 back to the title.
                                // Entries 2 and 3 stay on the options screen.
                                if (soundOn) { select.Play(); }
                                if (menuselection == 1)
                                    nextgamestate = 7;

                                if (menuselection == 2)
                                {
                                    // The theme starts or stops right away, so the music follows
                                    // the new setting; the select sound above was played under the
                                    // old setting.
                                    soundOn = !soundOn;
                                    if (soundOn)
                                    {
                                        theme.Play(); 
                                    }
                                    else
                                    {
                                        theme.Stop();
                                    }
                                }

                                if (menuselection == 3)     //rumble
                                    this.rumbleOn = !this.rumbleOn;

                                if (menuselection == 4)     //credits
                                {
                                    // The theme gives way to serrasong only with sound on; Back or
                                    // Select on the credits swaps them back.
                                    nextgamestate = 4;
                                    if (soundOn)
                                    {
                                        theme.Stop();
                                        serrasong.Play();
                                    }
                                 
                                }

                                if (menuselection == 5)      //rules                            
                                    nextgamestate = 10;

                                if (menuselection == 6)
                                {
                                    // Returns to the title with entry 4, options, highlighted, the
                                    // entry that led here.
                                    nextgamestate = 1; menuselection = 4;
                                }
                            }
                            else
                            {
                                if (gamestate == 4)//credits
                                {
                                    // A confirm on the credits goes straight to the title, while
                                    // Back goes to the options; with sound on, both restore the
                                    // theme.
                                    if (soundOn)
                                    {
                                        select.Play();
                  
                                        theme.Play();
                                        serrasong.Stop();
                                    }
                                    nextgamestate = 1;
                                }
                                else
                                {
                                    if (gamestate == 5)//pause
                                    {
                                        // Pause screen (5): entry 1 ends the game, 2 returns to
                                        // the title, 3 opens the purchase flow. Entries 1 and 3
                                        // play no select sound.
                                        if (menuselection == 1)
                                        {
                                            // Exit ends the game loop, so no state change is set
                                            // on this path.
                                            this.Exit();
                                        }
                                        else
                                        {
                                            if (menuselection == 2)
                                            {
                                                if (soundOn)
                                                {
                                                    select.Play();
                                                }
                                                nextgamestate = 1; menuselection = 1;
                                            }
                                            else
                                            {
                                                if (menuselection == 3)
                                                {
                                                    showPurchase();
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The trial pause screen (6) has only exit and return to
                                        // title; a confirm on entry 3 does nothing here.
                                        if (gamestate == 6)//pause trial
                                        {
                                            if (menuselection == 1)
                                            {
                                                this.Exit();
                                            }
                                            else
                                            {
                                                if (menuselection == 2)
                                                {
                                                    if (soundOn)
                                                    {
                                                        select.Play();
                                                    }
                                                    nextgamestate = 1; menuselection = 1;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (gamestate == 7)
                                            {
                                                if (soundOn) { select.Play(); }
                                                // A confirm on state 7 returns to the options with
                                                // the first entry highlighted.
                                                nextgamestate = 3; 
                                                menuselection = 1;

                                            }
                                            else
                                            {
                                                if (gamestate == 8)//1 player
                                                {
                                                    // Trial mode sends hill entries 3 and above to the
                                                    // purchase flow before any unlock check. For
                                                    // example, in trial mode entry 2 still goes through
                                                    // the unlock checks below.
                                                    if (Guide.IsTrialMode && menuselection >= 3)
                                                    {
                                                        showPurchase();
                                                    }
                                                    else
                                                    {
                                                        // A run starts only when both the chosen conditions
                                                        // and the highlighted hill are unlocked; otherwise
                                                        // the noway sound plays and the state stays on the
                                                        // hill select.
                                                        if (conditionIsUnlocked(conditions) && levelIsUnlocked(menuselection))
                                                        {
                                                            if (soundOn)
                                                            {
                                                                select.Play();
                                                            }
                                                            // Starting a run sets loading and requests state 20
                                                            // at levelStage 0. It clears the completion time and
                                                            // the crashed and completed flags so the last run's
                                                            // result doesn't carry over. SLED2's flags are
                                                            // cleared only in a two-player game.
                                                            loading = true;
                                                            nextgamestate = 20; levelStage = 0;
                                                            SLED.completionTime = 0;
                                                            SLED.crashed = false;
                                                            SLED.completed = false;
                                                            if (players == 2)
                                                            {
                                                                SLED2.completionTime = 0;
                                                                SLED2.crashed = false;
                                                                SLED2.completed = false;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (soundOn)
                                                                noway.Play();
                                                        }
                                                    }
                                                    
                                                }
                                                else
                                                {
                                                    if (gamestate == 9)//2 player
                                                    {
                                                        if (soundOn) { select.Play(); }
                                                        
                                                        // The confirm sound always plays, but the move to
                                                        // the hill select waits for player2registered.
                                                        // players stays 2, so the hill select also clears
                                                        // SLED2's run flags.
                                                        if (player2registered == true)
                                                        {
                                                            nextgamestate = 8; 
                                                            menuselection = 1;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (gamestate == 10)//rules
                                                        {
                                                            if (soundOn) { select.Play(); }
                                                            // A confirm on the rules returns to the options,
                                                            // without resetting menuselection.
                                                            nextgamestate = 3; 
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the marketplace only when no guide is already showing and the controlling player
        /// is signed in with purchase rights, then requests the title. A player who isn't signed
        /// in, or who lacks the right, is sent to state -1, where Back shows the sign-in. While a
        /// guide is visible, nothing changes, so repeated presses don't stack guides.
        /// </summary>
        public void showPurchase()
        {
            if (Guide.IsVisible == false)
            {
                if (Gamer.SignedInGamers[controllingPlayer] != null)
                {
                    if (Gamer.SignedInGamers[controllingPlayer].Privileges.AllowPurchaseContent)
                    {
                        Guide.ShowMarketplace(controllingPlayer);
                        nextgamestate = 1;
                    }
                    else
                    {
                        nextgamestate = -1;
                    }
                }
                else
                {
                    nextgamestate = -1;
                }
            }
        }

        /// <summary>
        /// Carries out the pause entry that acceptPauseInput keeps in 0..3 and calls this for on a
        /// select press.
        /// </summary>
        protected void pauseSelect()
        {
            if (pauseSelection == 0)//resume
            {
                // Reached from the pause menu, where paused is true, so the toggle resumes the
                // run.
                paused = !paused;
            }
            else if (pauseSelection == 1)//instructions
            {
                // The game stays paused; picking this entry again hides the instructions.
                showInstructions = !showInstructions;
            }
            else if (pauseSelection == 2)//reset
            {
                // Reset: saveBailtime runs before the sleds are reset, while the abandoned run's
                // state is still there. levelStage 1 with leveltime 5 is the same pair the Start
                // and Enter restarts in AcceptSkippingInput use. SLED2 is reset only in a
                // two-player game.
                saveBailtime();
                levelStage = 1;
                leveltime = 5; paused = false;
                resetSled(SLED);if (players == 2) { resetSled(SLED2); }
            }
            else if (pauseSelection == 3)//quit
            {
                // Quit sets gamestate as well as nextgamestate to 8, unlike the menu paths that
                // set only nextgamestate. pauseSelection goes back to 0, the same value
                // acceptSledControl sets on pausing. Both sleds' crash flags and times are cleared
                // whatever players is.
                saveBailtime();
                levelStage = 0; leveltime = 0; pauseSelection=0;
                nextgamestate = 8; gamestate = 8; transition = -1; paused = false;
                SLED.completionTime = 0;
                SLED.crashed = false;
                SLED2.completionTime = 0;
                SLED2.crashed = false;
            }
        }

        /// <summary>
        /// Loads the heightmap for hillNum 0 to 5 and sets HILL's start point and start rotation;
        /// for example, 1 loads "heightmap2" with start (110, 190, -117) and a rotation of -π/2
        /// about Y. Any other number loads nothing and keeps the previous hill, but the timers and
        /// both sleds are still reset and state 20 is still requested.
        /// </summary>
        public void loadHill(int hillNum)
        {
            updateLighting();

            
            
            
            if (hillNum == 0)
            {
                // resetSled replaces the Y of the start point with getlocalheight at its X and Z,
                // so only the X and Z given here decide where the sleds are placed.
                LoadVertices("heightmap");
                HILL.reset(new Vector3(93, 144, -73), new Vector3(0,MathHelper.Pi,0),hillNum); 
            }
            else
            {
                if (hillNum == 1)
                {
                    
                    LoadVertices("heightmap2");
                    HILL.reset(new Vector3(110, 190, -117), new Vector3(0, -MathHelper.PiOver2, 0), hillNum);  
                }
                else
                {
                    if (hillNum == 2)
                    {
                        
                        LoadVertices("heightmap3");
                        HILL.reset(new Vector3(62, 190, -297), new Vector3(0, 0, 0), hillNum); 
                    }
                    else
                    {
                        if (hillNum == 3)
                        {
                            
                            LoadVertices("heightmap4");
                            HILL.reset(new Vector3(93, 144, -447), new Vector3(0, 0, 0), hillNum); 
                        }
                        else
                        {
                            if (hillNum == 4)
                            {
                               
                                LoadVertices("heightmap5");
                                HILL.reset(new Vector3(110, 190, -387), new Vector3(0, -MathHelper.PiOver2, 0), hillNum);
                            }
                            else
                            {
                                if (hillNum == 5)
                                {
                                    
                                    LoadVertices("heightmap6");
                                    HILL.reset(new Vector3(66, 190, -215), new Vector3(0, MathHelper.Pi, 0), hillNum); 
                                }
                            }
                        }
                    }
                }
            }
            // These run after HILL.reset, because resetSled reads HILL.startpoint and
            // HILL.startrotation and must see the new hill.
            leveltime = 0;
            levelStage = 0;
            // Both sleds are reset even in a one-player game, so SLED2 always sits beside SLED at
            // the new start.
            resetSled(SLED);
            resetSled(SLED2);
            nextgamestate = 20;

            
        }

        /// <summary>
        /// Puts a sled back at the loaded hill's start for a new run, as the keyboard Escape path
        /// of AcceptSkippingInput does for both sleds: SLED on the start point, SLED2 six units to
        /// its side. The rider is back on the sled, and the run's top speed is measured against
        /// the stored record again.
        /// </summary>
        public void resetSled(sled s)
        {
            // Clears all ten checkpoint flags before createCPdots rebuilds the sled's checkpoint
            // dots from them.
            for (int i = 0; i < 10; i++) { s.checkpointCleared[i] = false; }
            createCPdots(s);
            // The height is sampled at the start point cast to int, which truncates toward zero;
            // for example, a start at (93.6, _, -73.2) samples (93, -73).
            Vector3 start = new Vector3(HILL.startpoint.X, getlocalheight((int)HILL.startpoint.X, (int)HILL.startpoint.Z), HILL.startpoint.Z);
            // SLED2 is placed from SLED's current position and front, so SLED has to be reset
            // first, as loadHill and AcceptSkippingInput do. The cross product of front and the Y
            // axis is level and sideways, and normalizing it makes the offset exactly 6 units.
            if (s == SLED2)
            {
                Vector3 sideways = VCALC.crossProductRH(SLED.front, Vector3.UnitY);
                sideways.Normalize();
                start = SLED.position - (6 * sideways);
            }
            s.reset(start, HILL.startrotation);

            s.SLEDDER.midair = false;
            s.SLEDDER.velocity = Vector3.Zero;
            // The rider sits 2 units along the sled's up vector, the same offset acceptSledControl
            // keeps while the sled hasn't crashed.
            s.SLEDDER.position = s.position + 2 * s.up;
            switchAnimation(s, 5); //READY
            s.lasttopSpeed = gameData.topspeed;
            newtopspeed = false;
        }

        /// <summary>
        /// Handles restarting and leaving during a run, on the pads on Xbox and on the keyboard
        /// otherwise. Each action fires once per press, because it is tested against the last
        /// frame's state.
        /// </summary>
        public void AcceptSkippingInput()
        {
           
            // The whole method is skipped only when HUDpos isn't 1, levelStage is 3 and the game
            // is single-player. For example, with levelStage 3 solo and HUDpos 1, input is still
            // accepted.
            if (!((HUDpos != 1) && (levelStage == 3) && (players != 2)))
            {
                if(Xbox)
                {
                    // Start restarts: it stores the bail time, asks for a save if levelStage is 3,
                    // puts both sleds back at the start and sets levelStage 1 with leveltime 5.
                    if (((PAD.Buttons.Start == ButtonState.Pressed) && (LASTPAD.Buttons.Start == ButtonState.Released)))
                    {
                        saveBailtime();
                        if (levelStage == 3) { GameSaveRequested = true; }
                        resetSled(SLED);resetSled(SLED2);
                        levelStage = 1; leveltime = 5;
                    }
                    // saveBailtime runs on every Back press, but leaving for the hill select needs
                    // levelStage above 2; a save is requested only at stage 3.
                    if (((PAD.Buttons.Back == ButtonState.Pressed) && (LASTPAD.Buttons.Back == ButtonState.Released)))
                    {
                        saveBailtime();
                        if (levelStage > 2)
                        {
                            resetSled(SLED); resetSled(SLED2);
                            nextgamestate = 8;
                            if (levelStage == 3) { GameSaveRequested = true; }
                        }
                    }
                    // The second pad can restart or leave as well, but its presses neither call
                    // saveBailtime nor request a save.
                    if (players == 2)
                    {
                        if (((PAD2.Buttons.Start == ButtonState.Pressed) && (LASTPAD2.Buttons.Start == ButtonState.Released)))
                        {
                            resetSled(SLED);resetSled(SLED2);
                            levelStage = 1; leveltime = 5;
                        }
                        if (((PAD2.Buttons.Back == ButtonState.Pressed) && (LASTPAD2.Buttons.Back == ButtonState.Released)))
                        {
                            if (levelStage > 2)
                            {
                                resetSled(SLED);resetSled(SLED2);
                                nextgamestate = 8;
                            }
                        }
                    }

                }
                else
                {
                    // Reads a fresh keyboard state instead of KEYS; the edge test still compares
                    // it with LASTKEYS.
                    KeyboardState keys = Keyboard.GetState();
                    if (keys.IsKeyDown(Keys.Enter) && LASTKEYS.IsKeyUp(Keys.Enter))
                    {
                        saveBailtime();
                        if (levelStage == 3) { GameSaveRequested = true; }
                        resetSled(SLED); resetSled(SLED2);
                        levelStage = 1; leveltime = 5;
                    }
                    // saveBailtime runs on every Escape press, but the reset and the return to the
                    // hill select need levelStage above 2.
                    if (keys.IsKeyDown(Keys.Escape) && LASTKEYS.IsKeyUp(Keys.Escape))
                    {
                        saveBailtime();
                        if (levelStage > 2)
                        {
                            // This path resets the sleds inline rather than through resetSled. It
                            // rebuilds the checkpoints and places SLED on the start and SLED2 six
                            // units to its side, but it leaves the riders, their animation and
                            // lasttopSpeed as they were, and it requests no save.
                            for (int i = 0; i < 10; i++) { SLED.checkpointCleared[i] = false; SLED2.checkpointCleared[i] = false; }
                            createCPdots(SLED); createCPdots(SLED2);//for retry
                            float startheight = getlocalheight((int)HILL.startpoint.X, (int)HILL.startpoint.Z);
                            SLED.reset(new Vector3(HILL.startpoint.X, startheight, HILL.startpoint.Z), HILL.startrotation);

                            Vector3 sideways = VCALC.crossProductRH(SLED.front, Vector3.UnitY);
                            sideways.Normalize();
                            SLED2.reset(SLED.position - (6 * sideways), HILL.startrotation);

                            nextgamestate = 8;
                            
                            
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The rider's controls during the race: SLED on the keyboard or the first pad, SLED2 on
        /// the second pad. Left and Right lean the sled and turn it, Up or A boosts, and Escape or
        /// Start pauses.
        /// </summary>
        public void acceptSledControl(sled s)
        {
            float steer;
            bool boostHeld;
            bool pausePressed;
            // The keyboard drives only SLED, and only off Xbox; SLED2, and SLED on Xbox, read
            // their own pad.
            if (s == SLED && !Xbox)
            {
                steer = 0;
                // Holding both Left and Right cancels out to a steer of 0.
                if (KEYS.IsKeyDown(Keys.Left))
                    steer -= 1;
                if (KEYS.IsKeyDown(Keys.Right))
                    steer += 1;
                boostHeld = KEYS.IsKeyDown(Keys.Up);
                pausePressed = (KEYS.IsKeyDown(Keys.Escape)) && (LASTKEYS.IsKeyUp(Keys.Escape));
            }
            else
            {
                GamePadState pad = (s == SLED) ? PAD : PAD2;
                GamePadState lastpad = (s == SLED) ? LASTPAD : LASTPAD2;
                // The stick gives a steer between -1 and 1; the D-pad overrides it with full lock,
                // and when both D-pad sides are held, Right wins because it is checked last.
                steer = pad.ThumbSticks.Left.X;
                if (pad.DPad.Left == ButtonState.Pressed)
                    steer = -1;
                if (pad.DPad.Right == ButtonState.Pressed)
                    steer = 1;
                boostHeld = pad.Buttons.A == ButtonState.Pressed;
                pausePressed = ((pad.Buttons.Start == ButtonState.Pressed) && (lastpad.Buttons.Start == ButtonState.Released));
            }

            // The lean eases a fifth of the way to the input each frame, and the sled turns with
            // it: a negative yaw turns the front towards right.
            s.lasttilt = s.tilt;
            // Worked example: tilt 0 with steer 1 gives 0.2, then 0.36, then 0.488; at tilt 0.2
            // the turn is -0.006 radians for that frame.
            s.tilt = s.tilt + (steer - s.tilt) * .2f;
            float turn = -.03f * s.tilt;
            // Velocity and orientation turn by the same yaw, so the sled keeps moving the way it
            // now faces instead of sliding sideways.
            s.rotateVelocity(0, turn, 0, VCALC);
            s.rotate(0, turn, 0, VCALC);

            // A boost spends a quarter of the meter, pushing the sled along its front. While it
            // runs, boostdelay counts what it has spent; after it, boostdelay counts down the
            // seconds before the meter refills.
            if (boostHeld && !s.boosting && s.boost >= .25f)
            {
                // A boost can start only while none is running and at least .25 is in the meter;
                // with 0.2 left, holding boost does nothing. Starting doesn't wait for the
                // cooldown: it sets boostdelay to 0.
                s.boosting = true;
                s.boostdelay = 0;
            }
            if (s.boosting)
            {
                // Each call spends .25/30, so a boost lasts about 30 calls before boostdelay
                // reaches .25. It then becomes 2.0 and drops by .016 per call, which takes about
                // 125 calls. Refilling at .002 per call brings 0.75 back to 1 in another 125
                // calls.
                float spend = .25f / 30f;
                s.boost -= spend;
                s.boostdelay += spend;
                // Adds .004 along the sled's front each boosting call and sets Lrumble to .5.
                s.velocity = s.velocity + s.front * .004f;
                s.Lrumble = .5f;
                if (s.boostdelay >= .25f)
                {
                    s.boosting = false;
                    s.boostdelay = 2.0f;
                }
            }
            else if (s.boostdelay > 0)
            {
                s.boostdelay -= .016f;
            }
            else if (s.boost < 1)
            {
                // Math.Min holds the meter at 1, so a refill can't overshoot it.
                s.boost = Math.Min(1, s.boost + .002f);
            }

            // The first match wins: midair, then boosting, then the tilt bands. For example, tilt
            // 0.5 picks 1, tilt 0.8 picks 3, tilt -0.5 picks 2, and tilt 0.1 picks 0.
            if (s.midair)
                switchAnimation(s, 8); //FLOAT
            else if (s.boosting)
                switchAnimation(s, 6); //PUSH
            else if (s.tilt > .7f)
                switchAnimation(s, 3);
            else if (s.tilt > .2f)
                switchAnimation(s, 1);
            else if (s.tilt < -.7f)
                switchAnimation(s, 4);
            else if (s.tilt < -.2f)
                switchAnimation(s, 2);
            else
                switchAnimation(s, 0);

            // The rider sits on the sled until it bails.
            if (!s.crashed)
            {
                s.SLEDDER.position = s.position + 2 * s.up;
                s.SLEDDER.rotation = s.rotation;
            }

            // Pausing always opens the pause menu on entry 0, resume.
            if (pausePressed)
            {
                paused = true;
                pauseSelection = 0;
            }
        }

        /// <summary>
        /// The pause menu's input: Up and Down move through its four entries with wrapping, Enter
        /// or A picks one, and Escape, B or Start resumes. Each acts on the press.
        /// </summary>
        protected void acceptPauseInput()
        {
            bool up, down, select, resume;
            if (Xbox)
            {
                // The stick counts only on the frame it leaves exact zero, so holding it moves the
                // highlight once, like a held D-pad button.
                up = ((PAD.DPad.Up == ButtonState.Pressed) && (LASTPAD.DPad.Up == ButtonState.Released)) || ((PAD.ThumbSticks.Left.Y > 0) && (LASTPAD.ThumbSticks.Left.Y == 0));
                down = ((PAD.DPad.Down == ButtonState.Pressed) && (LASTPAD.DPad.Down == ButtonState.Released)) || ((PAD.ThumbSticks.Left.Y < 0) && (LASTPAD.ThumbSticks.Left.Y == 0));
                select = ((PAD.Buttons.A == ButtonState.Pressed) && (LASTPAD.Buttons.A == ButtonState.Released));
                // Start resumes on the pad, and Escape on the keyboard, the same button that
                // paused in acceptSledControl.
                resume = ((PAD.Buttons.B == ButtonState.Pressed) && (LASTPAD.Buttons.B == ButtonState.Released)) || ((PAD.Buttons.Start == ButtonState.Pressed) && (LASTPAD.Buttons.Start == ButtonState.Released));
            }
            else
            {
                up = (KEYS.IsKeyDown(Keys.Up)) && (LASTKEYS.IsKeyUp(Keys.Up));
                down = (KEYS.IsKeyDown(Keys.Down)) && (LASTKEYS.IsKeyUp(Keys.Down));
                select = (KEYS.IsKeyDown(Keys.Enter)) && (LASTKEYS.IsKeyUp(Keys.Enter));
                resume = (KEYS.IsKeyDown(Keys.Escape)) && (LASTKEYS.IsKeyUp(Keys.Escape));
            }

            // The highlight wraps both ways over 0..3; for example, Up from 0 gives 3 and Down
            // from 3 gives 0.
            if (up)
            {
                pauseSelection--;
                if (pauseSelection < 0)
                    pauseSelection = 3;
            }
            if (down)
            {
                pauseSelection++;
                if (pauseSelection > 3)
                    pauseSelection = 0;
            }
            // The select runs before the resume check, so a frame with both ends unpaused whatever
            // entry was picked.
            if (select)
                pauseSelect();
            if (resume)
                paused = false;
        }

        /// <summary>
        /// On the hill select, the weather becomes the highlighted hill's default.
        /// </summary>
        protected void setDefaultConditions()
        {
            // Only the hill select (8) takes default conditions; on other states the keyboard's Up
            // and Down call this without effect.
            if (gamestate == 8)
            {
                // D-pad Left may leave menuselection at 0 until the clamp at the end of
                // AcceptMenuInput raises it to 1, so 0 takes the first hill's default.
                conditions = defaultConditions[Math.Max(menuselection, 1) - 1];
            }
        }

        /// <summary>
        /// Reads menu input for every state below 20. State 0 waits for any of the four pads'
        /// Start, or for Enter or Escape, to pick the controlling player and the input type. Other
        /// menu states move menuselection and call Select or Back, with the hill select moving
        /// sideways and also cycling conditions, and the records screen cycling recordswitch.
        /// </summary>
        protected void AcceptMenuInput()
        {
            // Any exception in the body is written to the console and the rest of this frame's
            // menu input is dropped.
            try
            {
                if (gamestate == 0)
                {
                    // The lowest-numbered pad with Start held takes control; the break stops at
                    // the first one found.
                    for (PlayerIndex player = PlayerIndex.One; player <= PlayerIndex.Four; player++)
                    {
                        if (GamePad.GetState(player).Buttons.Start == ButtonState.Pressed)
                        {
                            controllingPlayer = player;
                            SignedInGamer gamer = Gamer.SignedInGamers[controllingPlayer];
                            //We need to ensure that the signed in gamer is, in fact, signed in. This is partly for PC users.
                            //If we don't do this, the game will crash when we attempt to talk to the saving guide later.
                            if (gamer == null)
                            {
                                // Shows sign-in for one pane, allowing any profile. Select still
                                // runs this frame, and it opens the storage selector only for a
                                // signed-in player.
                                Guide.ShowSignIn(1, false);
                            }


                            // PAD is switched to the claimed player's pad before Select, so later
                            // edge tests compare against that pad.
                            LASTPAD = PAD;
                            PAD = GamePad.GetState(controllingPlayer);
                            Select(); Xbox = true;
                            break;
                        }
                    }
                    // On state 0 the keyboard checks held keys, not presses, and Escape wins over
                    // Enter. Back on state 0 only plays the sound and resets menuselection.
                    if (KEYS.IsKeyDown(Keys.Escape)) { Back(); }
                    else
                    {
                        if (KEYS.IsKeyDown(Keys.Enter))
                        { Select(); Xbox = false; }
                    }
                }
                else
                {
                    // Menu input is read for states 1 to 19 and for any state below 0; state 0 is
                    // handled above, and 20 and above take none.
                    if (((gamestate < 20) && (gamestate > 0)) || (gamestate < 0))
                    {


                        if (Xbox)
                        {
                            // Back and B both go back, and Start and A both confirm.
                            if (((PAD.Buttons.Back == ButtonState.Pressed) && (LASTPAD.Buttons.Back == ButtonState.Released)))
                                Back();
                            if (((PAD.Buttons.B == ButtonState.Pressed) && (LASTPAD.Buttons.B == ButtonState.Released)))
                                Back();
                            if (((PAD.Buttons.Start == ButtonState.Pressed) && (LASTPAD.Buttons.Start == ButtonState.Released)))
                                Select();
                            if (((PAD.Buttons.A == ButtonState.Pressed) && (LASTPAD.Buttons.A == ButtonState.Released)))
                                Select();

                            if (((PAD.Buttons.Y == ButtonState.Pressed) && (LASTPAD.Buttons.Y == ButtonState.Released)))
                            {
                                // Y starts a load from storage, only when savesDisabled is set
                                // outside trial mode. A signed-in player gets the storage selector
                                // with GameLoadRequested set, and anyone else gets the sign-in
                                // guide.
                                if ((savesDisabled == true)&&(!Guide.IsTrialMode))
                                {

                                    if (Gamer.SignedInGamers[controllingPlayer] != null)
                                    {


                                        result = Guide.BeginShowStorageDeviceSelector(controllingPlayer, null, null);
                                        GameLoadRequested = true;
                                        waitingOnDevice = true;
                                    }
                                    else { Guide.ShowSignIn(1, false); }
                                }
                            }

                            if (Guide.IsTrialMode == true)
                            {
                                // In trial mode, X opens the purchase flow from any menu.
                                if (((PAD.Buttons.X == ButtonState.Pressed) && (LASTPAD.Buttons.X == ButtonState.Released)))
                                {
                                    showPurchase();
                                }
                            }
                            
                            // The hill select moves sideways: the stick and the D-pad step
                            // menuselection through 1..selectionsOnMenu[8] with wrapping, and each
                            // step loads that hill's default conditions. The shoulder buttons then
                            // cycle conditions by hand.
                            if (gamestate == 8)//track select
                            {
                                // Stick steps count only when the last frame's X was exactly zero,
                                // so a held stick steps once.
                                if ((PAD.ThumbSticks.Left.X > 0) && (LASTPAD.ThumbSticks.Left.X == 0))
                                {
                                    if (menuselection < selectionsOnMenu[gamestate])
                                    {
                                        menuselection++;
                                    }
                                    else
                                    {
                                        if (menuselection == selectionsOnMenu[gamestate])
                                        {
                                            menuselection = 1;
                                        }
                                    }
                                    setDefaultConditions();
                                }
                                if ((PAD.ThumbSticks.Left.X < 0) && (LASTPAD.ThumbSticks.Left.X == 0))
                                {
                                    menuselection--;
                                    if (menuselection == 0)
                                    {
                                        menuselection = selectionsOnMenu[gamestate];
                                    }
                                    setDefaultConditions();
                                }
                                
                                if (((PAD.DPad.Right == ButtonState.Pressed) && (LASTPAD.DPad.Right == ButtonState.Released)))
                                {
                                    if (menuselection < selectionsOnMenu[gamestate])
                                    {
                                        menuselection++;
                                    }
                                    else
                                    {
                                        menuselection = 1;
                                    }
                                    setDefaultConditions();
                                }
                                if (((PAD.DPad.Left == ButtonState.Pressed) && (LASTPAD.DPad.Left == ButtonState.Released)))
                                {
                                    if (menuselection > 0)
                                    {
                                        menuselection--;
                                    }
                                    else
                                    {
                                        menuselection = selectionsOnMenu[gamestate];
                                    }
                                    setDefaultConditions();
                                }
                                if (((PAD.Buttons.RightShoulder == ButtonState.Pressed) && (LASTPAD.Buttons.RightShoulder == ButtonState.Released)))
                                {
                                    // RightShoulder steps conditions forward and wraps past NIGHT
                                    // to DAY; LeftShoulder steps back and wraps below 0 to NIGHT.
                                    conditions++;
                                    if (conditions > NIGHT)
                                    {
                                        conditions = DAY;
                                    }
                                }
                                if (((PAD.Buttons.LeftShoulder == ButtonState.Pressed) && (LASTPAD.Buttons.LeftShoulder == ButtonState.Released)))
                                {
                                    conditions--;
                                    if (conditions < 0)
                                    {
                                        conditions = NIGHT;
                                    }
                                }
                            }
                            else
                            {
                                // Other menus move vertically: Down raises menuselection and wraps
                                // to 1, and Up lowers it and wraps to the top. With
                                // selectionsOnMenu[gamestate] at 5, Down from 5 gives 1 and Up
                                // from 1 gives 5.
                                if ((PAD.ThumbSticks.Left.Y < 0) && (LASTPAD.ThumbSticks.Left.Y == 0))
                                {
                                    if (menuselection < selectionsOnMenu[gamestate])
                                    {
                                        menuselection++;
                                    }
                                    else
                                    {
                                        if (menuselection == selectionsOnMenu[gamestate])
                                        {
                                            menuselection = 1;
                                        }
                                    }
                                }
                                if ((PAD.ThumbSticks.Left.Y > 0) && (LASTPAD.ThumbSticks.Left.Y == 0))
                                {
                                    menuselection--;
                                    if (menuselection == 0)
                                    {
                                        menuselection = selectionsOnMenu[gamestate];
                                    }
                                }
                                if (((PAD.DPad.Down == ButtonState.Pressed) && (LASTPAD.DPad.Down == ButtonState.Released)))
                                {
                                    if (menuselection < selectionsOnMenu[gamestate])
                                    {
                                        menuselection++;
                                    }
                                    else
                                    {
                                        if (menuselection == selectionsOnMenu[gamestate])
                                        {
                                            menuselection = 1;
                                        }
                                    }
                                }
                                if (((PAD.DPad.Up == ButtonState.Pressed) && (LASTPAD.DPad.Up == ButtonState.Released)))
                                {
                                    menuselection--;
                                    if (menuselection == 0)
                                    {
                                        menuselection = selectionsOnMenu[gamestate];
                                    }
                                }
                                
                            }
                            // The records screen also takes left and right, cycling recordswitch
                            // through 1..3 with wrapping, on top of the vertical moves above.
                            if (gamestate == 2)//records
                            {
                                if ((PAD.ThumbSticks.Left.X > 0) && (LASTPAD.ThumbSticks.Left.X == 0))
                                {
                                    if (recordswitch < 3)
                                    {
                                        recordswitch++;
                                    }
                                    else
                                    {
                                        if (recordswitch == 3)
                                        {
                                            recordswitch = 1;
                                        }
                                    }
                                }
                                if ((PAD.ThumbSticks.Left.X < 0) && (LASTPAD.ThumbSticks.Left.X == 0))
                                {
                                    recordswitch--;
                                    if (recordswitch == 0)
                                    {
                                        recordswitch = 3;
                                    }
                                }
                                if (((PAD.DPad.Right == ButtonState.Pressed) && (LASTPAD.DPad.Right == ButtonState.Released)))
                                {
                                    if (recordswitch < 3)
                                    {
                                        recordswitch++;
                                    }
                                    else
                                    {
                                        if (recordswitch == 3)
                                        {
                                            recordswitch = 1;
                                        }
                                    }
                                }
                                if (((PAD.DPad.Left == ButtonState.Pressed) && (LASTPAD.DPad.Left == ButtonState.Released)))
                                {
                                    recordswitch--;
                                    if (recordswitch < 1)
                                    {
                                        recordswitch = 3;
                                    }
                                }
                            }
                        }
                        else//not Xbox, keyboard
                        {
                            
                            // The keyboard uses Up and Down on every menu, the hill select
                            // included, so it has no sideways keys; setDefaultConditions acts only
                            // on the hill select.
                            if ((KEYS.IsKeyDown(Keys.Escape))&&(LASTKEYS.IsKeyUp(Keys.Escape)))
                                Back();
                            if ((KEYS.IsKeyDown(Keys.Enter)) && (LASTKEYS.IsKeyUp(Keys.Enter)))
                                Select();
                            if ((KEYS.IsKeyDown(Keys.Up)) && (LASTKEYS.IsKeyUp(Keys.Up)))
                            {
                                menuselection--;
                                if (menuselection == 0)
                                {
                                    menuselection = selectionsOnMenu[gamestate];
                                }
                                setDefaultConditions();
                            }
                            if ((KEYS.IsKeyDown(Keys.Down)) && (LASTKEYS.IsKeyUp(Keys.Down)))
                            {
                                if (menuselection < selectionsOnMenu[gamestate])
                                {
                                    menuselection++;
                                }
                                else
                                {
                                    if (menuselection == selectionsOnMenu[gamestate])
                                    {
                                        menuselection = 1;
                                    }
                                }
                                setDefaultConditions();
                            }
                            // Space cycles conditions forward only, wrapping past NIGHT to DAY.
                            if ((KEYS.IsKeyDown(Keys.Space)) && (LASTKEYS.IsKeyUp(Keys.Space)))
                            {
                                conditions++;
                                if (conditions > NIGHT)
                                {
                                    conditions = DAY;
                                }
                            }

                            // A raises recordswitch and D lowers it, wrapping over 1..3, on
                            // whichever menu is showing.
                            if ((KEYS.IsKeyDown(Keys.A)) && (LASTKEYS.IsKeyUp(Keys.A)))
                            {
                                if (recordswitch < 3)
                                {
                                    recordswitch++;
                                }
                                else
                                {
                                    if (recordswitch == 3)
                                    {
                                        recordswitch = 1;
                                    }
                                }
                            }
                            if ((KEYS.IsKeyDown(Keys.D)) && (LASTKEYS.IsKeyUp(Keys.D)))
                            {
                                recordswitch--;
                                if (recordswitch == 0)
                                {
                                    recordswitch = 3;
                                }
                            }
                            //end of this is the keyboard/PC

                        }
                           
                        // Covers both input paths of this branch: any move that left menuselection
                        // below 1 is raised back to 1; for example, D-pad Left from 1 gives 0 and
                        // ends at 1.
                        if (menuselection < 1)
                        {
                            menuselection = 1;
                        }
                    }
                }
            }
            catch { Console.WriteLine("Exception in 1");}
            
        }
    }
}
