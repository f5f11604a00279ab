/*
 * A boxed, multi-line message that registers itself for drawing and timer ticks, then fades out
 * and hides. Popups without an explicit y stack below the previous one through the static
 * currentYPos. ticks counts timer events until maxTicks. draw then lowers alpha by 5 per call
 * until the label is invisible. showAgain restarts the cycle, and dispose unregisters from both
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace WorldOfWar
{
    class PopupMessage : Drawable, ActionListener
    {
        private LabelMultipleLines label;
        private int ticks;
        public bool visible;
        bool disposing;
        int alpha;
        private int maxTicks;

        /// <summary>
        /// Shared y position for the next stacked popup. It grows by each label's height until a
        /// popup with an explicit y resets it.
        /// </summary>
        private static int currentYPos;


        /// <summary>
        /// A y of -1 means the popup is placed below the last one.
        /// </summary>
        public PopupMessage(int maxTicks, params string[] text)
        :this(maxTicks, -1, text) {

        }

        public PopupMessage(int maxTicks, int y, params string[] text)
        {
            this.maxTicks = maxTicks;
            visible = true;
            // text needs at least one string. The first starts the label and the rest become
            // further lines.
            string first = text[0];
            if (y == -1)
            {
                y = currentYPos;
            }
            else
            {
                currentYPos = y; // reset 
            }

            label = new LabelMultipleLines(50, y, 380, first, Res.font18, Color.Black, 1);
            for (int ctr = 1; ctr < text.Count() ; ctr++)
            {
                label.addText(text[ctr]);
            }
            label.bgOn = true;
            label.bgColor = new Color(225, 225, 250);
            label.borderOn = true;
            label.borderColor = new Color(0, 0, 139);
            disposing = false;
            

            // For example, a defeat message at y 250 followed by a victory popup with no y puts
            // the victory popup just under the defeat message.
            currentYPos += label.getHeight();
            Res.draw.Add(this);
            GameTimer.timer.addActionListener(this);
        }

        public void draw(SpriteBatch s, PrimitiveBatch p)
        {
           
            if (disposing)
            {
                // Starting from 255, 51 draw calls bring alpha exactly to 0, which hides the
                // popup.
                alpha-=5;
                if (alpha <= 0)
                {
                    visible = false;
                }
                setColorOfLabel();
            }

            // A hidden popup stays in Res.draw until dispose removes it. It just stops painting.
            if (!visible) return;


            label.draw(s, p);
            
            
        }

        private void setColorOfLabel()
        {
            label.bgColor = Color.FromNonPremultiplied(225, 225, 250, alpha);
            label.color = Color.FromNonPremultiplied(0, 0, 0, alpha);
             label.borderColor = Color.FromNonPremultiplied(0, 0, 139, alpha);
        }

        public void showAgain()
        {
            // Restores full opacity and listens again only if not already registered, so ticks are
            // not counted twice.
            alpha = 255;
            setColorOfLabel();                    
            ticks = 0;
            visible = true;
            disposing = false;
            if (!GameTimer.timer.containsActionListener(this))
            {
                GameTimer.timer.addActionListener(this);
            }
        }

        public void dispose()
        {
            visible = false;
            if (GameTimer.timer.containsActionListener(this))
            {
                GameTimer.timer.removeActionListener(this);
            }

            if (Res.draw.Contains(this))
            {
                Res.draw.Remove(this);
            }
        }

        public void actionPerformed(string message, object obj, object value)
        {
            ticks++;
            // At maxTicks the fade starts and the timer listener is dropped. The rest of the fade
            // is driven by draw calls.
            if (ticks == maxTicks)
            {
                disposing = true;
                alpha = 255;
                GameTimer.timer.removeActionListener(this);
            }
        }
    }
}
