/*
 * Draws a text button with an optional shaded background and reports whether a screen point falls
 * inside it. Its size is measured from the font at construction and again whenever text or marginH
 * is assigned. draw and overlap place the left edge with the same alignment formula, so the drawn
 * box and the clickable box match. Hidden buttons neither draw nor register hits.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace WorldOfWar {
    class Button:ClickableShape,Drawable {

        public const int generalMargin = 5;
        /// <summary>
        /// align multiplies half the width: 0 puts x at the left edge, 1 centers the button on x,
        /// and 2 puts x at the right edge.
        /// </summary>
        public const int ALIGN_LEFT = 0;
        public const int ALIGN_RIGHT = 2;

        public int align;
        public SpriteFont font;
        public Color color;
        public int x, y;
        public Color bgColor;
        public bool bg;
        public bool selected;
        public bool hidden;

        private int marginH1;
        public int marginH {
            get { return marginH1; }
            set { 
                marginH1 = value;
                this.calcSize();
            }
        }

        private string text1;
        public string text {
            get { return text1; }
            set {
                text1 = value;
                this.calcSize();
            }
        }
        private int width;
        private int height;
                
        public Button(int x,int y,String text,SpriteFont font,Color color,int align){
            this.x=x;
            this.y=y;
            this.font=font;
            this.text1=text;
            this.align=align;
            this.color=color;
            this.bg = true;
            this.bgColor = new Color(100, 100, 150, 128);
            this.marginH1 = generalMargin;

            selected = false;
            hidden = false;

            calcSize();

            
        }

        /// <summary>
        /// Width pads the measured text by marginH on each side, so text measuring 30 wide with
        /// margin 5 gives 40; height is the bare text height. Assigning font directly does not
        /// re-measure.
        /// </summary>
        private void calcSize() {
            Vector2 size = font.MeasureString(text1);
            width = (int) size.X + 2 * marginH1;
            height = (int) size.Y;
        }

        public Button(int x, int y, String text, SpriteFont font, Color color)
            : this(x, y, text, font, color, 0) { }

        public void draw(SpriteBatch spriteBatch, PrimitiveBatch b) {
            if (hidden)
                return;

            // selected forces a light green background even when bg is false.
            if (bg||selected) {
                Color paint = bgColor;
                if (selected)
                    paint = Color.LightGreen;
                b.Begin(PrimitiveType.TriangleList);
                b.AddRectangleSpecial(x-align*width/2,y,width,height,paint);
                b.End();
            }

            spriteBatch.Begin();
            spriteBatch.DrawString(font, text1, new Vector2(x - align * width / 2+marginH1, y), color);
            spriteBatch.End();
        }

        public override bool overlap(int x, int y) {
            if (this.hidden)
                return false;

            int x_l = this.x - align * width / 2;
            if (x >= x_l && x <= x_l + width && y >= this.y && y <= this.y + height)
                return true;
            return false;
        }

        public override string ToString() {
            return this.text;
        }

    }
    
}
