/*
 * Wraps a string into lines no wider than a fixed width and draws them stacked, with an optional
 * filled background and border. Each line keeps an x offset for left, centred or right alignment.
 * The constructor takes one line height from the whole text and passes the text to addText.
 * addText splits it recursively using getLargestLengthFitsIn and records each piece through
 * addTextToList. Later addText calls append more lines below the existing ones.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System.Linq;

namespace WorldOfWar
{

    internal class LabelMultipleLines : Drawable
    {
        private int x, y;
        SpriteFont font;
		String text1;
		int align;
		public Color color;
        public Color bgColor;
        public bool bgOn;
        public Color borderColor;
        public bool borderOn;

		/// <summary>
		/// Each entry holds a line's text and its x offset from the label's left edge.
		/// </summary>
		List<Tuple<String,int>> lines;

		int width, height;
        public int marginY;

		public LabelMultipleLines(int x, int y, int w, String text, SpriteFont font, Color color)
            :this(x,y,w,text,font,color,0)
		{

		}

		public LabelMultipleLines(int x, int y, int w, String text, SpriteFont font, Color color,
			                      int align)
		{
			this.x = x;
			this.y = y;
			this.width = w;
			this.font = font;
			this.text1 = text;
			// Every line, including lines added later, advances by this height plus marginY.
			this.height = (int)font.MeasureString(text).Y;
			this.marginY = 0;
			this.align = align;
			this.color = color;
			this.lines = new List<Tuple<string, int>>();

			this.bgOn = false;
			this.bgColor = Color.Transparent;
			this.borderOn = false;
			this.borderColor = Color.Transparent;

			this.addText(text);
		}

		public void addText(String text)
		{
			
			text = text.Trim(); 	
			int l = (int)font.MeasureString(text).X;
			// Text strictly narrower than the width is kept whole; an empty string still adds one
			// empty line.
			if(l < this.width || text.Length == 0)
			{
				addTextToList(text);
				return;
			}
			int largestLength = getLargestLengthFitsIn(this.width,text,this.font);

			// The piece may keep a trailing space or hyphen, which is measured for alignment; the
			// rest is trimmed and wrapped recursively.
			addTextToList(text.Substring(0,largestLength));
			text = text.Substring(largestLength).Trim();
			this.addText(text);
		}

		private void addTextToList (String text)
		{
			//calc x offset of the text
			int l = (int)font.MeasureString(text).X;
			int offsetX = 0;
			if(align == 1)
			{
				// Example: width 200 and line width 81 give 100 - 40 = 60, because l/2 is integer
				// division.
				offsetX = (int)(this.width / 2f - l / 2);
			}
			if(align == 2)
			{
				offsetX = this.width-l;
			}

			var t = new Tuple<String,int>(text,offsetX);
			lines.Add(t);
		}

		/// <summary>
		/// Cuts after the last space or hyphen inside the longest fitting prefix, or at that
		/// prefix's end if it has none. The cut is at least one character, so addText's recursion
		/// always ends. Example: if "hello world" fits only up to "hello wo", the result is 6.
		/// </summary>
		private static int getLargestLengthFitsIn(int width,String text, SpriteFont font)
		{
			int result = 0;
			int fitting = 0;
			for(int i = 0; i < text.Count<char>();i++)
			{
				if(font.MeasureString(text.Substring(0,i+1)).X > width)
				{
					break;
				}else
				{
					fitting = i+1;
					//prüfen, ob ein Leerezeichen vorhanden ist. Wenn ja wird das neue Ergebnis als längstes
					//bester angesehen.
					String v = text.Substring(i,1);
					if(v.Equals(" ") || v.Equals("-"))
					{
						result = i+1;
					}
				}
			}
			if(result == 0)
			{
				result = Math.Min(text.Length, Math.Max(1, fitting));
			}
			return result;
		}

		/// <summary>
		/// Example: 3 lines with height 20 and marginY 4 give 72.
		/// </summary>
		public int getHeight()
		{
			//Koordinat der letzte Zeile
			return this.lines.Count<Tuple<String,int>>()*(this.height+this.marginY);
		}
       
		/// <summary>
		/// Starts and ends its own SpriteBatch, so it must be called while no Begin is active.
		/// </summary>
		public void draw (SpriteBatch s, PrimitiveBatch p)
		{
			// The background and border are drawn before the text so the text stays on top.
			if (this.bgOn) {
				//calc height of the rectangle
				int height = this.lines.Count<Tuple<String,int>> () * (this.height + this.marginY);

				p.Begin (PrimitiveType.TriangleList);
				p.AddRectangle (this.x, this.y, this.width, height, this.bgColor);
				p.End ();
			}

			if (this.borderOn) {
				//calc height of the rectangle
				int height = this.lines.Count<Tuple<String,int>> () * (this.height + this.marginY);

				p.Begin (PrimitiveType.LineList);
				p.AddRectangleUnfilled (this.x, this.y, this.width, height, this.borderColor);
				p.End ();
			}

			//calc Text
			s.Begin ();
			int yo = this.y;
			foreach (Tuple<String,int> t in lines) {
				s.DrawString (this.font, t.a, new Vector2 (this.x + t.b, yo), this.color);
				yo = yo + this.height + this.marginY;
			}
			s.End ();
		}


    }
}
