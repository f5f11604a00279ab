/*
 * Picks one of three bot classes uniformly at random for a game. The null check throws if
 * anzBotTypes is ever larger than the indices handled here.
 */
using System;


namespace WorldOfWar
{
	class BotFactory
	{
		public const int anzBotTypes = 3;

		public static Bot newRandomBot(Spiel spiel)
		{
			int i = Res.random.Next (anzBotTypes);
			Bot b = null;
			if (i == 0) {
				b = new BNorik (spiel);
			}
			if (i == 1) {
				b = new BRiky (spiel);
			}
			if (i == 2) {
				b = new BTom (spiel);
			}

			if (b == null) {
				throw new InvalidProgramException ("Did not create a Bot");
			}

			return b;
		}
	}
}
