/*
 * Runs a scripted tutorial game as a state machine in modus. Each GameTimer event raises ticks,
 * and the tick value picks which hint or action the current stage runs. Player clicks reach play,
 * which advances the tutorial once a usable own country is selected and then an enemy country is
 * conquered. The playerFinishedTurn override advances stages 2, 4 and 6 without ending the turn,
 * and timed steps in stages 3, 5 and 7 call the base turn end later. gotoNextMode disposes the
 * stored hints, resets ticks and runs the new stage's tick-0 step at once.
 */
using Microsoft.Xna.Framework;
using System;
using System.Linq;

namespace WorldOfWar
{
    class Tutorial: Spiel
    {
        /// <summary>
        /// Holds hints from stages 0 to 2 only: Info re-shows these and gotoNextMode disposes them,
        /// while later popups are not kept.
        /// </summary>
        private EList<PopupMessage> lastmsgs;
        /// <summary>
        /// Counts the timer events seen in the current stage and is reset to 0 on every stage
        /// change.
        /// </summary>
        private int ticks;
        private int modus;
        private Button infoButton;
        private Land mode1SelectedLand;
        /// <summary>
        /// Records whether the clicked country belonged to player 0 before the click took effect.
        /// </summary>
        private bool mode1didYouSelectOwnLand;

        public Tutorial(Menu m)
            : base(m, 1, 2)
        {
            // Player 0 starts with the average player strength plus 2.
            var playerstarke = this.durchSchnittsSpielerStarke();
            spieler.ElementAt<Player>(0).setStarkeTo(playerstarke+2);
            Options.calcTimerTicks(30);

            this.lastmsgs = new EList<PopupMessage>();
            GameTimer.timer.addActionListener(this);
            this.buttonEndTurn.hidden = true;
            this.ticks = 0;
            this.modus = 0;

            this.initContent();
            // Runs stage 0 at tick 0 right away, so the welcome hint appears before any timer
            // event.
            this.checkAction();
        }

        private void initContent()
        {
            this.infoButton = new Button(480, 770, "Info", Res.font18, Color.Black, 2);
            this.infoButton.marginH = 15;
            this.infoButton.bg = true;
            this.infoButton.bgColor = new Color(225, 225, 225);
            this.infoButton.addActionListener(this);
            Res.addB(this.infoButton);
        }

        public override void actionPerformed(string message, object obj, object value)
        {
            base.actionPerformed(message, obj, value);

            if (obj.Equals(this.infoButton))
            {
                this.showAgain();
            }
            else if(obj.Equals(GameTimer.timer))
            {
                // Ticks are raised before checkAction, so the first timer event after a stage
                // change runs tick 1.
                this.ticks++;
                this.checkAction();
            }
        }

        private void checkAction()
        {
            // Stages 4, 6 and 8 have no timed steps; stages 4 and 6 wait for playerFinishedTurn to
            // advance them.
            switch (this.modus)
            {
                case 0:
                    mode0();
                    break;
                case 1: 
                    mode1(); 
                    break;
                case 2: 
                    mode2();
                    break;
                case 3:
                    mode3();
                    break;
                case 4:
                    break;
                case 5:
                    mode5();
                    break;
                case 6:
                    break;
                case 7:
                    mode7();
                    break;
                case 8:
                    break;
            }
        }

        private void mode7()
        {
            if (this.ticks == 0)
            {
                new PopupMessage(3, 100, "It's your turn again. We'll give you some additional support.");
            }else if (this.ticks == 4)
            {
                Player playerOne = spieler.ElementAt<Player>(0);
                // At tick 4 player 0's strength rises by 5.
                playerOne.setStarkeTo(playerOne.getStarke()+5);

            }else if (this.ticks == 6)
            {
                new PopupMessage(4, "Now try to get rid of the bots and take over this map to win!");
            }else if (this.ticks == 8)
            {
                // Calls the override, which in stage 7 falls through to the base turn end; the
                // listener is then removed, so stage 8 gets no further ticks.
                this.playerFinishedTurn();
                GameTimer.timer.removeActionListener(this);
                this.gotoNextMode();
            }
        }

        private void mode5()
        {
            if (this.ticks == 0)
            {
                new PopupMessage(4, 100, "The bot will now end his turn. At the bottom you can also see which player currently plays.");
            }
            else if (this.ticks == 4)
            {
                // Ends the turn that the override held back in stage 4.
                base.playerFinishedTurn();
                this.gotoNextMode();
            }
        }

        private void mode3()
        {
            if (this.ticks == 0)
            {
                new PopupMessage(4, 100, "You ended your turn. First you get your support. This means you get as many troops as you have adjacent countries.");
                this.buttonEndTurn.hidden = true;
            }
            else if (this.ticks == 3)
            {
                new PopupMessage(4, "Now the Bots will play. And you can do nothing to stop them. Well maybe... pray.");
            }
            else if(this.ticks == 7)
            {
                // Ends the turn that the override held back when the player pressed End Turn in
                // stage 2.
                base.playerFinishedTurn();
                this.gotoNextMode();
            }
        }

        private void mode2()
        {
            if (this.ticks == 0)
            {
                this.lastmsgs.Add(new PopupMessage[] { 
                new PopupMessage(4, 100, "You took over the country. The most of your army moved on, while the rest small part remained.")});
            }
            else if (this.ticks == 3)
            {
                this.lastmsgs.Add(new PopupMessage[] {
                    new PopupMessage(5, "Try again and attack some enemies. If you got enough, click End Turn at the bottom.")});
                // From tick 3, End Turn replaces Info, so the player can finish the turn that
                // leads to stage 3.
                this.infoButton.hidden = true;
                this.buttonEndTurn.hidden = false;
            }
        }

