/*
 * Help screen that shows instruction text beside one hand-built demo country, and cycles that
 * country through plain, selected and attacked highlighting on timer ticks. The constructor builds
 * the widgets once. showContent then registers them in Res's lists and subscribes to the game
 * timer. Back, either on screen or from the device, returns to the menu, and Tutorial creates a
 * Tutorial for the same menu.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WorldOfWar
{
	class Help: ActionListener, Drawable
	{
		Menu menu;
		Land land;
		Button backButton;
		Label title, label_land, label_selected, label_attacked;
		LabelMultipleLines label1, label2;
		int displayLandState;
		Button tutorialButton;

		public Help(Menu m)
		{
			menu = m;
			initContent ();
			showContent ();
		}

		public void showContent ()
		{
			// Set first so that the device back button reaches actionPerformed while this screen
			// is shown.
			GameHandler.handler.listener = this;

			// clearLists also removes every timer listener, so the timer subscription below must
			// come after it.
			Res.clearLists ();
			GameHandler.bg = Res.bg_menu;
			GameTimer.timer.addActionListener (this);
			displayLandState = 0;
			Res.draw.Add (this);
			Res.draw.Add (label1);
			Res.draw.Add (label2);
			Res.draw.Add (label_land);
			Res.draw.Add (label_selected);
			Res.draw.Add (label_attacked);
			Res.addB (backButton);
			Res.addB (tutorialButton);
			Res.draw.Add (title);
		}

		/// <summary>
		/// Resets the global Gebiet and Land state, then builds one Land from hard-coded grid cells
		/// given as x,y pairs. Each cell is marked in Gebiet.felder with the land's id before
		/// neighbours and borders are computed. The pair list needs an even count, or
		/// ElementAt(i+1) throws on the last item.
		/// </summary>
		private Land createSingleSpecifiedLand ()
		{
			Gebiet.reset ();
			Land.reset ();
			Land l = new Land ();
			EList<int> xyPairs = new EList<int> (
			25,12,   25,11,    25,13,   25,11,   25,12,   25,13,   25,14,   25,10,   25,9,   24,9,
			24,10,   26,9,     26,10,   26,11,   26,12,   26,13,   23,9,    23,10,   23,8,   24,8,
			25,8,    24,7,     25,7,    26,9,    26,8,    26,7,    22,8,    21,8,    21,9,   22,9,
			21,10,   20,8,     20,9,    19,10,   19,8,    19,9,    18,8,    18,9,    22,10,  23,11,
            24,11);


			for (int i = 0; i < xyPairs.Count; i += 2) {
				l.gebiete.Add(new Gebiet(xyPairs.ElementAt(i), xyPairs.ElementAt(i+1)));
				Gebiet.felder [xyPairs.ElementAt (i), xyPairs.ElementAt (i + 1)] = l.id;
			}

			l.calcNachbarLander ();
			l.calcGrenzen ();
			return l;
		}

		private void initContent ()
		{
			land = createSingleSpecifiedLand ();
			title = new Label (240, 10, "Help", Res.font32, Color.White, 1);
			string s = "As Player1 you may start the game.";
			label1 = new LabelMultipleLines (10, 70, 470, s, Res.font18, Color.Black);
			label1.addText ("");
			label1.addText ("First select one of your countries (green) with an army stronger than 1.");
			label1.addText ("Then select an enemy neighbour country to attack.");
			label1.addText ("The better your army, the bigger you chances to win this fight.");
			label1.addText ("If you win, the attacked country now belongs to you.");
			label1.addText ("If you loose, your army shrinks ");
			label1.marginY = -10;
			s = "to the size 1.";
			label2 = new LabelMultipleLines (10, 400, 470, s, Res.font18, Color.White);
			label2.addText ("Once you end your turn, you get as much support as you have adjacent countries.");
			label2.addText ("You win if all countries belong to you.");
			label2.addText ("You loose if you lost you're last country.");
			label2.marginY = -10;

			label_land = new Label(350, 110, "country", Res.font18, Color.White);
			label_land.visible = true;
			label_selected = new Label(350, 110, "selected", Res.font18, Color.White);
			label_selected.visible = false;
			label_attacked = new Label(350, 110, "attacked", Res.font18, Color.White);
			label_attacked.visible = false;
			backButton = new Button (440, 680, "Back", Res.font32, Color.DarkBlue, 2);
			backButton.addActionListener (this);
			tutorialButton = new Button (40, 680, "Tutorial", Res.font32, Color.DarkBlue);
			tutorialButton.addActionListener (this);
		}

		public void actionPerformed (string message, Object obj, Object value)
		{
			// The device back button arrives from GameHandler with the message "back". The
			// on-screen buttons and the timer are matched by object identity.
			if (obj.Equals (backButton) || message.Equals("back")) {
				menu.showContent ();
			} else if (obj.Equals (GameTimer.timer)) {
				changeLandDisplayState ();
			} else if(obj.Equals(tutorialButton)) {
				new Tutorial(menu);
			}
		}

		/// <summary>
		/// Draws the demo land in a SpriteBatch pass, then its borders as a line list. The labels
		/// draw themselves through Res.draw.
		/// </summary>
		public void draw (SpriteBatch s, PrimitiveBatch b)
		{
			s.Begin ();
			this.land.draw (s);
			s.End ();

			b.Begin (PrimitiveType.LineList);

			this.land.drawFrontiers (b);
			b.End();
		}

		/// <summary>
		/// Advances a counter from 0 to 5 and wraps it at 6, so each highlight lasts two ticks: 0–1
		/// shows the plain label, 2–3 selected, 4–5 attacked. All labels and both flags are cleared
		/// first so that only one state shows at a time.
		/// </summary>
		private void changeLandDisplayState ()
		{
			displayLandState++;
			if (displayLandState == 6) {
				displayLandState = 0;
			}

			label_land.visible = false;
			label_selected.visible = false;
			label_attacked.visible = false;
			land.selected = false;
			land.selected2 = false;

			switch (displayLandState) {
			case 0:
			case 1:
				label_land.visible = true;
				break;
			case 2: 
			case 3:
				label_selected.visible = true;
				land.selected = true;
				break;
			case 4: 
			case 5:
				label_attacked.visible = true;
				land.selected2 = true;
				break;
			}
		}
	}
}
