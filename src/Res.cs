/*
 * Static shared resources: textures, fonts, the random generator, and the two lists that
 * GameHandler draws and hit-tests. init must run before the lists or random are used. Screens call
 * clearLists, which also drops every game timer listener, and then register their own items.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace WorldOfWar
{
	class Res
	{
		public static Texture2D bg_menu;
		public static SpriteFont font18, font32;
		public static Texture2D feld, feld_ausgewahlt, feld_ausgewahlt2, anzeige;
		public static EList<Drawable> draw;
		public static EList<ClickableShape> click;
		public static Random random;
		public static Texture2D[] troops;

		public static void removeB(Object o) {
			Res.click.Remove ((ClickableShape)o);
			Res.draw.Remove ((Drawable)o);
		}

		/// <summary>
		/// o must be both a ClickableShape and a Drawable. A ClickableShape that is not Drawable is
		/// added to click before the second cast throws.
		/// </summary>
		public static void addB(Object o) {
			Res.click.Add ((ClickableShape)o);
			Res.draw.Add ((Drawable)o);
		}

		public static void clearLists ()
		{
			GameTimer.timer.removeAllActionListener ();
			draw.Clear ();
			click.Clear ();
		}

		public static void disposeAll()
		{
			bg_menu.Dispose ();
			feld.Dispose ();
		}

		internal static void init ()
		{
			draw = new EList<Drawable> ();
			click = new EList<ClickableShape> ();
			random = new Random ();
			troops = new Texture2D[Land.truppenStarkeMax];
		}
	}
}
