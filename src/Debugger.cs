/*
 * Shows a log of text lines in the top-left corner that scrolls upward and drops the oldest line
 * over time. The static d points at the most recently constructed instance, and Output and clear
 * go through it, so one must be built first. add appends a line and recomputes the box width.
 * update pauses for counter calls, then moves timer down until the top line is removed. draw
 * paints a translucent box and the lines offset by timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using System.Linq;

namespace WorldOfWar
{
    class Debugger : Drawable
    {
        /// <summary>
        /// Vertical offset of the first line in pixels. It only moves down to -25 before the oldest
        /// line is removed.
        /// </summary>
        float timer;
        /// <summary>
        /// Number of update calls to wait before scrolling resumes.
        /// </summary>
        int counter;
        IList<string> strings;
        SpriteFont font;

        public static Debugger d;

        public static void Output(string s)
        { d.add(s); }

        /// <summary>
        /// Resets the width but leaves timer and counter as they are.
        /// </summary>
        public static void clear()
        { d.strings.Clear();
              d.maxLength = 0; }

        bool on = true;

        /// <summary>
        /// Width of the background box: the widest line plus 10 pixels, or 0 when empty.
        /// </summary>
        int maxLength;

        public Debugger(SpriteFont spritefont)
        {
            d = this;
            timer = 0f;
            font = spritefont;
            strings = new List<string>();
            counter = 0;
        }

        public void add(string s)
        {
            addString(s);

            // With fewer than three lines the log holds still for 30 updates. Otherwise scrolling
            // continues at once.
            if (strings.Count() < 3)
            {
                counter = 30;
            }
            else
            {
                counter = 0;
            }
        }

        private void removeString(int index)
        {
            strings.RemoveAt(index);
            calcMaxWidth();
        }

        private void calcMaxWidth()
        {
            if (strings.Count() > 0)
            {
                maxLength = 0;
                foreach (string s in strings)
                {
                    int stringLength = (int)font.MeasureString(s).X;
                    if (stringLength > maxLength)
                    {
                        maxLength = stringLength;
                    }
                }
                if (maxLength > 0)
                {
                    maxLength += 10;
                }
            }
            else
            {
                maxLength = 0;
            }
        }

        private void addString(string s)
        {
            strings.Add(s);
            calcMaxWidth();
        }
        
        public void update()
        {
            if (strings.Count() > 0)
            {
                // A longer log scrolls faster: 2 pixels per update above six lines, 1 above four,
                // otherwise 0.6.
                if (counter > 0) { counter--; return; }
                if (strings.Count() > 6)
                {
                    timer -= 2f; }
                else if (strings.Count() > 4) {
                    timer -= 1f; 
                }
                else 
                { timer -= 0.6f; }

                if (timer <= -25)
                {
                    removeString(0);
                    if (strings.Count() < 3)
                    {
                        counter = 30;
                    }
                    else
                    {
                        counter = 0;
                    }
                    // After a removal the next line starts at -5, so it scrolls 20 more pixels
                    // before it goes.
                    timer = -5f;
                }
            }
        }

        public void draw(SpriteBatch spriteBatch, PrimitiveBatch b)
        {
            if (!on) return;

            b.Begin(PrimitiveType.TriangleList);
            // The box height follows the scroll. For example, 3 lines at timer -5 gives -5 + 60 +
            // 10 = 65 pixels.
            b.AddRectangle(0, 0, maxLength, (int)timer + 20 * strings.Count() + 10, Color.FromNonPremultiplied(0, 0, 0, 128));
            b.End();
            
            spriteBatch.Begin();
            int add = 0;
            foreach (string s in strings)
            {
                // Lines are 20 pixels apart, starting at the scrolled offset.
                spriteBatch.DrawString(font, s, new Vector2(0, timer + add), Color.White);
                add += 20;
            }
            spriteBatch.End();
        }
    }
}
