/*
 * Main menu that builds its title, buttons and the human and bot counters once. showContent
 * re-registers them in Res whenever another screen returns here. Clicks arrive in actionPerformed,
 * which opens Options, Help or a new Spiel with the current counts, exits, or adjusts the counts.
 * The counters keep humans plus bots between 2 and 12, with each count at least 0, and change the
 * other count when one change would break that.
 */
using System;
using Microsoft.Xna.Framework.Graphics;

namespace WorldOfWar
{
	class Menu: ActionListener
	{
		Game1 game;
		Drawable title;
		Button buttonStart, buttonHelp, buttonOptions, buttonExit;

		Label humans;
		Button humansRemove, humansAdd;
		Label humansCount;
		int anzHumans;

		int anzBots;
		Label bots;
		Button botsRemove, botsAdd;
		Label botsCount;

		public Menu (Game1 game)
		{
			this.game = game;
			this.anzHumans = 1;
			this.anzBots = 3;
			initContent ();
			showContent ();
		}

		public void showContent ()
		{
			// Null, so that the device back button exits the game from the menu (see
			// GameHandler.pressedButtonBack).
			GameHandler.handler.listener = null;

			Debugger.clear ();
			Res.clearLists ();
			GameHandler.bg = Res.bg_menu;
			Res.draw.Add (title);
			Res.addB (buttonStart);
			Res.draw.Add (humans); Res.draw.Add (humansCount);
			Res.addB (humansRemove); Res.addB (humansAdd);
			Res.draw.Add (bots); Res.draw.Add (botsCount);
			Res.addB (botsRemove); Res.addB (botsAdd);
			Res.addB (buttonHelp);
			Res.addB (buttonOptions);
			Res.addB (buttonExit);
		}

		private void initContent ()
		{
			SpriteFont f = Res.font32;
			int marginAddRem = 15;
			title = new Label (90, 100, "World Of War", f, new Microsoft.Xna.Framework.Color (255, 220, 220));

			buttonStart = new Button (50, 200, "Start New Game", f, new Microsoft.Xna.Framework.Color (50, 20, 20));

			humans = new Label (80, 268, "Humans:", Res.font32, Microsoft.Xna.Framework.Color.Black);
			humansRemove = new Button (260, 268, "-", Res.font32, Microsoft.Xna.Framework.Color.Black);
			humansRemove.marginH = marginAddRem;
			humansCount = new Label (345, 268, anzHumans.ToString (), Res.font32, Microsoft.Xna.Framework.Color.Black, 1);
			humansAdd = new Button (370, 268, "+", Res.font32, Microsoft.Xna.Framework.Color.Black);
			humansAdd.marginH = marginAddRem;

			bots = new Label (80, 336, "Bots:", Res.font32, Microsoft.Xna.Framework.Color.Black);
			botsRemove = new Button (260, 336, "-", Res.font32, Microsoft.Xna.Framework.Color.Black);
			botsRemove.marginH = marginAddRem;
			botsCount = new Label (345, 336, anzBots.ToString (), Res.font32, Microsoft.Xna.Framework.Color.Black, 1);
			botsAdd = new Button (370, 336, "+", Res.font32, Microsoft.Xna.Framework.Color.Black);
			botsAdd.marginH = marginAddRem;

			buttonHelp = new Button (270, 500, "Help", f, new Microsoft.Xna.Framework.Color (50, 20, 20));

			buttonOptions = new Button (270, 570, "Options", f, new Microsoft.Xna.Framework.Color (50, 20, 20));

			buttonExit = new Button (270, 640, "Exit", f, new Microsoft.Xna.Framework.Color (50, 20, 20));

			buttonStart.addActionListener (this);
			buttonHelp.addActionListener (this);
			buttonOptions.addActionListener (this);
			buttonExit.addActionListener (this);
			botsAdd.addActionListener (this);
			botsRemove.addActionListener (this);
			humansRemove.addActionListener (this);
			humansAdd.addActionListener (this);
		}

		public void actionPerformed (string action, object obj, object value)
		{
			if (obj.Equals (buttonExit)) {
				game.Exit ();
			} else if (obj.Equals (buttonOptions)) {
				new Options (this);
			} else if (obj.Equals (buttonHelp)) {
				new Help (this);
			} else if (obj.Equals (buttonStart)) {
				// Options and Help show themselves from their constructors, so creating one
				// switches the screen. Spiel receives the current counts.
				new Spiel (this, anzHumans, anzBots);
			} else if (obj.Equals (humansAdd)) {
				addHuman ();
			} else if (obj.Equals (humansRemove)) {
				removeHuman ();
			} else if (obj.Equals (botsAdd)) {
				addBot();
			} else if (obj.Equals(botsRemove)) {
				removeBot();
			}
		}

		/// <summary>
		/// Example: with 10 humans and 2 bots, adding a human gives 11. The sum 13 exceeds 12, so
		/// bots drop to 1.
		/// </summary>
		void addHuman()
		{
			anzHumans++;
			if (anzHumans > 12) {
				anzHumans = 12;
			}
			if (anzHumans + anzBots > 12) {
				anzBots = 12-anzHumans;
			}
			updateText();
		}

		/// <summary>
		/// Example: with 1 human and 1 bot, removing the human gives 0. The sum 1 is below 2, so
		/// bots rise to 2.
		/// </summary>
		void removeHuman()
		{
			anzHumans--;
			if (anzHumans < 0) {
				anzHumans = 0;
			}
			if (anzHumans + anzBots < 2) {
				anzBots = 2-anzHumans;
			}
			updateText();
		}

		/// <summary>
		/// Mirror of addHuman with the roles swapped. Humans shrink when the total would pass 12.
		/// </summary>
		void addBot()
		{
			anzBots++;
			if (anzBots > 12) {
				anzBots = 12;
			}
			if (anzBots + anzHumans > 12) {
				anzHumans = 12-anzBots;
			}
			updateText();
		}

		/// <summary>
		/// Mirror of removeHuman. Humans grow when the total would fall below 2.
		/// </summary>
		void removeBot()
		{
			anzBots--;
			if (anzBots < 0) {
				anzBots = 0;
			}
			if (anzBots + anzHumans < 2) {
				anzHumans = 2-anzBots;
			}
			updateText();
		}

		/// <summary>
		/// Only the labels are refreshed here. The counts themselves are read when Start is
		/// pressed.
		/// </summary>
		void updateText()
		{
			humansCount.text = anzHumans.ToString ();
			botsCount.text = anzBots.ToString ();
		}
	}
}
