/*
 * A player driven by input. On its turn it registers with Spiel as the actor and then waits. Spiel
 * forwards clicks on lands and the end-turn button to doAction, which either plays the land or
 * finishes the turn.
 */
using System;
using Microsoft.Xna.Framework;

namespace WorldOfWar
{
    class Human : Player
    {
        public static string defaultName = "Player";

        /// <summary>
        /// Numbers human players "Player 1", "Player 2" and so on. reset restarts the count for a
        /// new game.
        /// </summary>
        public static int index = 1;

        public static void reset() { index = 1; }

        public Human(Spiel spiel):base(spiel)
        {
            bot = false;
            this.name = defaultName + " " + index;
            index++;   
        }

        public override void beginTurn()
        {
            // Only makes this player the actor and shows the end-turn button. The turn lasts until
            // "end turn" arrives.
            spiel.setActor(this);
        }

        public void doAction(String action)
        {
            doAction(action, null);
        }

        public void doAction(String action, Object value)
        {
            // For "land", value must be a Land, or the cast throws. Other action strings are
            // ignored.
            if(action.Equals("land")){
                Land land = (Land)value;
                spiel.play(land);
            }else if (action.Equals("end turn"))
            {
                this.finishTurn();
            }
        }
    }
}
