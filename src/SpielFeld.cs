/*
 * Game board that generates the countries (Land) filling the grid, wires each one to the Spiel as
 * a listener, draws them in layered passes, and routes taps to the first country containing the
 * point. Grid indices map to screen pixels through toDispCoordX and toDispCoordY, with odd columns
 * shifted up by half a cell. The strip at y of 770 or more is a black bar that never counts as
 * board.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WorldOfWar
{
	class SpielFeld: ClickableShape, Drawable
	{
		public const int dimX = 27;
		public const int dimY = 50;

		private const int refX = -6;
		private const int refY = -19;
		public System.Collections.Generic.List<Land> lander;
		private Spiel spiel;

		public SpielFeld(Spiel spiel)
		{
			this.spiel = spiel;
			createLander ();

			foreach (Land l in lander) {
				l.calcNachbarLander ();
				l.calcGrenzen ();
				l.addActionListener (this.spiel);
			}
		}

		/// <summary>
		/// Draws fills, then borders, then foreground for all countries in turn, so each later pass
		/// draws over every country's earlier ones.
		/// </summary>
		public void draw(SpriteBatch s, PrimitiveBatch b)
		{
			s.Begin ();
			foreach (Land l in this.lander) {
				l.draw (s);
			}
			s.End ();
			b.Begin (PrimitiveType.LineList);
			foreach (Land l in this.lander) {
				l.drawFrontiers (b);
			}
			b.End ();

			s.Begin ();
			foreach (Land l in this.lander) {
				l.drawForeground (s);
			}
			s.End ();
			b.Begin (PrimitiveType.TriangleList);
			b.AddRectangle (0, 770, 480, 30, Color.Black);
			b.End ();
		}

		public static int toDispCoordX(int i)
		{
			return i * 18 + refX;
		}

		public static int toDispCoordY(int i, int j)
		{
			// Example: i=3, j=2 gives 32 - 8 - 19 = 5, while i=4, j=2 gives 32 + 0 - 19 = 13.
			// toDispCoordX(3) is 54 - 6 = 48.
			return j * 16 + i%2 * -8 + refY;
		}

		public static int toDispCoordX(float i)
		{
			return (int) (i * 18.0f + refX);
		}

		public static int toDispCoordY(float i, float j)
		{
			return (int) (j * 16.0f + i%2.0f * -8.0f + refY);
		}

		public override bool overlap (int x, int y)
		{
			if (y >= 770) {
				return false;
			}

			foreach (Land l in this.lander) {
				if (l.overlap (x, y)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Overrides the base click: only the first country containing the point receives click,
		/// and the board's own listeners are not notified.
		/// </summary>
		public override bool click (Vector2 loc)
		{
			if (loc.Y >= 770) {
				return false;
			}

			bool found = false;
			foreach (Land l in this.lander) {
				if (l.overlap ((int)loc.X, (int)loc.Y)) {
					found = true;
					l.click (loc);
					break;
				}
			}
			return found;
		}

		/// <summary>
		/// The first country starts at (0,0) with a size from landSize-10 up to but not including
		/// landSize+10, since Random.Next excludes max. Each pass then fills every free region from
		/// Gebiet.checkSpaces. Regions of at least max cells get a random size, regions from min to
		/// max get exactly their size, and smaller ones are counted in k. Passes repeat until k
		/// reaches the number of free regions found afterwards. Each leftover region then goes to
		/// the first country adjacent to its position, if there is one.
		/// </summary>
		private void createLander()
		{
			Gebiet.reset ();
			Land.reset ();
			lander = new System.Collections.Generic.List<Land> ();
			int k;
			Random r = Res.random;
			int s = Options.landSize;
			int min = s - 10;
			int max = s + 10;
			lander.Add (Land.generate (r.Next (min, max), 0, 0));
			System.Collections.Generic.List<Leerraum> leer = Gebiet.checkSpaces ();
			do {
				k = 0;
				foreach (Leerraum l in leer) {
					if (l.platz >= max) {
						lander.Add (Land.generate (r.Next (min, max), l.x, l.y));
					} else if(l.platz >= min) {
						lander.Add (Land.generate (l.platz, l.x, l.y));
					} else {
						k++;
					}
				}
				leer = Gebiet.checkSpaces ();
			} while(k < leer.Count);

			foreach (Leerraum l in leer) {
				Gebiet g = new Gebiet (l.x, l.y);
				var list = g.angrenzendeLander ();
				if(list.Count > 0) {
					list.ElementAt(0).addLeerraum(l);
				}
			}
		}
	}
}
