/*
 * Game-wide handler. It draws a fixed 480x800 background, then every Drawable in Res.draw. It
 * forwards taps to every ClickableShape in Res.click. It routes the device back button to the
 * current screen's listener, or exits the game when no listener is set.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WorldOfWar
{
	class GameHandler: Res
	{
		public static Texture2D bg;
		public static GameHandler handler;
		private Game1 game;
		public ActionListener listener;

		public GameHandler(Game1 game)
		{
			// Stored statically before Res.init so that screens can reach it through
			// GameHandler.handler.
			handler = this;

			Res.init ();
			this.game = game;
		}

		public void draw(SpriteBatch spriteBatch, PrimitiveBatch primitiveBatch)
		{

			if (bg != null) {
				spriteBatch.Begin ();
				spriteBatch.Draw (bg, new Rectangle (0, 0, 480, 800), Color.White);
				spriteBatch.End ();
			}

			// A listener that runs during drawing or clicking can rebuild Res.draw or Res.click,
			// and then the foreach throws InvalidOperationException. The catch ends that pass
			// quietly, skipping the remaining items.
			try {
				foreach (Drawable d in Res.draw) {
					d.draw (spriteBatch, primitiveBatch);
				}
			} catch (InvalidOperationException) {}
		}

		internal void mouseHit (Microsoft.Xna.Framework.Vector2 loc)
		{
			try {
				foreach (ClickableShape c in Res.click) {
					c.click (loc);
				}
			} catch (InvalidOperationException) {}
		}

		internal void pressedButtonBack ()
		{
			if (listener != null) {
				listener.actionPerformed ("back", this, null);
			} else {
				game.Exit ();
			}
		}
	}
}
