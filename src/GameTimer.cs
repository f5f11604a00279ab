/*
 * Counts update calls and fires "tick" to listeners once the count exceeds
 * Options.gameSpeedTimerTicks, then restarts. With 33, that is every 34 updates.
 */
using Microsoft.Xna.Framework;


namespace WorldOfWar
{
	class GameTimer: Listenable
	{
		public static GameTimer timer;
		int ticks;

		public GameTimer()
		{
			timer = this;
			ticks = 0;
		}

		public void update(GameTime t)
		{
			ticks++;
			if (ticks > Options.gameSpeedTimerTicks) {
				notifyListeners ("tick", this, null);
				ticks = 0;
			}
		}
	}
}