        /// <summary>
        /// In stages 2, 4 and 6 only the stage advances, and the base turn end runs later on a
        /// timer. In stage 8, a player 0 holding fewer than 5 countries, such as 4, gets 3 more
        /// strength before the normal turn end.
        /// </summary>
        protected override void playerFinishedTurn()
        {
            if (this.modus == 2)
            {
                this.gotoNextMode();
            }else if (this.modus == 4)
            {
                this.gotoNextMode();
            }
            else if (this.modus == 6)
            {
                this.gotoNextMode();
            }
            else if (this.modus == 8)
            {
                var playerOne = spieler.ElementAt<Player>(0);
                var i = playerOne.lander.Count<Land>();
                if (i < 5)
                {
                    new PopupMessage(3, 100, "It looks like you're in trouble. Let's get you some support.");
                    playerOne.setStarkeTo(playerOne.getStarke()+3);
                }
                base.playerFinishedTurn();
            }
            else
            { 
                base.playerFinishedTurn(); 
            }
        }

        private void mode1()
        {
            if (this.ticks == 0)
            {
                this.lastmsgs.Add(new PopupMessage[]{
                    new PopupMessage(3, 100, "Well done. Now you have to click on an enemy country to attack it.")});
            }
            else if (this.ticks == 2)
            {
                // Reads the troop size of the country chosen in stage 0 at the moment tick 2
                // arrives.
                this.lastmsgs.Add(new PopupMessage[]{
                    new PopupMessage(4, new String[]{
                        "The army in your country has the size "+mode1SelectedLand.truppenStarke+" which means you throw "+mode1SelectedLand.truppenStarke+" dices."})});
            }else if (this.ticks == 5)
            {
                this.lastmsgs.Add(new PopupMessage[]{
                    new PopupMessage(3, "If your sum is bigger than the sum of an enemy, you win that fight.")});
            }else if(this.ticks == 8){
                this.lastmsgs.Add(new PopupMessage[] {
                    new PopupMessage(4, "Click now onto a enemy neighbor country to attack it.")});
            }
        }

        private void mode0()
        {
            if (this.ticks == 0)
            {
                this.lastmsgs.Add(new PopupMessage[]{
                    new PopupMessage(4, 100, "Welcome to the Tutorial.")});

            }else if (this.ticks == 3){
                this.lastmsgs.Add(new PopupMessage[]{
                    new PopupMessage(4, "Click the info botton at the buttom to see the hints again.")});

            }else if(this.ticks == 6){
                this.lastmsgs.Add(new PopupMessage[]{
                    new PopupMessage(5, "You are the green Player. Select one of your countries by clicking on it.")
                });
            }
        }

        private void gotoNextMode()
        {
            foreach (PopupMessage msg in this.lastmsgs)
            {
                msg.dispose();
            }
            this.lastmsgs.Clear();
            this.modus++;
            this.ticks = 0;
            // Running the new stage at once shows its tick-0 step without waiting for the timer.
            this.checkAction();
        }

        public override bool play(Land land)
        {
            if (this.modus == 1)
            {
                // This must be captured before base.play, which may change the country's owner.
                this.mode1didYouSelectOwnLand = land.besitzer.Equals(spieler.ElementAt<Player>(0));
            }

            bool b = base.play(land);
            
            if (this.modus == 0)
            {
                this.tryOwnLandSelected(land);
            }
            else if(this.modus == 1)
            {
                this.tryAttackLand(land);
            }
            return b;
        }

        private void tryAttackLand(Land land)
        {
            // Clicking an own country in stage 1 only selects it; only a click on another owner's
            // country counts as an attack.
            if (!this.mode1didYouSelectOwnLand)
            {
                // Setting ticks to 100 skips stage 1's remaining hints at ticks 2, 5 and 8,
                // because ticks only grows from here.
                this.ticks = 100;
                foreach (PopupMessage msg in this.lastmsgs)
                {
                    msg.visible = false;
                }
                // If the country is still not player 0's after the attack, the fight was lost;
                // otherwise it was conquered and stage 2 begins.
                if (!land.besitzer.Equals(spieler.ElementAt<Player>(0)))
                {
                    new PopupMessage(3, 100, new String[] { "Unfortunately you lost this fight", "Now your army is crushed to the size 1." });
                    new PopupMessage(3, "Try select a different country of yours and attack again.");
                    spieler.ElementAt<Player>(0).setStarkeTo(spieler.ElementAt<Player>(0).getStarke() + 1);
                }
                else
                {
                    this.gotoNextMode();
                }
            }
        }

        private void tryOwnLandSelected(Land land)
        {
            if (land.besitzer.Equals(spieler.ElementAt<Player>(0)))
            {
                // Only a country with more than one troop is accepted; it is kept for the stage 1
                // troop hint.
                if (land.truppenStarke > 1)
                {
                    this.mode1SelectedLand = land;
                    this.gotoNextMode();
                }
                else
                {
                    new PopupMessage(3, 0, new String[]{"You cannot attack with this country, because the army is too small"});
                }
            }
            else
            {
                new PopupMessage(3, 0, new String[] { "This is not your country" });
            }
        }

        private void showAgain()
        {
            foreach (PopupMessage msg in this.lastmsgs)
            {
                // Re-shows only the hints stored in lastmsgs, which come from stages 0 to 2.
                msg.showAgain();
            }
        }
    }
}
