/*
 * Options screen that also holds game-wide static settings: game speed from 0 to 100 in steps of
 * 10, land size from 35 to 75 in steps of 5, and a bot support percentage from -50 to 50 in steps
 * of 5. Each ++ or -- button changes its value and clamps it. The button at a limit is marked
 * selected and the opposite button is cleared, then the label updates. Speed changes also
 * recompute the tick threshold that GameTimer reads.
 */
using Microsoft.Xna.Framework;

namespace WorldOfWar
{
	class Options: ActionListener
	{
		public static int gameSpeed = 50;
		/// <summary>
		/// Number of updates between GameTimer ticks. It is recomputed as (int)(60 - 0.55 *
		/// gameSpeed) whenever the speed changes.
		/// </summary>
		public static int gameSpeedTimerTicks = 33;
		public static int landSize = 55;
		public static int currentSupport = 0;

		Menu menu;
		Label title;
		Label speed;
		Button slower;
		Label currentSpeed;
		Button faster;
		Button backButton;
		Button smaller;
		Label land;
		Button bigger;
		Label currentSize;
		Label bots;
		Button lessSupport;
		Label support;
		Button moreSupport;

		public Options(Menu m)
		{
			menu = m;
			initContent ();
			showContent ();
		}

		/// <summary>
		/// Does not set GameHandler.bg, so the background set by the previous screen stays.
		/// </summary>
		void showContent()
		{
			GameHandler.handler.listener = this;

			Res.clearLists ();
			Res.draw.Add (title, speed, currentSpeed);
			Res.addB (slower); Res.addB (faster);
			Res.addB (backButton);
			Res.draw.Add (land, currentSize);
			Res.addB (smaller); Res.addB (bigger);
			Res.draw.Add (support, bots);
			Res.addB (lessSupport); Res.addB (moreSupport);
		}

		void initContent()
		{
			title = new Label (240, 30, "Options", Res.font32, Color.White, 1);

			speed = new Label(30, 100, "Game Speed:", Res.font32, Color.Black);
			slower = new Button(230, 160, "--", Res.font32, Color.Black);
			slower.addActionListener (this);
			currentSpeed = new Label(300, 160, gameSpeed.ToString(), Res.font32, Color.Black);
			faster = new Button(390, 160, "++", Res.font32, Color.Black);
			faster.addActionListener (this);

			land = new Label(30, 220, "Land size:", Res.font32, Color.Black);
			smaller = new Button(230, 280, "--", Res.font32, Color.Black);
			smaller.addActionListener (this);
			currentSize = new Label(300, 280, landSize.ToString(), Res.font32, Color.Black);
			bigger = new Button(390, 280, "++", Res.font32, Color.Black);
			bigger.addActionListener (this);

			bots = new Label(30, 340, "Bot handicap:", Res.font32, Color.Black);
			lessSupport = new Button(210, 400, "--", Res.font32, Color.Black);
			lessSupport.addActionListener (this);
			support = new Label(280, 400, currentSupport+"%", Res.font32, Color.Black);
			moreSupport = new Button(390, 400, "++", Res.font32, Color.Black);
			moreSupport.addActionListener (this);

			backButton = new Button (270, 620, "Back", Res.font32, Color.DarkBlue, 0);
			backButton.addActionListener (this);
		}

		public void actionPerformed (string message, System.Object obj, System.Object value)
		{
			if (obj.Equals (lessSupport)) {
				currentSupport -=5;
				moreSupport.selected = false;
				if(currentSupport <= -50) {
					currentSupport = -50;
					lessSupport.selected = true;
				}
				support.text = currentSupport + "%";
			} else if(obj.Equals(moreSupport)) {
				currentSupport += 5;
				lessSupport.selected = false;
				if(currentSupport >= 50) {
					currentSupport = 50;
					moreSupport.selected = true;
				}
				support.text = currentSupport + "%";
			} else if(obj.Equals(slower)) {
				gameSpeed -= 10;
				faster.selected = false;
				if(gameSpeed <= 0) {
					gameSpeed = 0;
					slower.selected = true;
				}
				// Example: speed 0 gives 60, and speed 70 gives (int)21.5 = 21. A higher speed
				// means fewer updates between ticks.
				gameSpeedTimerTicks = (int)(60 - 0.55 * gameSpeed);
				currentSpeed.text = gameSpeed.ToString();
				
			} else if(obj.Equals(faster)) {
				gameSpeed += 10;
				slower.selected = false;
				if(gameSpeed >= 100) {
					gameSpeed = 100;
					faster.selected = true;
				}
				gameSpeedTimerTicks = (int)(60 - 0.55 * gameSpeed);
				currentSpeed.text = gameSpeed.ToString();
			} else if(obj.Equals(smaller)) {
				landSize -= 5;
				bigger.selected = false;
				if(landSize <= 35) {
					landSize = 35;
					smaller.selected = true;
				}
				currentSize.text = landSize.ToString();
			} else if(obj.Equals(bigger)) {
				landSize += 5;
				smaller.selected = false;
				if(landSize >= 75) {
					landSize = 75;
					bigger.selected = true;
				}
				currentSize.text = landSize.ToString();
			} else if(obj.Equals(backButton) || message.Equals("back")) {
				menu.showContent();
			}
		}

		/// <summary>
		/// Sets the speed directly. Unlike the buttons, it does not clamp the value or update any
		/// label.
		/// </summary>
		public static void calcTimerTicks(int gameSpeedNew)
		{
			gameSpeed = gameSpeedNew;
			gameSpeedTimerTicks = (int) (60.0 - 0.55 * gameSpeed);
		}
	}
}
