/*
 * Queues up to five three-line messages and shows them one at a time as a panel that slides up,
 * holds, and slides back down. trigger puts a message in the first free slot. draw moves a
 * countdown forward on each call and turns it into a 0-to-1 stage that sets the panel's height.
 * When the countdown runs out, draw drops the message on show and starts the next one. Messages
 * only move through the queue while draw keeps being called.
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
using CustomAvatarAnimation;

namespace Sledder
{
    class achievmentDisplay
    {
        /// <summary>
        /// The three arrays are parallel: index i in each holds one line of the same message, and
        /// an empty string in messageQueue marks a free slot.
        /// </summary>
        string[] messageQueue = new string[5];
        string[] messageQueue2 = new string[5];
        string[] messageQueue3 = new string[5];

        /// <summary>
        /// Seconds left in the current cycle, starting from 3. dormant means no message is on
        /// screen, so the next expiry starts slot 0 instead of throwing it away.
        /// </summary>
        float displaycountdown = 0;
        bool dormant = true;

        public achievmentDisplay()
        {
            this.messageQueue[0] = "";
            this.messageQueue[1] = "";
            this.messageQueue[2] = "";
            this.messageQueue[3] = "";
            this.messageQueue[4] = "";
            this.messageQueue2[0] = "";
            this.messageQueue2[1] = "";
            this.messageQueue2[2] = "";
            this.messageQueue2[3] = "";
            this.messageQueue2[4] = "";
            this.messageQueue3[0] = "";
            this.messageQueue3[1] = "";
            this.messageQueue3[2] = "";
            this.messageQueue3[3] = "";
            this.messageQueue3[4] = "";
        }

        /// <summary>
        /// Uses the first slot whose first line is empty. When all five are taken, nothing is
        /// stored. Passing "" as message leaves that slot still counted as free.
        /// </summary>
        public void trigger(String message, String message2, String message3)
        {
            for (int i = 0; i < 5; i++)
            {
                if (this.messageQueue[i] == "")
                {
                    this.messageQueue[i] = message;
                    this.messageQueue2[i] = message2;
                    this.messageQueue3[i] = message3;
                    return;
                }
            }
        }

        public void draw(SpriteBatch spriteBatch, Texture2D panel, SpriteFont font)
        {
            // The fixed step of 0.016 per call sets the timing to about 60 draws per second.
            if (displaycountdown > 0)
                displaycountdown -= .016f;
            if (displaycountdown < 0)
                displaycountdown = 0;


            float stage = 0;
            //slide up from the bottom of the screen
            if (displaycountdown > 2.5f)
            {
                // At a countdown of 2.75, stage = (3 - 2.75) * 2 = 0.5, halfway up. It reaches 1
                // at 2.5.
                stage = (3 - displaycountdown) * 2f;
            }//hold in place for two seconds
            else if (displaycountdown > .5f)
            {
                stage = 1f;
            }//slide back down
            else if (displaycountdown > 0)
            {
                // A countdown of 0.25 gives stage 0.5 on the way down.
                stage = displaycountdown * 2f;
            }
            else
            {
                if (messageQueue[0] != "")
                {
                    if (this.dormant)
                    {
                        this.dormant = false;
                        this.displaycountdown = 3f;
                    }
                    else 
                    {
                        //shift queue over
                        this.messageQueue[0] = "";
                        for (int i = 1; i < 5; i++)
                        {
                            this.messageQueue[i - 1] = this.messageQueue[i];
                            this.messageQueue2[i - 1] = this.messageQueue2[i];
                            this.messageQueue3[i - 1] = this.messageQueue3[i];
                        }
                        this.messageQueue[4] = "";
                        this.messageQueue2[4] = "";
                        this.messageQueue3[4] = "";

                        stage = 0f;
                        //message waiting!
                        if (messageQueue[0] != "")
                        {
                            this.displaycountdown = 3f;
                        }
                        else
                        {
                            // Nothing is waiting, so the next message that arrives goes through
                            // the dormant branch and starts at once.
                            this.dormant = true; ;
                        }
                    }
                }
            }




            // Stage 0 puts the panel's top at y 705, and stage 1 raises it 350 to 355. The three
            // text rows sit 35, 55 and 75 below it.
            spriteBatch.Draw(panel, new Vector2(200, 705 - 350 * stage), Color.White);
            spriteBatch.DrawString(font, messageQueue[0], new Vector2(360, 740 - 350 * stage), Color.White);
            spriteBatch.DrawString(font, messageQueue2[0], new Vector2(360, 760 - 350 * stage), Color.White);
            spriteBatch.DrawString(font, messageQueue3[0], new Vector2(360, 780 - 350 * stage), Color.White);
        }
    }
}
