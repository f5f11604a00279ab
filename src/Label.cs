/*
 * Draws a single line of text at a position, aligned left, centered or right by the same
 * half-width multiplier the buttons use, and can be hidden through visible. Unlike a button it has
 * no background and no hit test.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using System;

namespace WorldOfWar {
    class Label :Drawable{

        public int align;
        public SpriteFont font;
        public Color color;
        public int x, y;
        public bool visible;

        private string text1;
        private int width;
        private int height;
                

        public string text {
            get { return text1; }
            set {
                text1 = value;
                calcSize();
            }
        }
                
        public Label(int x,int y,String text,SpriteFont font,Color color,int align) { 
            this.x=x;
            this.y=y;
            this.font=font;
            this.text1=text;
            this.align=align;
            this.color=color;
            visible = true;
            this.calcSize();
        }

        public Label(int x, int y, String text, SpriteFont font, Color color )
            : this(x,y,text, font, color,0) { }

        /// <summary>
        /// Size is re-measured only here, which runs from the constructor and the text setter;
        /// changing font alone keeps the old size.
        /// </summary>
        private void calcSize() {
            Vector2 size = font.MeasureString(text1);
            width = (int)size.X + 2;//Kerning
            height = (int)size.Y;
        }

        public void draw(SpriteBatch spriteBatch,PrimitiveBatch b) {
            if (!visible)
                return;

            spriteBatch.Begin();
            // With align 2 and width 80, x=200 draws from 120, which puts x at the right edge.
            spriteBatch.DrawString(font, text1, new Vector2(x-align*width/2, y), color);
            spriteBatch.End();
        }

        public override string ToString() {
            return this.text;
        }
    }
}
