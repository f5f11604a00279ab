/*
 * Runs one match. It builds the map, players and buttons, deals out lands, then starts the turn
 * cycle with the first player. Human clicks arrive through actionPerformed and go via the actor's
 * doAction to play, while bots call play directly. Each player's finish is reported through
 * PlayerListener to playerFinishedTurn, which passes the turn to the next undefeated player.
 * Attacks resolve in krieg, and once a single player remains undefeated gameEnded freezes play.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;

namespace WorldOfWar
{
    class Spiel : ActionListener
    {
        public SpielFeld spielfeld;
        protected List<Player> spieler;
        /// <summary>
        /// Index into spieler of the player whose turn it is.
        /// </summary>
        int spielerAmZug;

        protected Button buttonMenu;
        protected Button buttonEndTurn;
        protected Label info;

        /// <summary>
        /// The land clicked first in the two-click select-then-attack sequence, or null.
        /// </summary>
        private Land ausgewahltesLand;

        private Menu menu;

        /// <summary>
        /// Set only while a human has the turn. Null means button and land clicks are ignored.
        /// </summary>
        Human actor;
        int anzHumans;
        int anzBots;
        bool gameEnded;             // player may only exit the game

        protected int round;

        public Spiel(Menu menu, int anzHumans, int anzBots)
        {
            this.menu = menu;
            this.anzHumans = anzHumans;
            this.anzBots = anzBots;
            initStaticContent();
            initDynamicContent();
            showContent();
            round = 0;
            startGame();
        }

        /// <summary>
        /// The first player in the list always starts: humans come before bots.
        /// </summary>
        private void startGame()
        {
            Player player = spieler.ElementAt(0);
            info.text = player.name + " may start";
            info.color = player.farbe;
            
            player.beginTurn();
        }

        /// <summary>
        /// Makes this match the receiver of input events and replaces everything currently drawn
        /// with the game's view.
        /// </summary>
        public void showContent()
        {
            GameHandler.handler.listener = this;
            Res.clearLists();

            GameHandler.bg = null;
            
            Res.addB(spielfeld);
            Res.addB(buttonMenu);
            Res.draw.Add(info);
            Res.addB(buttonEndTurn);
        }

        private void initStaticContent()
        {
            buttonMenu = new Button(0, 770, "Menü", Res.font18,
                Color.Black, Button.ALIGN_LEFT);
            buttonMenu.marginH = 15;
            buttonMenu.bg = true;
            buttonMenu.bgColor = new Color(192, 192, 192);
            buttonMenu.addActionListener(this);

            buttonEndTurn = new Button(480, 770, "End Turn",
                Res.font18, Color.Black, Button.ALIGN_RIGHT);
            buttonEndTurn.bg = true;
            buttonEndTurn.bgColor = new Color(192, 192, 192);
            buttonEndTurn.addActionListener(this);

            info = new Label(90, 770, "Your turn!", Res.font18,
                new Color(0, 92, 0));
        }

        public virtual void actionPerformed(string message, Object obj, Object value)
        {
            // A "back" message quits regardless of obj. Otherwise obj is matched against the
            // buttons and then against the Land type name.
            if (message.Equals("back"))
            {
                quit();
            }else 
            if (obj.Equals(buttonMenu))
            {
                quit();
                
            }else if (obj.Equals(buttonEndTurn))
            {
                if (actor != null)
                {
                    actor.doAction("end turn");
                }
                
            }else if (obj.GetType().ToString().Equals("WorldOfWar.Land"))
            {
                // Clicks only act during a human turn. They are dropped while a bot plays.
                if (actor != null)
                {
                    Land land = (Land)obj;
                    actor.doAction("land", land);
                }

            }
        }

        protected void quit()
        {
            menu.showContent();
        }

        /// <summary>
        /// Returns true without effect once the match has ended.
        /// </summary>
        public virtual bool play(Land land)
        {
            if (gameEnded)
            {
                return true;
            }

            bool success = selectOrAttack(land);
            if (!success)
            {
                // A failed click explains itself: a foreign land (nothing selected, or not
                // adjacent) or an own land with a single troop. Failing to select an own land with
                // more troops gives no message.
                if (!land.besitzer.Equals(spieler.ElementAt(spielerAmZug)))
                {
                    Debugger.Output(spieler.ElementAt(spielerAmZug).name + ": not yours!");
                }
                else if (land.truppenStarke == 1)
                {
                    Debugger.Output(spieler.ElementAt(spielerAmZug).name + ": you can't select a");
                    Debugger.Output("country with a army the size 1.");
                }
            }
            return success;
        }

        /// <summary>
        /// Each click clears any previous own selection first, so only one land is ever selected.
        /// </summary>
        private bool selectOrAttack(Land land)
        {
            Player player = spieler.ElementAt(spielerAmZug);
            Player besitzer = land.besitzer;

            if(besitzer == player){
                
                if (ausgewahltesLand != null)
                {
                    ausgewahltesLand.selected = false;
                    ausgewahltesLand = null;
                }

                // A land with one troop cannot be selected and leaves nothing selected.
                if (land.truppenStarke > 1)
                {
                    ausgewahltesLand = land;
                    ausgewahltesLand.selected = true;
                    return true;
                }
                return false;
                
            }else{
                if(ausgewahltesLand == null){
                    return false;
                }else if(ausgewahltesLand.nachbarLander.Contains(land)){
                    krieg(ausgewahltesLand, land);
                    ausgewahltesLand.selected = false;
                    ausgewahltesLand = null;
                    return true;
                }
                return false;
            }
        }

        internal void setActor(Human human)
        {
            actor = human;
            buttonEndTurn.hidden = false;
        }

        /// <summary>
        /// Called for every finished turn. The early return after the match has ended stops any
        /// further turn from starting.
        /// </summary>
        protected virtual void playerFinishedTurn()
        {
            buttonEndTurn.hidden = true;

            if (gameEnded)
            {
                return;
            }
                
            actor = null;
            // The selection belongs to the player whose turn ends.
            if (ausgewahltesLand != null)
            {
                ausgewahltesLand.selected = false;
                ausgewahltesLand = null;
            }

            Player current;
            // Steps through the list, skipping defeated players. Each wrap back to index 0 counts
            // one round.
            do
            {
                spielerAmZug++;
                if (spielerAmZug >= spieler.Count())
                {
                    spielerAmZug = 0;
                    round++;
                }
                current = spieler.ElementAt(spielerAmZug);
            } while (current.defeated);


            info.text = current.name + "'s turn";
            info.color = current.farbe;
            current.beginTurn();
        }

        /// <summary>
        /// Each land rolls once. Only a strictly higher attacker roll wins, so ties go to the
        /// defender.
        /// </summary>
        private void krieg(Land angreifer, Land verteidiger)
        {
            int angreiferWurf = angreifer.wurfeln();
            int verteidigerWurf = verteidiger.wurfeln();
            Debugger.Output("Att:" + angreiferWurf + ", Deff:" + verteidigerWurf);
            if (angreiferWurf > verteidigerWurf)
            {
                // The owner is saved before the invasion so checkIfDefeated examines the player
                // who held the land.
                Player verteidigerBesitzer = verteidiger.besitzer;
                angreifer.invasiert(verteidiger);
                checkIfDefeated(verteidigerBesitzer);
            }
            else
            {
                // A failed attack leaves the attacking land with a single troop.
                angreifer.truppenStarke = 1;
            }
        }

        /// <summary>
        /// A player with no lands left is marked defeated.
        /// </summary>
        private void checkIfDefeated(Player player)
        {
            int landCount = player.lander.Count();


            if (landCount == 0)
            {
                displayDefeatedMessage(player);
                player.defeated = true;
                int numberOfAlive = 0;
                Player alivePlayer = null;
                foreach (Player p in spieler)
                {
                    if (!p.defeated)
                    {
                        numberOfAlive++;
                        alivePlayer = p;
                    }
                }
                // The match ends when exactly one undefeated player remains.
                if (numberOfAlive == 1)
                {
                    gameFinished(alivePlayer);
                }
            }
        }

        /// <summary>
        /// A short popup at a fixed y. The explicit y also resets PopupMessage's stacking position.
        /// </summary>
        protected virtual void displayDefeatedMessage(Player player)
        { 
            Debugger.Output(player.name + " defeated");
            int maxTicks = 3;
            new PopupMessage(maxTicks, 250, player.name + " defeated");
        }

        /// <summary>
        /// Hides the end-turn button, so no one can ask for another turn, and reports the round
        /// count in a longer popup.
        /// </summary>
        private void gameFinished(Player alive)
        {
            gameEnded = true;
            Debugger.Output(alive.ToString()+ " won the match!"); 
            buttonEndTurn.hidden = true;
            info.text = alive.ToString() + " won the match!";
            

            
            int maxTicks = 25;
            new PopupMessage(maxTicks, alive.ToString() + " won the match after " + round + " rounds.");
        }

        /// <summary>
        /// The map must exist before initPlayers deals out its lands.
        /// </summary>
        private void initDynamicContent()
        {
            spielfeld = new SpielFeld(this);
            initPlayers();
            ausgewahltesLand = null;
            actor = null;
            spielerAmZug = 0;
            gameEnded = false;
        }

        /// <summary>
        /// Resets the shared player state, adds humans then bots, and registers one shared listener
        /// for every player's turn end.
        /// </summary>
        private void initPlayers()
        {
            Player.reset();
            spieler = new List<Player>();

            for (int i = 0; i < anzHumans; i++)
            {
                Player player = new Human(this);
                spieler.Add(player);
                
            }
            for(int i = 0; i < anzBots;i++){
                Bot bot = BotFactory.newRandomBot(this);
                spieler.Add(bot);
                Debugger.Output(bot.ToString() + " joined the game");
            }

            PlayerListener lsn = new PlayerListener(this);
            foreach (Player player in spieler)
            {
                player.addActionListener(lsn);
            }


            Random generator = new Random();
            List<Land> lander = new List<Land>(spielfeld.lander);

            int k;
            Land land;

            // Deals lands round-robin in random order until none remain. The earliest players in
            // the list may get one land more.
            do
            {
                foreach (Player player in spieler)
                {
                    if (lander.Count() > 0)
                    {
                        k = generator.Next(lander.Count());
                        land = lander.ElementAt(k);
                        land.besitzer = player;
                        // Next(1, 6) excludes 6, so each land starts with 1 to 5 troops.
                        land.truppenStarke = generator.Next(1, 6);
                        player.lander.Add(land);
                        lander.Remove(land);
                    }
                }
            } while (lander.Count() > 0);

            // Every player is then given the same strength value: the integer average of the
            // starting strengths.
            int playerEvenStarke = durchSchnittsSpielerStarke();
            foreach (Player player in spieler)
            {
                player.setStarkeTo(playerEvenStarke);
            }
        }

        /// <summary>
        /// Averages getStarke over all players.
        /// </summary>
        protected int durchSchnittsSpielerStarke(){
            int summe = 0;
            foreach(Player p in spieler){
                summe += p.getStarke();
            }

            // The division is integer, so it already truncates before Floor. For example, 23 over
            // 3 players gives 7.
            return (int)Math.Floor((double)(summe / spieler.Count()));
        }

        /// <summary>
        /// Receives each player's turn-end event and moves the game to the next player.
        /// </summary>
        private class PlayerListener : ActionListener
        {
            Spiel spiel;

            public PlayerListener(Spiel s)
            {
                this.spiel = s;
            }

            public void actionPerformed(string message, Object obj, Object value)
            {
                spiel.playerFinishedTurn();
            }
        }
    }
}
