using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace WorldOfWar
{
    /// <summary>
    /// Base for computer players: each turn plans clicks onto toClickNext and replays them one per
    /// GameTimer tick.
    /// </summary>
    abstract class Bot : Player, ActionListener
    {
        public static string defaultName = "Bot";
        public static int defaultWaitingTime = 500;
        public static int index = 1;

        protected Stack<Land> toClickNext;
        protected int attacksMin;
        protected int attacksMax;
        protected int attacksMade;


        public static void reset() { index = 1; }

        public Bot(Spiel spiel)
            : base(spiel)
        {
            bot = true;
            this.name = defaultName + index;
            index++;
            toClickNext = new Stack<Land>();
            // -1 means no attack limit; subclasses that set attacksMax in analyzeSituation cap the
            // attacks per turn.
            attacksMax = -1;
        }

        public override void beginTurn()
        {
            attacksMade = 0;
            analyzeSituation();
            thinkWithMaxConditions();
            // Registered after the first think so the first tick already has a plan to click.
            GameTimer.timer.addActionListener(this);
        }

        protected virtual void analyzeSituation() { }

        private bool thinkWithMaxConditions()
        {
            bool done;
            // Once the limit is reached the bot reports nothing to do, which ends its turn.
            if (attacksMade < attacksMax || attacksMax == -1) done = think();
            else done = false;
            return done;
        }

        protected abstract bool think();

        /**
         * Called by GameTimer on every tick:
         * clicks the next planned land, or thinks again when nothing is planned;
         * finishes the turn when there is nothing left to do
         */
        public void actionPerformed(string message, object obj, object value)
        {
            
            if (toClickNext.Count() > 0)
            {
                // The stack holds own land on top and target below, so the own land is clicked
                // first to select it.
                Land popped = toClickNext.Pop();

                // wenn wir ein land angreiffen wollen
                if (popped.besitzer != this)
                {
                    popped.selected2 = false;
                    // Counts the attack when the target is clicked, not when it is planned.
                    attacksMade++;
                }
                // wenn wir dort Truppen hinschicken wollen
                else
                {
                    if (toClickNext.Count() > 0)
                    {
                        // ElementAt on a Stack enumerates from the top, so Count - 1 is the bottom
                        // entry, the planned target.
                        Land next = toClickNext.ElementAt(toClickNext.Count() - 1);
                        next.selected2 = true; // markiere Ziel, um Truppen hinzuschicken
                    }
                }

                
                // click a land whether to attack or to move troops
                spiel.play(popped);
            }
            // Checked again after popping so an emptied plan triggers the next think on the same
            // tick.
            if (toClickNext.Count() == 0)
            {
                bool done = thinkWithMaxConditions();
                if (!done)
                {
                    // Removed before finishTurn so no further tick acts for this bot after its
                    // turn ends.
                    GameTimer.timer.removeActionListener(this);
                    finishTurn();
                }
            }
        }
    }
}
