using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CustomAvatarAnimation;

namespace Sledder
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        void calculateSledMotion(sled sourceSLED)
        {


            //tap into rubmle stuff
            if (players == 1)
            {
                if (!sourceSLED.crashed && !sourceSLED.completed)
                {
                    // The rumble fades by .04 per call, so a full-strength rumble of 1 dies out
                    // after 25 calls unless it is set again.
                    sourceSLED.Lrumble = sourceSLED.Lrumble - .04f;
                    sourceSLED.Rrumble = sourceSLED.Rrumble - .04f;
                }
                if (sourceSLED.Lrumble < 0)
                    sourceSLED.Lrumble = 0;
                if (sourceSLED.Rrumble < 0)
                    sourceSLED.Rrumble = 0;
            }

            //PLAY IDLE ANIMATIONS
            if (sourceSLED == SLED)
            {
                // The animation starts only when it changes. Calling Play every frame would
                // restart it from its first frame.
                if (sourceSLED.SLEDDER.animation != sourceSLED.SLEDDER.lastanimation)
                {
                    blendedAnimation.Play(customAnimations[sourceSLED.SLEDDER.animation]);
                    sourceSLED.SLEDDER.lastanimation = sourceSLED.SLEDDER.animation;
                }
            }
            else
            {
                if (sourceSLED.SLEDDER.animation != sourceSLED.SLEDDER.lastanimation)
                {
                    blendedAnimation2.Play(customAnimations[sourceSLED.SLEDDER.animation]);
                    sourceSLED.SLEDDER.lastanimation = sourceSLED.SLEDDER.animation;
                }
            }

            if (treeCollisions(sourceSLED))
            {

            }
            else
            {

                if (!sourceSLED.midair)
                {
                    sourceSLED.BLOWER.blow(sourceSLED, frontsound, sidesound);
                    if (!sourceSLED.crashed)
                    {
                        // Right rumble follows ground speed. A speed of 2 gives .5, and anything
                        // of 4 or more is capped at full strength.
                        sourceSLED.Rrumble = sourceSLED.velocity.Length() / 4;
                        if (sourceSLED.Rrumble > 1)
                        {
                            sourceSLED.Rrumble = 1;
                        }
                    }
                    else
                    {
                        sourceSLED.Rrumble = 0;
                    }

                }
                else
                {
                    if (sourceSLED.midair)
                    {
                        frontsound.Volume = frontsound.Volume * .9f;
                        sidesound.Volume = sidesound.Volume * .9f;
                    }
                }


                sourceSLED.BLOWER.advance(sourceSLED, projectionMatrix);
                for (int ii = 0; ii < 20; ii++)
                {
                    float currentheight = getlocalheight(sourceSLED.BLOWER.rearSNOW[ii].position.X, sourceSLED.BLOWER.rearSNOW[ii].position.Z);
                    // Snow that would sink into the terrain is held .1 above it and marked as
                    // landed. The loop covers the fixed 20 slots of each spray array.
                    if (sourceSLED.BLOWER.rearSNOW[ii].position.Y < currentheight + .1f)
                    {
                        sourceSLED.BLOWER.rearSNOW[ii].position.Y = currentheight + .1f;
                        sourceSLED.BLOWER.rearSNOW[ii].land();

                    }
                    currentheight = getlocalheight(sourceSLED.BLOWER.sideSNOW[ii].position.X, sourceSLED.BLOWER.sideSNOW[ii].position.Z);
                    if (sourceSLED.BLOWER.sideSNOW[ii].position.Y < currentheight + .1f)
                    {
                        sourceSLED.BLOWER.sideSNOW[ii].position.Y = currentheight + .1f;
                        sourceSLED.BLOWER.sideSNOW[ii].land();
                    }
                }

                //UPDATE TOP SPEED
                if (sourceSLED.velocity.Length() > sourceSLED.topSpeed)
                    sourceSLED.topSpeed = sourceSLED.velocity.Length();



                sourceSLED.turnToVelocity(VCALC);

                if (sourceSLED.velocity.Length() > 0)
                {
                    Vector3 direction = sourceSLED.velocity / sourceSLED.velocity.Length();
                    // The factor ranges from .99 to 1.0. Sliding fully sideways (dot 0) loses 1%
                    // of horizontal speed per call, while moving along the nose (dot ±1) loses
                    // nothing. Abs means riding backwards is not slowed.
                    float friction = .99f + (.01f) * Math.Abs(VCALC.dotProduct(direction, sourceSLED.front));
                    sourceSLED.velocity.X = sourceSLED.velocity.X * friction; //DON'T GET TO EXCITED IF YOU ARE GOING UP HILL.
                    sourceSLED.velocity.Z = sourceSLED.velocity.Z * friction;
                }


                sourceSLED.velocity.Y = sourceSLED.velocity.Y - g; //gravitational force


                ///ADVANCE SKIS- COMPLICATED
                //CALCULATE PLAYER CURRENT ELEVATION
                float groundheight = 0;
                sourceSLED.midair = true;
                int normalcount = 0;
                Vector3 avgNormal = Vector3.Zero;
                Vector3 angularVelocity = Vector3.Zero;

                for (int j = 0; j < sourceSLED.numOfContacts; j++)
                {
                    groundheight = getlocalheight(sourceSLED.position.X + sourceSLED.contactPoint[j].position.X, sourceSLED.position.Z + sourceSLED.contactPoint[j].position.Z);
                    if (groundheight > sourceSLED.position.Y + sourceSLED.contactPoint[j].position.Y)
                    {
                        sourceSLED.contactPoint[j].inContact = true;
                        //collosion resonse
                        float rF = .002f;
                        // lastNormal is used before it is normalized below, so the first push in a
                        // frame may use whatever length it already had.
                        sourceSLED.velocity = sourceSLED.velocity + lastNormal * rF;

                        float diff = (groundheight - (sourceSLED.position.Y + sourceSLED.contactPoint[j].position.Y));
                        // Only the front contact points add torque. If one of the last two points
                        // touches the ground before the game is over, the sled crashes instead of
                        // being rotated.
                        if (j < sourceSLED.numOfContacts - 2)//(the last two check points are only there to make sure the sled is landing skis first, not the scarf.
                            angularVelocity = angularVelocity - (diff) * (rotationSpeed) * VCALC.crossProductLH(sourceSLED.contactPoint[j].position - sourceSLED.COM, lastNormal);
                        else if (levelStage < 3 && !sourceSLED.crashed)
                        {
                            wipeOut(sourceSLED);
                            switchAnimation(sourceSLED, 9); //BAIL
                            // The loop stops after the wipeout, so later contacts add no normals
                            // or torque. If no earlier point touched the ground, midair stays true
                            // for this frame.
                            break;
                        }

                        lastNormal.Normalize();
                        avgNormal = avgNormal + lastNormal;
                        // A point buried deeper than rotationSpeed is pushed out 0.1 along the
                        // normal. This moves the sled out over several frames rather than snapping
                        // it to the surface.
                        if (diff > rotationSpeed)
                            sourceSLED.position = sourceSLED.position + lastNormal * (.1f);


                        normalcount++;
                        sourceSLED.midair = false;
                    }
                    else
                    {
                        sourceSLED.contactPoint[j].inContact = false;
                    }

                }


                if (!sourceSLED.midair)
                {
                    // normalcount is at least 1 here, because midair is cleared only in the same
                    // branch that increments it. The division and the one below therefore never
                    // divide by zero.
                    avgNormal = avgNormal / normalcount; // find average
                    // The normal component is removed only when it is smaller than the vertical
                    // component. This keeps the sled on the slope without cancelling a launch off
                    // a steep face.
                    if (Math.Abs(VCALC.dotProduct(sourceSLED.velocity, avgNormal)) < Math.Abs(VCALC.dotProduct(sourceSLED.velocity, Vector3.UnitY)))
                    {
                        sourceSLED.velocity = sourceSLED.velocity - VCALC.dotProduct(avgNormal, sourceSLED.velocity) * avgNormal; //take out any of the y components of the vector, unless they are supported by the rest of the things in the system.
                    }


                    angularVelocity = angularVelocity / normalcount;
                    sourceSLED.omega = sourceSLED.omega + (1.00f) * angularVelocity;
                    // Spin decays by 10% per frame while touching the ground and by 25% in the air
                    // (below). A constant torque therefore settles at about 9 times its per-frame
                    // value on the ground.
                    sourceSLED.omega = sourceSLED.omega * (.90f);
                }
                else
                {
                    sourceSLED.omega = sourceSLED.omega * (.75f);
                }

                sourceSLED.rotate(sourceSLED.omega.X, sourceSLED.omega.Y, sourceSLED.omega.Z, VCALC);


                //DO TURNING

                float turn = (-.05f) * VCALC.dotProduct(avgNormal, VCALC.projectVectorOntoPlane(sourceSLED.right, Vector3.UnitY));
                sourceSLED.rotateVelocity(0, turn, 0, VCALC);
                // The velocity and the body are turned by the same yaw, so the sled carves instead
                // of drifting. If avgNormal is zero because the sled is in the air, turn is 0 and
                // no turn happens.
                sourceSLED.rotate(0, turn, 0, VCALC);

                sourceSLED.move();
            }





        }

        void holdSled(sled sourceSLED)
        {

            /// does the same thing as calculateSledMotion() but simpler
            if (sourceSLED.velocity.Length() > 0)
            {
                Vector3 direction = sourceSLED.velocity / sourceSLED.velocity.Length();
                // Without Abs the factor ranges from .8 to 1.0. Moving backwards (dot -1) loses
                // 20% per call, which is harsher than the .99 floor in calculateSledMotion.
                float friction = .9f + (.1f) * VCALC.dotProduct(direction, sourceSLED.front);
                sourceSLED.velocity.X = sourceSLED.velocity.X * friction;
                sourceSLED.velocity.Z = sourceSLED.velocity.Z * friction;
            }


            sourceSLED.velocity.Y = sourceSLED.velocity.Y - g; //gravitational force


            ///ADVANCE SKIS- COMPLICATED
            //CALCULATE PLAYER CURRENT ELEVATION
            float groundheight = 0;
            sourceSLED.midair = true;
            int normalcount = 0;
            Vector3 avgNormal = Vector3.Zero;
            Vector3 angularVelocity = Vector3.Zero;

            for (int j = 0; j < sourceSLED.numOfContacts; j++)
            {
                groundheight = getlocalheight(sourceSLED.position.X + sourceSLED.contactPoint[j].position.X, sourceSLED.position.Z + sourceSLED.contactPoint[j].position.Z);
                if (groundheight > sourceSLED.position.Y + sourceSLED.contactPoint[j].position.Y)
                {
                    //collosion resonse
                    float rF = .002f;
                    sourceSLED.velocity = sourceSLED.velocity + lastNormal * rF;

                    float diff = (groundheight - (sourceSLED.position.Y + sourceSLED.contactPoint[j].position.Y));
                    if (j < sourceSLED.numOfContacts - 2)//(the last two check points are only there to make sure the sled is landing skis first, not the scarf.
                        angularVelocity = angularVelocity - (diff) * (rotationSpeed) * VCALC.crossProductLH(sourceSLED.contactPoint[j].position - sourceSLED.COM, lastNormal);
                    else
                        levelStage = 4; //GAME OVER- YOU FAIL

                    lastNormal.Normalize();
                    avgNormal = avgNormal + lastNormal;
                    if (diff > rotationSpeed)
                        sourceSLED.position = sourceSLED.position + lastNormal * (.1f);


                    normalcount++;
                    sourceSLED.midair = false;
                }


            }

            // Position is still corrected by ground contacts, but spin and horizontal motion are
            // discarded. Only vertical movement survives, so the sled settles in place.
            sourceSLED.omega = Vector3.Zero;
            sourceSLED.velocity.X = 0;
            sourceSLED.velocity.Z = 0;
        }

        public float RandomNumberBetween(float min, float max)
        {
            return MathHelper.Lerp(min, max, (float)random.NextDouble());
        }

        void triggerSnowSplash(sled sourceSLED)
        {
            for (int i = 0; i < 20; i++)
            {
                sourceSLED.BLOWER.rearSNOW[i].active = true;
                sourceSLED.BLOWER.sideSNOW[i].active = true;

                sourceSLED.BLOWER.rearSNOW[i].position = sourceSLED.SLEDDER.position;
                sourceSLED.BLOWER.rearSNOW[i].position.Y = sourceSLED.BLOWER.rearSNOW[i].position.Y + 5;

                sourceSLED.BLOWER.sideSNOW[i].position = sourceSLED.SLEDDER.position; ;
                sourceSLED.BLOWER.sideSNOW[i].position.Y = sourceSLED.BLOWER.sideSNOW[i].position.Y + 5;

                sourceSLED.BLOWER.rearSNOW[i].velocity = sourceSLED.SLEDDER.velocity / 3f;
                // Flipping Y makes the splash go up when the sledder was falling.
                sourceSLED.BLOWER.rearSNOW[i].velocity.Y = -sourceSLED.BLOWER.rearSNOW[i].velocity.Y;

                sourceSLED.BLOWER.sideSNOW[i].velocity = sourceSLED.SLEDDER.velocity / 3f;
                sourceSLED.BLOWER.sideSNOW[i].velocity.Y = -sourceSLED.BLOWER.sideSNOW[i].velocity.Y;

                sourceSLED.BLOWER.sideparticles.AddParticle(sourceSLED.SLEDDER.position, new Vector3(RandomNumberBetween(-5, 5), RandomNumberBetween(0, 10), RandomNumberBetween(-5, 5)));

                // The side spread is ±2, halved to ±1 times the speed. The vertical spread
                // is ±3.5 / 3, about ±1.17, and the forward spread is ±1.5 / 4, about
                // ±.375. This gives a burst that is wider than it is deep.
                float spread = (.5f - (float)random.NextDouble()) * 4;
                sourceSLED.BLOWER.rearSNOW[i].velocity.X = sourceSLED.BLOWER.rearSNOW[i].velocity.X + (spread / 2.0f) * sourceSLED.BLOWER.rearSNOW[i].velocity.Length();
                spread = (.5f - (float)random.NextDouble()) * 7;
                sourceSLED.BLOWER.rearSNOW[i].velocity.Y = sourceSLED.BLOWER.rearSNOW[i].velocity.Y + (spread / 3.0f) * sourceSLED.BLOWER.rearSNOW[i].velocity.Length();
                spread = (.5f - (float)random.NextDouble()) * 3;
                sourceSLED.BLOWER.rearSNOW[i].velocity.Z = sourceSLED.BLOWER.rearSNOW[i].velocity.Z + (spread / 4.0f) * sourceSLED.BLOWER.rearSNOW[i].velocity.Length();


                spread = (.5f - (float)random.NextDouble()) * 6;
                sourceSLED.BLOWER.sideSNOW[i].velocity.X = sourceSLED.BLOWER.sideSNOW[i].velocity.X + (spread / 1.5f) * sourceSLED.BLOWER.sideSNOW[i].velocity.Length();
                spread = (.5f - (float)random.NextDouble()) * 4;
                sourceSLED.BLOWER.sideSNOW[i].velocity.Y = sourceSLED.BLOWER.sideSNOW[i].velocity.Y + (spread / 2.5f) * sourceSLED.BLOWER.sideSNOW[i].velocity.Length();
                spread = (.5f - (float)random.NextDouble()) * 5;
                sourceSLED.BLOWER.sideSNOW[i].velocity.Z = sourceSLED.BLOWER.sideSNOW[i].velocity.Z + (spread / 3.5f) * sourceSLED.BLOWER.sideSNOW[i].velocity.Length();


            }
        }


        void calculateSledderMotion(sled sourceSLED)
        {

            //first- calcualte height
            float currentheight = getlocalheight(sourceSLED.SLEDDER.position.X, sourceSLED.SLEDDER.position.Z);
            // The sledder is treated as airborne only while above the terrain and still flagged
            // midair. Once landed, it stays pinned at 2 above the ground with a fixed heading
            // (the else below).
            if (sourceSLED.SLEDDER.position.Y > currentheight && sourceSLED.SLEDDER.midair)
            {
                //flying
                if (treeCollisions(sourceSLED.SLEDDER.position, sourceSLED))
                {
                    sourceSLED.SLEDDER.slideDown();
                }
                else
                {
                    sourceSLED.SLEDDER.fly();
                }
            }
            else
            {
                if (sourceSLED.SLEDDER.midair)
                {
                    //land
                    if (soundOn)
                    {
                        smack.Play();
                        weee.Stop();
                    }
                    // The longest bail is saved on landing, using the first sled's sledder
                    // whatever sled is passed in.
                    saveBailtime();
                    sourceSLED.Lrumble = 1;
                    triggerSnowSplash(sourceSLED);

                }
                sourceSLED.SLEDDER.midair = false;
                sourceSLED.SLEDDER.position.Y = currentheight + 2;
                sourceSLED.SLEDDER.rotation.Y = 2.45f;
            }
        }





        void createCPdots(sled sourceSLED)
        {
            for (int i = 0; i < 10; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    // j / 10 runs from 0 to .9, so the ten dots lie along the checkpoint line and
                    // never reach its second end.
                    sourceSLED.CPdot[i, j] = Vector2.Lerp(HILL.checkpoint[i, 0], HILL.checkpoint[i, 1], j / 10f);
                }
            }
            // Checkpoint 0 is cleared up front, so the scan in monitorCheckpoints starts at 1 and
            // can check i - 1 safely.
            sourceSLED.checkpointCleared[0] = true;
        }

        public void saveBailtime()
        {
            if (SLED.SLEDDER.longestbail > gameData.bailtime)
            {
                // A message appears only when the medal tier rises, not on every new record. The
                // stored value is still updated below even when the tier is unchanged.
                if (medalAwarded(6, gameData.bailtime) < medalAwarded(6, SLED.SLEDDER.longestbail))
                {
                    if (medalAwarded(6, SLED.SLEDDER.longestbail) == 1)
                    {
                        ACHDISPLAY.trigger("Bronze Medal", "Awarded for ", "Longest Bail");//send message to user
                    }
                    else if (medalAwarded(6, SLED.SLEDDER.longestbail) == 2)
                    {
                        ACHDISPLAY.trigger("Silver Medal ", "Awarded for ", "Longest Bail");//send message to user
                    }
                    else if (medalAwarded(6, SLED.SLEDDER.longestbail) == 3)
                    {
                        ACHDISPLAY.trigger("Gold Medal ", "Awarded for ", "Longest Bail");//send message to user
                    }
                    else if (medalAwarded(6, SLED.SLEDDER.longestbail) == 4)
                    {
                        ACHDISPLAY.trigger("Platinum Medal ", "Awarded for ", "Longest Bail");//send message to user
                    }
                }

                gameData.bailtime = SLED.SLEDDER.longestbail;
                GameSaveRequested = true;
            }
        }

        void recordAchievements(sled sourceSLED)
        {
            if (sourceSLED.topSpeed > sourceSLED.lasttopSpeed)
            {
                newtopspeed = true;
            }

            if (sourceSLED.SLEDDER.longestbail > gameData.bailtime)
            {
                // The tier is compared but nothing is announced here, and GameSaveRequested is not
                // set, unlike in saveBailtime.
                if (medalAwarded(6, gameData.bailtime) < medalAwarded(6, sourceSLED.SLEDDER.longestbail))
                {
                }
                gameData.bailtime = sourceSLED.SLEDDER.longestbail;
            }
        }


        void updateLighting()
        {
            // Only conditions 0 to 3 are handled. Any other value leaves the previous lighting and
            // snowfall unchanged.
            if (conditions == DAY)
            {
                snowfalling = false;
                ambientLight = new Vector3(1f, 1f, 1f);
                mountainAmbientLight = new Vector3(.8f, .8f, .8f);
                terrainLight = .3f;
                treeAmbientLight = .9f;
                lightPosition = new Vector3(-.5f, -.5f, -0f);
            }
            else if (conditions == SNOW)
            {
                snowfalling = true;
                ambientLight = new Vector3(1f, 1f, 1f);
                mountainAmbientLight = new Vector3(.8f, .8f, .8f);
                terrainLight = .3f;
                treeAmbientLight = .9f;
                lightPosition = new Vector3(-.5f, -.5f, -0f);
            }
            else if (conditions == DUSK) //OVERCAST
            {
                snowfalling = false;
                ambientLight = new Vector3(.8f, .8f, .8f);
                mountainAmbientLight = new Vector3(.6f, .6f, .6f);
                terrainLight = .2f;
                treeAmbientLight = .6f;
                lightPosition = new Vector3(-.5f, -.2f, -0f);
            }
            else if (conditions == NIGHT)
            {
                snowfalling = false;
                ambientLight = new Vector3(.5f, .5f, .5f);
                mountainAmbientLight = new Vector3(.01f, .01f, .01f);
                terrainLight = .01f;
                treeAmbientLight = .3f;
                lightPosition = new Vector3(-.1f, -.5f, -.5f);
            }
        }




        void recordWin(sled sourceSLED)
        {

            System.Console.WriteLine("Recording Win");
            newBestTime = false;
            if (sourceSLED.longJump > gameData.jumptime)
            {

                if (medalAwarded(7, gameData.jumptime) < medalAwarded(7, sourceSLED.longJump))
                {
                    if (medalAwarded(7, sourceSLED.longJump) == 1)
                    {
                        ACHDISPLAY.trigger("Bronze Medal ", "Awarded for ", "Longest Jump");//send message to user
                    }
                    else if (medalAwarded(7, sourceSLED.longJump) == 2)
                    {
                        ACHDISPLAY.trigger("Silver Medal ", "Awarded for ", "Longest Jump");//send message to user
                    }
                    else if (medalAwarded(7, sourceSLED.longJump) == 3)
                    {
                        ACHDISPLAY.trigger("Gold Medal ", "Awarded for ", "Longest Jump");//send message to user
                    }
                    else if (medalAwarded(7, sourceSLED.longJump) == 4)
                    {
                        ACHDISPLAY.trigger("Platinum Medal ", "Awarded for ", "Longest Jump");//send message to user
                    }
                }

                gameData.jumptime = sourceSLED.longJump;
            }


            if (sourceSLED.topSpeed > gameData.topspeed)
            {
                if (medalAwarded(8, gameData.topspeed) < medalAwarded(8, sourceSLED.topSpeed))
                {
                    if (medalAwarded(8, sourceSLED.topSpeed) == 1)
                    {
                        ACHDISPLAY.trigger("Bronze Medal ", "Awarded for ", "Top Speed");//send message to user
                    }
                    else if (medalAwarded(8, sourceSLED.topSpeed) == 2)
                    {
                        ACHDISPLAY.trigger("Silver Medal ", "Awarded for ", "Top Speed");//send message to user
                    }
                    else if (medalAwarded(8, sourceSLED.topSpeed) == 3)
                    {
                        ACHDISPLAY.trigger("Gold Medal ", "Awarded for ", "Top Speed");//send message to user
                    }
                    else if (medalAwarded(8, sourceSLED.topSpeed) == 4)
                    {
                        ACHDISPLAY.trigger("Platinum Medal ", "Awarded for ", "Top Speed");//send message to user
                    }
                }

                gameData.topspeed = sourceSLED.topSpeed;
            }

            //get current best
            if (HILL.hillnum == 0)
                currentBest = gameData.L1;
            else if (HILL.hillnum == 1)
                currentBest = gameData.L2;
            else if (HILL.hillnum == 2)
                currentBest = gameData.L3;
            else if (HILL.hillnum == 3)
                currentBest = gameData.L4;
            else if (HILL.hillnum == 4)
                currentBest = gameData.L5;
            else
                currentBest = gameData.L6;

            // Lower times are better. An equal time is not a new best and leaves newMedal false.
            if (sourceSLED.completionTime < currentBest)
            {
                newBestTime = true;
                if (HILL.hillnum == 0)
                {
                    // A stored best earning medal 0 is taken to mean the hill was never completed.
                    // An unlock message appears only when the new time earns at least medal 1.
                    if (medalAwarded(HILL.hillnum, gameData.L1) == 0) //IF NEVER TRIED THIS HILL BEFORE!
                    {
                        if (medalAwarded(HILL.hillnum, sourceSLED.completionTime) > 0) //AND ALSO IF SUCCESSFUL COMPLETEION, THEN UNLOCK NEW HILL OMG SO EXCITED
                        {
                            ACHDISPLAY.trigger("Steamboat ", "Unlocked", "");
                        }
                    }
                    gameData.L1 = sourceSLED.completionTime;
                }
                else if (HILL.hillnum == 1)
                {
                    if (medalAwarded(HILL.hillnum, gameData.L2) == 0) //IF NEVER TRIED THIS HILL BEFORE!
                    {
                        if (medalAwarded(HILL.hillnum, sourceSLED.completionTime) > 0) //AND ALSO IF SUCCESSFUL COMPLETEION, THEN UNLOCK NEW HILL OMG SO EXCITED
                        {
                            ACHDISPLAY.trigger("Breckenridge ", "Unlocked", "");
                        }
                    }
                    gameData.L2 = sourceSLED.completionTime;
                }
                else if (HILL.hillnum == 2)
                {
                    if (medalAwarded(HILL.hillnum, gameData.L3) == 0) //IF NEVER TRIED THIS HILL BEFORE!
                    {
                        if (medalAwarded(HILL.hillnum, sourceSLED.completionTime) > 0) //AND ALSO IF SUCCESSFUL COMPLETEION, THEN UNLOCK NEW HILL OMG SO EXCITED
                        {
                            ACHDISPLAY.trigger("Aspen ", "Unlocked", "");
                        }
                    }
                    gameData.L3 = sourceSLED.completionTime;
                }
                else if (HILL.hillnum == 3)
                {
                    if (medalAwarded(HILL.hillnum, gameData.L4) == 0) //IF NEVER TRIED THIS HILL BEFORE!
                    {
                        if (medalAwarded(HILL.hillnum, sourceSLED.completionTime) > 0) //AND ALSO IF SUCCESSFUL COMPLETEION, THEN UNLOCK NEW HILL OMG SO EXCITED
                        {
                            ACHDISPLAY.trigger("Vail ", "Unlocked", "");
                        }
                    }
                    gameData.L4 = sourceSLED.completionTime;
                }
                else if (HILL.hillnum == 4)
                {
                    if (medalAwarded(HILL.hillnum, gameData.L5) == 0) //IF NEVER TRIED THIS HILL BEFORE!
                    {
                        if (medalAwarded(HILL.hillnum, sourceSLED.completionTime) > 0) //AND ALSO IF SUCCESSFUL COMPLETEION, THEN UNLOCK NEW HILL OMG SO EXCITED
                        {
                            ACHDISPLAY.trigger("Telluride ", "Unlocked", "");
                        }
                    }
                    gameData.L5 = sourceSLED.completionTime;
                }
                else
                    gameData.L6 = sourceSLED.completionTime;

                // This compares against the best from before this run, which was captured above
                // before gameData was overwritten.
                if (medalAwarded(HILL.hillnum, sourceSLED.completionTime) > medalAwarded(HILL.hillnum, currentBest))
                {
                    newMedal = true;
                }
                else
                    newMedal = false;




            }

            else
            {
                newMedal = false;
            }
        }

        /// <summary>
        /// The medal, 0 to 4 (none, bronze, silver, gold, platinum), that value earns in a row of
        /// medalTimes. Rows 0 to 5 are times, earned at or under the mark; rows 6 to 8 count
        /// upward, earned at or over it. The highest medal reached is returned.
        /// </summary>
        int medalAwarded(int category, float value)
        {
            int medalnum = 0;
            for (int k = 1; k < 5; k++)
            {
                if (category < 6 ? value <= medalTimes[category, k] : value >= medalTimes[category, k])
                    medalnum = k;
            }
            return medalnum;
        }

        /// <summary>
        /// The medal that hill 0 to 5 holds with its best time.
        /// </summary>
        int hillMedal(int hillnum)
        {
            float[] bestTimes = { gameData.L1, gameData.L2, gameData.L3, gameData.L4, gameData.L5, gameData.L6 };
            return medalAwarded(hillnum, bestTimes[hillnum]);
        }

        /// <summary>
        /// The share of all medals earned, in whole percent rounded down: the nine records' medals
        /// out of 9 x 4.
        /// </summary>
        int percentcomplete()
        {
            int medals = medalAwarded(6, gameData.bailtime) + medalAwarded(7, gameData.jumptime) + medalAwarded(8, gameData.topspeed);
            for (int i = 0; i < 6; i++)
                medals += hillMedal(i);
            return medals * 100 / (9 * 4);
        }

        /// <summary>
        /// selection 1 to 6: the first hill is always open, and hill n once hill n - 1 holds a
        /// medal.
        /// </summary>
        bool levelIsUnlocked(int selection)
        {
            return selection == 1 || hillMedal(selection - 2) > 0;
        }

        /// <summary>
        /// The highlighted hill's default weather is always open; the others once that hill holds
        /// a medal.
        /// </summary>
        bool conditionIsUnlocked(int condition)
        {
            return condition == defaultConditions[menuselection - 1] || hillMedal(menuselection - 1) > 0;
        }

        void monitorCheckpoints(sled sourceSLED)
        {
            //beware floating point comparisons!
            for (int i = 1; i < 10; i++)
            {

                if (!sourceSLED.checkpointCleared[i])
                {
                    for (int j = 0; j < 10 && !sourceSLED.checkpointCleared[i]; j++)
                    {
                        Vector2 tempvector = sourceSLED.CPdot[i, j] - new Vector2(sourceSLED.position.X, sourceSLED.position.Z);
                        float distfrompoint = tempvector.Length();
                        // Passing within 50 units of any dot on a checkpoint line counts as
                        // reaching it.
                        if (distfrompoint < 50)
                        {
                            //close enough to this check point.
                            if (!sourceSLED.checkpointCleared[i - 1])
                            {
                                sourceSLED.skipped = true;  //You must attempt all checkpoints on your way down the hill
                            }
                            else
                            {
                                sourceSLED.checkpointCleared[i] = true;  //you cleared this checkpoint!!
                                if (i == 9)
                                {
                                    //YOU FINISHED!
                                    if (soundOn)
                                    {
                                        cheer.Play();
                                    }
                                    sourceSLED.completionTime = leveltime - 8;
                                    sourceSLED.completed = true;
                                    switchAnimation(sourceSLED, 7);
                                    if (players == 1)
                                    {
                                        // Records are saved only in single player and only when
                                        // levelStage is 2. A finish that happens after the
                                        // game-over stage is not saved.
                                        if (levelStage == 2)
                                        {
                                            recordWin(sourceSLED);
                                        }
                                    }

                                    //END THE GAME
                                    if (players == 1)
                                    {
                                        levelStage = 3;
                                    }
                                    else
                                    {
                                        // In two-player mode the level ends only when the other
                                        // sled has also finished or crashed.
                                        if (sourceSLED == SLED && (SLED2.completed || SLED2.crashed)) //SLED 2 is done
                                        {
                                            levelStage = 3;
                                        }
                                        if (sourceSLED == SLED2 && (SLED.completed || SLED.crashed)) //SLED1 is done
                                        {
                                            levelStage = 3;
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
        /// The bail: the sled is crashed at this moment, and the rider is thrown from it with the
        /// sled's velocity and an upward push.
        /// </summary>
        void wipeOut(sled s)
        {
            s.crashed = true;
            // The crash HUD and cameras time themselves from completionTime + 8.
            s.completionTime = leveltime - 8;
            s.SLEDDER.velocity = s.velocity + new Vector3(0, .4f, 0);
            s.SLEDDER.midair = true;
            s.SLEDDER.longestbail = 0;
            if (soundOn)
            {
                weee.Play();
            }
            s.Lrumble = 1;
        }

        /// <summary>
        /// One player: a crash moves the race to the crash view (4). Two players: once both sleds
        /// have finished or crashed the race ends, in the crash view only when both crashed.
        /// </summary>
        void checkForCompletion()
        {
            if (levelStage != 2)
                return;
            if (players == 1)
            {
                if (SLED.crashed)
                    levelStage = 4;
            }
            else if ((SLED.completed || SLED.crashed) && (SLED2.completed || SLED2.crashed))
            {
                if (SLED.crashed && SLED2.crashed)
                    levelStage = 4;
                else
                    levelStage = 3;
            }
        }

        /// <summary>
        /// A finished sled coasts to a stop.
        /// </summary>
        void endVelocity(sled s)
        {
            s.velocity = s.velocity * .95f;
        }

        /// <summary>
        /// Clips: 0 ride, 1 lean right, 2 lean left, 3 hard right, 4 hard left, 5 ready, 6 push,
        /// 7 win, 8 float, 9 bail. calculateSledMotion plays the clip when it changes.
        /// </summary>
        void switchAnimation(sled s, int clip)
        {
            s.SLEDDER.animation = clip;
        }

        public sled otherSLED(sled theSled)
        {
            // Any sled that is not SLED maps to SLED, including SLED2.
            if (theSled == SLED)
                return SLED2;
            else
                return SLED;
        }

        public void generateFallingSnow(sled sourceSLED)
        {
            Vector3 normal = sourceSLED.FOCALPOINT - sourceSLED.cameraPosition;
            Vector3 front = VCALC.crossProductRH(normal, Vector3.UnitY);
            Vector3 up = VCALC.crossProductRH(normal, front);

            normal.Normalize();
            front.Normalize();
            up.Normalize();

            for (int i = 0; i < 25; i++)
            {
                Vector3 newParticlePosition = sourceSLED.cameraPosition;
                // Each flake is placed 5 to 100 units ahead of the camera. Its sideways and
                // vertical offsets are no larger than that distance, which fills a pyramid that
                // widens with distance.
                float distance = RandomNumberBetween(5, 100);
                newParticlePosition = newParticlePosition + normal * distance;
                newParticlePosition = newParticlePosition + front * RandomNumberBetween(-distance, distance);
                newParticlePosition = newParticlePosition + up * RandomNumberBetween(-distance, distance);
                snowparticles.AddParticle(newParticlePosition, new Vector3(0, -5, 0));
            }
            // The camera is set after the flakes are added, so the particle system draws them from
            // this sled's viewpoint.
            snowparticles.SetCamera(Matrix.CreateLookAt(sourceSLED.cameraPosition, sourceSLED.FOCALPOINT, sourceSLED.cameraUp), projectionMatrix);

        }

        public void moveBackToMap(sled sourceSLED)
        {
            ///THIS LETS THE PLAYER REDO AN OLD COURSE IN SINGLE PLAYER MODE

            //MAKE THE MAP (500,y,-500)

            while (sourceSLED.position.X > 507)
            {
                sourceSLED.position.X = sourceSLED.position.X - 1;
            }

            while (sourceSLED.position.X < 5)
            {
                sourceSLED.position.X = sourceSLED.position.X + 1;
            }


            while (sourceSLED.position.Z < -507)
            {
                sourceSLED.position.Z = sourceSLED.position.Z + 1;
            }

            while (sourceSLED.position.Z > -5)
            {
                sourceSLED.position.Z = sourceSLED.position.Z - 1;
            }
        }

    }
}
