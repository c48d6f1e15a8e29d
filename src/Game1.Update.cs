/*
 * Advances the game by one frame. It updates the trees, the avatar animations and renderers, the
 * screen transition between game states, and the storage-device, save and load handshake. It then
 * runs menu logic for gamestate below 20 or level logic for 20 and above. Level logic steps
 * levelStage through an intro flyover (0), a countdown (1), racing (2), the finish view (3) and
 * the crash view (4), timed by leveltime. The camera helpers below set each sled's cameraPosition
 * and FOCALPOINT, mostly by lerping part of the way toward a target each frame. Input and gameplay
 * run only while the Guide is hidden; while it is shown, a race in stage 2 is paused instead.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using CustomAvatarAnimation;

namespace Sledder
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Nearly all of the body sits in a try whose catch only writes to the console, so an
        /// exception ends that frame's work after the steps that already ran, and base.Update is
        /// skipped for that frame.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {

            // Trees are updated ahead of the try and outside the pause and Guide checks, so they
            // keep updating while paused. A tree on the map gets the terrain height under its X
            // and Z; a tree flagged offMap is given height 0.
            foreach (var item in treeInstances)
            {
                item.Update(gameTime);
                if (!item.offMap)
                {
                    item.updateH(getlocalheight(item.position.X, item.position.Z));
                }
                else
                {
                    item.updateH(0);
                }
            }

            try
            {
                if (paused == false)
                {
                    // signRotCounter and both avatar animations advance only while unpaused, so
                    // they freeze on the pause screen.
                    signRotCounter -= 0.025F;
                    blendedAnimation.Update(gameTime.ElapsedGameTime, true);
                    blendedAnimation2.Update(gameTime.ElapsedGameTime, true);
                }

                // Initialize other graphics resources
                if (avatarRenderer == null)
                {
                    // Only the first signed-in gamer's avatar is used, because the break leaves
                    // after one. With nobody signed in the loop body never runs and the random
                    // fallback below is used. The null check above keeps the renderer from being
                    // rebuilt on later frames.
                    foreach (SignedInGamer sig in Gamer.SignedInGamers)
                    {
                        avatarRenderer = new AvatarRenderer(sig.Avatar);
                        break;
                    }
                    if (avatarRenderer == null)
                    {
                        // In case the Guide is up, create a random Avatar
                        AvatarDescription avatarDescription = AvatarDescription.CreateRandom();
                        avatarRenderer = new AvatarRenderer(avatarDescription);
                    }
                }

                // The second renderer waits for player2registered, which state 9 sets, and uses
                // only the signed-in gamer whose PlayerIndex equals controllingPlayer2. If no
                // gamer matches, it stays null and the search runs again next frame, with no
                // random fallback.
                if (avatarRenderer2 == null && player2registered)
                {
                    foreach (SignedInGamer sig in Gamer.SignedInGamers)
                    {
                        if (sig.PlayerIndex == controllingPlayer2)
                        {
                            avatarRenderer2 = new AvatarRenderer(sig.Avatar);
                            break;
                        }
                    }
                }


                // While nextgamestate differs from gamestate, a screen transition runs. Going
                // forward, transition climbs to 1, the state switches, and it restarts at -1 so
                // the branch below can ease it back to 0. Going backward mirrors this through -1
                // and +1.
                if (nextgamestate != gamestate)
                {
                    // textPop is held at 0 on each frame of a transition, and also in the easing
                    // branch below.
                    textPop = 0;
                    if (nextgamestate > gamestate)
                    {
                        if (transition < 1)
                        {
                            // transition is not clamped here, so it can pass 1 by up to one step
                            // before the switch resets it to -1. For example, at a rate of 0.25
                            // from 0 it reads 0.25, 0.5, 0.75 and 1, and on the next frame, since
                            // 1 is not below 1, the state switches.
                            transition += transitionrate;

                        }
                        else
                        {
                            gamestate = nextgamestate;
                            if (loading)
                            {
                                // A pending hill load runs when the old screen is fully covered
                                // and before the new state fades in. menuselection is offset by
                                // one here, so selection 1 loads hill index 0.
                                loadHill(menuselection - 1);
                                loading = false;
                            }
                            // The new state fades in from -1 toward 0 in the branch below.
                            transition = -1;
                        }
                    }
                    else
                    {
                        if (transition > -1)
                        {
                            // Going to a lower state, transition falls to -1 before the switch,
                            // and no hill is loaded on this path.
                            transition -= transitionrate;
                        }
                        else
                        {
                            gamestate = nextgamestate;
                            // This mirrors the switch above. The new state eases from +1 back down to 0.
                            transition = +1;

                        }

                    }

                }
                else
                {
                    // With no change pending, transition eases back toward 0 from whichever side
                    // the switch left it on. It is clamped so that it lands exactly on 0, and at 0
                    // neither branch runs, which is the value zeroCam tests for.
                    if (transition < 0)
                    {
                        textPop = 0;
                        transition += transitionrate;
                        if (transition > 0)
                        {
                            transition = 0;
                        }
                    }
                    else
                        if (transition > 0)
                        {
                            textPop = 0;
                            transition -= transitionrate;
                            if (transition < 0)
                            {
                                transition = 0;
                            }
                        }
                }


                // wasTrialMode holds last frame's value, so this fires on the frame the game
                // leaves trial mode. Outside gamestate 0 it sets noSaveFile, which opens the
                // device selector below. Updating wasTrialMode after the check makes it fire once
                // per change.
                if (wasTrialMode && !Guide.IsTrialMode && gamestate != 0)
                {
                    noSaveFile = true;
                }
                wasTrialMode = Guide.IsTrialMode;

                // savesDisabled is rebuilt from scratch on each pass. It ends false only when the
                // controlling gamer is signed in, a selector result exists and has completed, the
                // game is not a trial, DEVICE is non-null and connected, and that gamer is not a
                // guest. Every other path sets it true.
                if (Gamer.SignedInGamers[controllingPlayer] != null && result != null && !Guide.IsTrialMode)
                {
                    if ((result.IsCompleted == true))
                    {
                        if (waitingOnDevice == true)
                        {
                            // waitingOnDevice is set when the selector opens and is cleared here,
                            // so EndShowStorageDeviceSelector is called once per request and later
                            // frames reuse the DEVICE it returned.
                            DEVICE = Guide.EndShowStorageDeviceSelector(result);
                            waitingOnDevice = false;
                        }
                        if (DEVICE != null)
                        {

                            if (DEVICE.IsConnected && !Gamer.SignedInGamers[controllingPlayer].IsGuest)
                            {
                                savesDisabled = false;
                            }
                            else
                            {
                                savesDisabled = true;
                            }
                        }
                        else
                        {
                            savesDisabled = true;
                        }
                    }
                    else
                        savesDisabled = true;
                }
                else
                {
                    savesDisabled = true;
                }

                // Everything from here to the end of this block, including menu and race logic,
                // runs only while the Guide is hidden. The matching else near the end pauses a
                // race instead.
                if (!(Guide.IsVisible))
                {
                    try
                    {
                        if (noSaveFile == true)
                        {
                            // The selector is opened without a callback, and its result is polled
                            // above on each frame until IsCompleted. GameSaveRequested makes a
                            // save follow once a device is chosen, and clearing noSaveFile keeps
                            // the selector from opening again for the same request.
                            result = Guide.BeginShowStorageDeviceSelector(controllingPlayer, null, null);
                            waitingOnDevice = true;

                            GameSaveRequested = true;

                            noSaveFile = false;

                        }

                        // Load and save need savesDisabled false, which this frame already
                        // required a completed result and a connected DEVICE for. Load runs before
                        // save. Each request flag is cleared only after its call, so a request
                        // whose conditions fail stays pending and is tried again on later frames.
                        if (savesDisabled == false)
                        {
                            if (GameLoadRequested == true)
                            {
                                if (DEVICE.IsConnected && DEVICE != null)
                                {
                                    DoLoadGame(DEVICE);
                                    GameLoadRequested = false;
                                }
                            }
                            if (GameSaveRequested == true)
                            {
                                // The result must be complete before saving, because DEVICE is
                                // filled in from it above.
                                if (result.IsCompleted == true && DEVICE.IsConnected)
                                {
                                    DoSaveGame(DEVICE);
                                    GameSaveRequested = false;
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Exception in 6");
                    }


                // Logic pertaining to gameplay
                poll();
                // States below 20 are the title screen and menus; 20 and above are levels. Menu
                // frames zero both pads' rumble, clear paused and reset both camera up vectors, so
                // a menu never inherits vibration, pause or tilt from a level.
                if (gamestate < 20)
                {
                    SLED.Lrumble = 0;
                    SLED.Rrumble = 0;
                    GamePad.SetVibration(controllingPlayer, SLED.Lrumble, SLED.Rrumble);
                    SLED2.Lrumble = 0;
                    SLED2.Rrumble = 0;
                    GamePad.SetVibration(controllingPlayer2, SLED2.Lrumble, SLED2.Rrumble);
                    paused = false;

                    SLED.cameraUp = Vector3.UnitY;
                    SLED2.cameraUp = Vector3.UnitY;

                    AcceptMenuInput();

                    // On menus, snow follows the snowfalling flag and falls around SLED only. In
                    // levels it follows conditions == SNOW and falls for each playing sled.
                    if (snowfalling)
                    {
                        generateFallingSnow(SLED);
                    }

                    // State 0 is the title screen. The theme plays, the tree horizon is 450, and
                    // updateIntro advances introT and places the camera through zeroCam.
                    if (gamestate == 0)
                    {
                        if (soundOn)
                        {
                            theme.Play();
                        }
                        treehorizon = 450;
                        updateIntro();
                    }
                    else
                    {
                        // States 1 and 8 also stop the race song and both sled sounds, so none of
                        // them play while one of these states is on screen.
                        if (gamestate == 1 || gamestate == 8)
                        {
                            if (soundOn)
                                theme.Play();

                            gamesong.Stop();
                            sidesound.Stop();
                            frontsound.Stop();
                        }

                        // Each menu state other than 0 uses menuCam's orbit around the point (300,
                        // 0, -300).
                        treehorizon = 450;
                        menuCam();

                        // State 9 waits for a second controller to join. player2registered then
                        // lets the second avatar renderer be created above.
                        if (gamestate == 9)
                        {
                            if (pollP2())
                            {
                                player2registered = true;
                            }
                        }


                    }
                }
                else
                    if (gamestate >= 20)
                    {
                        // checkForCompletion runs on each level frame, paused or not, before the
                        // stage logic.
                        checkForCompletion();
                        if (paused == false)
                        {
                            pausetransition = 1;
                            // leveltime grows by a fixed 0.016 per unpaused frame rather than by
                            // gameTime, so at 60 frames per second it tracks seconds, and each
                            // threshold below (4, 5, 6, 7 and 8) counts in these steps.
                            // pausetransition is held at 1 while running.
                            leveltime += 0.016f;
                            if (conditions == SNOW)
                            {
                                generateFallingSnow(SLED);
                                if (players == 2)
                                {
                                    generateFallingSnow(SLED2);
                                }
                            }
                        }
                        else
                        {
                            sidesound.Volume = 0;
                            frontsound.Volume = 0;
                            // While paused, the race sounds are muted by volume, and
                            // pausetransition falls by 0.05 per frame, from 1 to about 0 in 20
                            // frames, then is pinned at 0.
                            if (pausetransition > 0)
                            {
                                pausetransition -= 0.05f;
                            }
                            else
                            {
                                pausetransition = 0;
                            }
                            GamePad.SetVibration(controllingPlayer, 0, 0);
                            GamePad.SetVibration(controllingPlayer2, 0, 0);
                        }

                        // Stage 0 is the intro flyover. The race song replaces the theme,
                        // calculateSledMotion and then holdSled run for each sled, and introCam
                        // moves the camera in over leveltime 0 to 8.
                        if (levelStage == 0)
                        {
                            theme.Stop();
                            if (soundOn)
                            {
                                gamesong.Play();
                            }

                            SLED.cameraUp = Vector3.UnitY;
                            treehorizon = 350;
                            calculateSledMotion(SLED);
                            holdSled(SLED);

                            introCam(SLED);
                            if (players == 2)
                            {
                                SLED2.cameraUp = Vector3.UnitY;
                                calculateSledMotion(SLED2);
                                holdSled(SLED2);
                                introCam(SLED2);
                            }

                            AcceptSkippingInput();

                            if (leveltime > 8)
                            {
                                // When leveltime passes 8 the intro ends and leveltime is set back
                                // to 5, so the countdown stage reuses the span from 5 to 8.
                                leveltime = 5;
                                levelStage = 1;
                            }
                        }
                        else
                            if (levelStage == 1)
                            {
                                GamePad.SetVibration(controllingPlayer, 0, 0);
                                GamePad.SetVibration(controllingPlayer2, 0, 0);
                                // The three windows just after 5, 6 and 7 mark the counts before
                                // the start at 8. Each window is 0.1 wide.
                                if (leveltime < 5.1f && leveltime > 5)
                                {
                                    if (soundOn)
                                        count.Play();
                                }

                                if (leveltime < 6.1f && leveltime > 6)
                                {
                                    if (soundOn)
                                        count.Play();
                                }

                                if (leveltime < 7.1f && leveltime > 7)
                                {
                                    if (soundOn)
                                        count.Play();
                                }

                                SLED.cameraUp = Vector3.UnitY;
                                treehorizon = 200;
                                calculateSledMotion(SLED);
                                holdSled(SLED);

                                countdownCam(SLED);
                                if (players == 2)
                                {
                                    SLED2.cameraUp = Vector3.UnitY;
                                    calculateSledMotion(SLED2);
                                    holdSled(SLED2);

                                    countdownCam(SLED2);
                                }

                                // At 8 the race starts. leveltime is pinned to 8, which finishCam
                                // later treats as the start time. Each racing sled gets boosting
                                // set, 0.25 added to boost and animation 6, and levelStage 2 takes
                                // over from the next frame.
                                if (leveltime >= 8)
                                {
                                    leveltime = 8;
                                    levelStage = 2;
                                    if (soundOn)
                                        go.Play();
                                    SLED.boosting = true;
                                    SLED.boost += 0.25f;
                                    switchAnimation(SLED, 6);
                                    if (players == 2)
                                    {
                                        SLED2.boosting = true;
                                        SLED2.boost += 0.25f;
                                        switchAnimation(SLED2, 6);
                                    }
                                }
                            }
                            else
                                if (levelStage == 2)
                                {
                                    // Rumble, achievements and the two sled sounds are one-player
                                    // only, so in two-player mode the pads get no race vibration
                                    // from this stage.
                                    if (players == 1)
                                    {
                                        if (rumbleOn && !SLED.crashed && !SLED.completed)
                                        {
                                            GamePad.SetVibration(controllingPlayer, SLED.Lrumble, SLED.Rrumble);
                                        }
                                    }

                                    if (players == 1)
                                    {
                                        recordAchievements(SLED);
                                    }

                                    // Both sleds' camera up vectors follow the first sled's crash
                                    // state here. A check below then corrects the second sled on its
                                    // own state.
                                    if (!SLED.crashed)
                                    {
                                        if (soundOn)
                                            if (players == 1)
                                            {
                                                frontsound.Play();
                                                sidesound.Play();
                                            }
                                        SLED.setCamUpVector();
                                        SLED2.setCamUpVector();
                                    }
                                    else
                                    {
                                        frontsound.Stop();
                                        sidesound.Stop();

                                        SLED.cameraUp = Vector3.UnitY;
                                        SLED2.cameraUp = Vector3.UnitY;
                                    }
                                    if (players == 2)
                                    {
                                        if (!SLED2.crashed)
                                        {
                                            SLED2.setCamUpVector();
                                        }
                                        else
                                        {
                                            SLED2.cameraUp = Vector3.UnitY;
                                        }
                                    }

                                    treehorizon = 200;
                                    if (paused == false)
                                    {
                                        // In one-player mode the chase steps run whatever the
                                        // sled's crashed or completed flags say, and levelStage 3
                                        // and 4 carry those views. In two-player mode each sled
                                        // branches on its own flags, so one can keep racing while
                                        // the other shows its crash or finish camera. The camera
                                        // is placed from last frame's sled state before control
                                        // and motion run.
                                        if (players == 1)
                                        {
                                            chaseCam(SLED);
                                            acceptSledControl(SLED);
                                            calculateSledMotion(SLED);
                                            monitorCheckpoints(SLED);
                                        }
                                        else
                                        {
                                            //P1
                                            if (!SLED.crashed && !SLED.completed)
                                            {
                                                chaseCam(SLED);
                                                acceptSledControl(SLED);
                                                calculateSledMotion(SLED);
                                                monitorCheckpoints(SLED);
                                            }
                                            else
                                            {
                                                // A sled flagged both crashed and completed runs
                                                // both blocks in the same frame, and finishCam,
                                                // which runs second, sets the final camera.
                                                if (SLED.crashed)
                                                {
                                                    calculateSledMotion(SLED);
                                                    calculateSledderMotion(SLED);
                                                    crashCam2(SLED);
                                                }
                                                if (SLED.completed)
                                                {
                                                    finishCam(SLED);
                                                    calculateSledMotion(SLED);
                                                    endVelocity(SLED);
                                                }
                                            }

                                            //P2
                                            if (!SLED2.crashed && !SLED2.completed)
                                            {
                                                chaseCam(SLED2);
                                                acceptSledControl(SLED2);
                                                calculateSledMotion(SLED2);
                                                monitorCheckpoints(SLED2);
                                            }
                                            else
                                            {
                                                if (SLED2.crashed)
                                                {
                                                    calculateSledMotion(SLED2);
                                                    calculateSledderMotion(SLED2);
                                                    crashCam2(SLED2);
                                                }
                                                if (SLED2.completed)
                                                {
                                                    finishCam(SLED2);
                                                    calculateSledMotion(SLED2);
                                                    endVelocity(SLED2);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Both pads were already cleared above while paused. This
                                        // clears the first pad again only when rumble is on, and
                                        // then acceptPauseInput runs.
                                        if (rumbleOn)
                                        {
                                            GamePad.SetVibration(controllingPlayer, 0, 0);
                                        }
                                        acceptPauseInput();
                                    }
                                }
                                else
                                    if (levelStage == 3)
                                    {
                                        // Stage 3 uses the finish view. In one-player mode each
                                        // rumble motor decays by 0.04 per frame and is clamped at
                                        // 0, so full strength 1 dies out in 25 frames. The pad
                                        // gets the decayed values when rumble is on.
                                        if (players == 1)
                                        {
                                            SLED.Lrumble -= 0.04f;
                                            SLED.Rrumble -= 0.04f;
                                            if (SLED.Lrumble < 0)
                                            {
                                                SLED.Lrumble = 0;
                                            }
                                            if (SLED.Rrumble < 0)
                                            {
                                                SLED.Rrumble = 0;
                                            }
                                            if (rumbleOn)
                                            {
                                                GamePad.SetVibration(controllingPlayer, SLED.Lrumble, SLED.Rrumble);
                                            }
                                        }

                                        SLED.cameraUp = Vector3.UnitY;
                                        SLED2.cameraUp = Vector3.UnitY;

                                        // finishCam swings the camera around each finished sled,
                                        // while calculateSledMotion and endVelocity keep running
                                        // for it.
                                        finishCam(SLED);
                                        treehorizon = 350;
                                        calculateSledMotion(SLED);
                                        endVelocity(SLED);
                                        if (players == 2)
                                        {
                                            finishCam(SLED2);
                                            calculateSledMotion(SLED2);
                                            endVelocity(SLED2);
                                        }
                                        AcceptSkippingInput();
                                    }
                                    else
                                        if (levelStage == 4)
                                        {
                                            // Stage 4 uses the crash view. Rumble decays as in
                                            // stage 3, and each sled runs sled and sledder motion
                                            // under crashCam2.
                                            if (players == 1)
                                            {
                                                SLED.Lrumble -= 0.04f;
                                                SLED.Rrumble -= 0.04f;
                                                if (SLED.Lrumble < 0)
                                                {
                                                    SLED.Lrumble = 0;
                                                }
                                                if (SLED.Rrumble < 0)
                                                {
                                                    SLED.Rrumble = 0;
                                                }
                                                if (rumbleOn)
                                                {
                                                    GamePad.SetVibration(controllingPlayer, SLED.Lrumble, SLED.Rrumble);
                                                }
                                            }
                                            treehorizon = 350;
                                            SLED.cameraUp = Vector3.UnitY;
                                            SLED2.cameraUp = Vector3.UnitY;
                                            AcceptSkippingInput();
                                            calculateSledMotion(SLED);
                                            calculateSledderMotion(SLED);
                                            crashCam2(SLED);
                                            if (players == 2)
                                            {
                                                calculateSledMotion(SLED2);
                                                calculateSledderMotion(SLED2);
                                                crashCam2(SLED2);
                                                // SLED2's motors decay by 0.04 per frame, clamped at
                                                // 0, as SLED's do.
                                                SLED2.Lrumble -= 0.04f;
                                                SLED2.Rrumble -= 0.04f;
                                                if (SLED2.Lrumble < 0)
                                                {
                                                    SLED2.Lrumble = 0;
                                                }
                                                if (SLED2.Rrumble < 0)
                                                {
                                                    SLED2.Rrumble = 0;
                                                }
                                            }
                                        }
                    }
                }
                else
                    if (gamestate >= 20)
                    {
                        // Nothing on this path unpauses, so the race is still paused when the
                        // Guide closes.
                        if (levelStage == 2)
                        {
                            paused = true;
                        }
                    }

                base.Update(gameTime);
            }
            catch
            {
                Console.WriteLine("Big exception");
            }
        }

        /// <summary>
        /// Flies the intro camera in two legs by leveltime. Over 0 to 4 it moves in a straight line
        /// from (550, 30, -450) to mid, which is 10 × (15, 24, -20) = (150, 240, -200). Over 4 to 8
        /// it moves from mid to the sled's countdown view, with an arc added on top. At leveltime 2
        /// it is halfway along the first leg, at (350, 135, -325).
        /// </summary>
        public void introCam(sled sourceSLED)
        {
            Vector3 start = new Vector3(550, 30, -450);
            Vector3 mid = 10 * new Vector3(15, 24, -20);
            Vector3 end = 1 * sourceSLED.position + 1 * sourceSLED.camAnchor;

            if (leveltime < 4)
            {
                sourceSLED.cameraPosition = start + ((mid - start) * (leveltime / 4));
                // During the first leg the focus is the point 10 units ahead and 3 up from the
                // sled, shifted 100 units toward -Z.
                sourceSLED.FOCALPOINT = sourceSLED.position + 10 * sourceSLED.front + 3 * sourceSLED.up + new Vector3(0, 0, -100);
            }
            else
            {

                // j runs from 0 to 1 over leveltime 4 to 8. For example, at leveltime 6 j is 0.5,
                // sin(0.5π) is 1, and the full (-50, 30, 0) offset is added. The offset is
                // 0 at both ends.
                float j = (leveltime - 4) / 4;
                sourceSLED.cameraPosition = mid + ((end - mid) * j) + new Vector3(-50, 30, 0) * (float)Math.Sin(j * Math.PI);
                // The -Z shift shrinks by 1 - j, so at j = 1 both position and focus equal
                // countdownCam's, and the change to stage 1 has no jump.
                sourceSLED.FOCALPOINT = sourceSLED.position + 10 * sourceSLED.front + 3 * sourceSLED.up + new Vector3(0, 0, -100) * (1 - j);
            }
        }

        /// <summary>
        /// Places the camera rigidly at the sled's camAnchor and aims it 10 units ahead and 3 up
        /// from the sled, with no easing. chaseCam eases toward the same two targets.
        /// </summary>
        public void countdownCam(sled sourceSLED)
        {
            sourceSLED.cameraPosition = sourceSLED.position + sourceSLED.camAnchor;
            sourceSLED.FOCALPOINT = sourceSLED.position + 10 * sourceSLED.front + 3 * sourceSLED.up;
        }

        private void chaseCam(sled sourceSLED)
        {
            // Each call covers 20% of the remaining gap, so after 10 frames about 0.8^10 ≈ 11% of
            // a sudden jump is left. The camera trails fast motion instead of snapping to it.
            sourceSLED.cameraPosition = Vector3.Lerp(sourceSLED.cameraPosition, sourceSLED.position + sourceSLED.camAnchor, 0.2f);
            sourceSLED.FOCALPOINT = Vector3.Lerp(sourceSLED.FOCALPOINT, sourceSLED.position + 10 * sourceSLED.front + 3 * sourceSLED.up, 0.2f);
        }

        private void finishCam(sled sourceSLED)
        {
            // leveltimelive is the time since leveltime reached completionTime + 8, which is the
            // finish when completionTime counts from the race start at 8. It is capped at 5 so the
            // swing settles at a fixed offset.
            float leveltimelive = leveltime - (sourceSLED.completionTime + 8);

            if (leveltimelive > 5)
            {
                leveltimelive = 5;
            }

            // With l as leveltimelive, the offset spirals as it rises: x = 3l·cos(lπ/2.5 − π), y =
            // 2l and z = 2l·sin(lπ/2.5). It is zero at l = 0, (0, 2.5, 2.5) at l = 1.25, and (-15,
            // 10, 0) at l = 5. Camera and focus each lerp 15% per frame, and the focus sits only 3
            // units ahead.
            Vector3 wiggles = new Vector3(leveltimelive * 3 * (float)Math.Cos(leveltimelive * Math.PI / 2.5 - Math.PI), leveltimelive * 2, leveltimelive * 2 * (float)Math.Sin(leveltimelive * Math.PI / 2.5));
            sourceSLED.cameraPosition = Vector3.Lerp(sourceSLED.cameraPosition, sourceSLED.position + sourceSLED.camAnchor + wiggles, 0.15f);
            sourceSLED.FOCALPOINT = Vector3.Lerp(sourceSLED.FOCALPOINT, sourceSLED.position + 3 * sourceSLED.front + 3 * sourceSLED.up, 0.15f);
        }

        private void crashCam2(sled sourceSLED)
        {
            // longestbail is used as an angle in quarter turns. The offset circles the target on
            // an ellipse of 21 by 18 at height 29, so longestbail 0 gives (21, 29, 0) and 1 gives
            // (0, 29, -18).
            double crashangle = sourceSLED.SLEDDER.longestbail;
            Vector3 offsetV = new Vector3(21 * (float)Math.Cos(-crashangle * Math.PI / 2), 29, 18 * (float)Math.Sin(-crashangle * Math.PI / 2));
            // The focus closes 75% of its gap to the sledder each frame, so it nearly locks on.
            // The camera is updated after it, toward the new focus plus the offset, at only 1% per
            // frame, so it drifts in slowly.
            sourceSLED.FOCALPOINT = Vector3.Lerp(sourceSLED.FOCALPOINT, sourceSLED.SLEDDER.position, 0.75f);
            sourceSLED.cameraPosition = Vector3.Lerp(sourceSLED.cameraPosition, sourceSLED.FOCALPOINT + offsetV, 0.01f);
            if (sourceSLED.SLEDDER.midair)
            {
                // While the sledder is midair, half its velocity is added to the camera each frame
                // on top of the lerp, moving the camera along with the sledder's flight.
                sourceSLED.cameraPosition += sourceSLED.SLEDDER.velocity / 2;
            }
        }

        private void crashCam(sled sourceSLED)
        {
            float leveltimelive = leveltime - (sourceSLED.completionTime + 8);

            if (leveltimelive > 3)
            {
                leveltimelive = 3;
            }

            Vector3 wiggles = new Vector3(leveltimelive * (float)Math.Cos(leveltimelive * Math.PI / 5 - Math.PI), leveltimelive * 16, leveltimelive * (float)Math.Sin(leveltimelive * Math.PI / 5));
            sourceSLED.cameraPosition = Vector3.Lerp(sourceSLED.cameraPosition, sourceSLED.FOCALPOINT + new Vector3(5, 10, 0), 0.1f);
            sourceSLED.FOCALPOINT = Vector3.Lerp(sourceSLED.FOCALPOINT, sourceSLED.SLEDDER.position, 0.15f);
        }

        private void menuCam()
        {
            // menuCamAngle falls by 0.005 per frame, so one full orbit of radius 200 around (300, 150, -300)
            // takes about 1257 frames.
            menuCamAngle -= 0.005f;

            // The offset circles in XZ with radius 200 while its height swings with the same sine,
            // so the target height runs from 150 - 110 = 40 to 150 + 110 = 260. At angle 0 the
            // target is (300, 150, -100). menuCamAngle is a field, so the orbit resumes where it
            // stopped.
            Vector3 wiggles = new Vector3(200 * (float)Math.Sin(menuCamAngle), -110 * (float)Math.Sin(menuCamAngle), 200 * (float)Math.Cos(menuCamAngle));
            // Camera and focus close 10% of their gap each frame, which smooths the arrival from
            // wherever the previous screen left them.
            SLED.cameraPosition = Vector3.Lerp(SLED.cameraPosition, new Vector3(300, 150, -300) + wiggles, 0.1f);
            SLED.FOCALPOINT = Vector3.Lerp(SLED.FOCALPOINT, new Vector3(300, 0, -300), 0.1f);
        }

        /// <summary>
        /// Every frame of the title screen: the intro's clock runs on the fixed step that
        /// drawIntro's timeline is written in, and the intro's camera is placed.
        /// </summary>
        private void updateIntro()
        {
            introT += 0.016f;
            zeroCam();
        }

        /// <summary>
        /// While a transition is under way on the title screen, the camera eases 3% per frame
        /// toward menuCam's point for angle 0. With t = 0 the offset is (0, 0, 200), so the target
        /// is (300, 150, -100), looking at (300, 0, -300). Once transition is exactly 0, the camera
        /// snaps to the fixed spot (445, 5, -380) facing the sled.
        /// </summary>
        private void zeroCam()
        {
            if (transition != 0)
            {
                float t = 0;

                Vector3 wiggles = new Vector3(200 * (float)Math.Sin(t), -110 * (float)Math.Sin(t), 200 * (float)Math.Cos(t));
                SLED.cameraPosition = Vector3.Lerp(SLED.cameraPosition, new Vector3(300, 150, -300) + wiggles, 0.03f);
                SLED.FOCALPOINT = Vector3.Lerp(SLED.FOCALPOINT, new Vector3(300, 0, -300), 0.03f);
            }
            else
            {
                SLED.cameraPosition = new Vector3(445, 5, -380);
                SLED.FOCALPOINT = SLED.position;
            }
        }
    }
}
