/*
 * Drives the one shared game as a player would, through the TestGame helpers. Menu or StartGame
 * first returns to the menu, resets the options and seeds Res.random, so each test starts from the
 * same seeded state whatever ran before it. Taps go through GameHandler.handler.mouseHit, Tick
 * pumps GameTimer updates and Draw renders on the game thread. Results are read back from labels
 * at fixed positions, the buttons in Res.click, the popups in Res.draw, the lands' owners and
 * troops, and the Debugger log.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;
using static WorldOfWar.Tests.TestGame;

namespace WorldOfWar.Tests
{
    /// <summary>
    /// One test a job of the brief, each driving the real game through taps, ticks and Back.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void StartShowsTheMainMenu()
        {
            Menu();
            OnGameThread(() => game.RunOneFrame());

            // Portrait back buffer, 480 wide by 800 high; the fixed coordinates in the other
            // tests, such as the bottom bar at y 770, assume this size.
            Assert.Equal(480, game.GraphicsDevice.PresentationParameters.BackBufferWidth);
            Assert.Equal(800, game.GraphicsDevice.PresentationParameters.BackBufferHeight);
            // A null listener is how the tests recognise the main menu; the options, help and game
            // screens each set one, as the later tests show.
            Assert.Null(GameHandler.handler.listener);
            Assert.Same(Res.bg_menu, GameHandler.bg);
            // Labels that start with a digit are the two player counts, so they are dropped and
            // only the fixed titles are compared.
            Assert.Equal(new[] { "World Of War", "Humans:", "Bots:" }, Texts().Where(t => !char.IsDigit(t[0])));
            // This order in Res.click fixes the nth index that Tap uses: the first minus and plus
            // pair sets humans, the second sets bots.
            Assert.Equal(new[] { "Start New Game", "-", "+", "-", "+", "Help", "Options", "Exit" },
                Res.click.OfType<Button>().Select(b => b.text));
        }

        [Fact]
        public void MinusAndPlusChangeThePlayerCounts()
        {
            Menu();
            Counts(1, 3);
            Tap("+", 0);
            // The humans label sits at 345,268 and the bots label at 345,336: 1 and 3 became 2 and
            // 3, and minus on bots then gives 2 and 2.
            Assert.Equal(("2", "3"), (LabelAt(345, 268), LabelAt(345, 336)));
            Tap("-", 1);
            Assert.Equal(("2", "2"), (LabelAt(345, 268), LabelAt(345, 336)));
        }

        [Fact]
        public void NewGameDealsTheMapWithEqualStrength()
        {
            Spiel s = StartGame(1, 3);
            Draw();

            List<Player> players = Players(s);
            // Players orders humans before bots and then by name, so index 0 is the human.
            Assert.Equal(new[] { false, true, true, true }, players.Select(p => p.bot));
            Assert.Equal("Player 1", players[0].name);
            Assert.All(s.spielfeld.lander, l => Assert.InRange(l.truppenStarke, 1, 8));
            // Every player's total troops come out the same, while each land holds between 1 and
            // 8.
            Assert.Single(players.Select(p => p.getStarke()).Distinct());
            // Lands are dealt evenly: with 4 players the largest and smallest holdings differ by
            // at most one land.
            Assert.InRange(players.Max(p => p.lander.Count) - players.Min(p => p.lander.Count), 0, 1);
            // The label at 90,770 in the bottom bar names whose turn it is.
            Assert.Equal("Player 1 may start", LabelAt(90, 770));
            Assert.False(ButtonOf("End Turn").hidden);
        }

        [Fact]
        public void HumanSelectsAttacksAndEndsTheTurn()
        {
            Spiel s = StartGame(1, 3);
            Player me = Players(s)[0];
            // FrontLand has at least one enemy neighbour, and 8 troops against 1 makes the first
            // attack a sure win.
            Land own = FrontLand(me), enemy = EnemyNeighbour(own);
            own.truppenStarke = 8;
            enemy.truppenStarke = 1;

            Tap(own);
            Assert.True(own.selected);
            Tap(enemy);
            // After the win the conquered land holds 7 and the attacker keeps 1, so the 8 troops
            // split 7 to 1, and the selection is cleared.
            Assert.Equal((me, 7, 1), (enemy.besitzer, enemy.truppenStarke, own.truppenStarke));
            Assert.False(own.selected);
            Assert.Contains(Log(), m => m.StartsWith("Att:"));

            Land other = me.lander.First(l => l != own && l != enemy && l.nachbarLander.Any(n => n.besitzer != me));
            Land defender = EnemyNeighbour(other);
            Player defenderOwner = defender.besitzer;
            other.truppenStarke = 2;
            defender.truppenStarke = 8;
            // Seed 3 fixes the dice so that 2 troops against 8 lose: the defender keeps its owner
            // and its 8, and the attacker drops to 1.
            Res.random = new System.Random(3);
            Tap(other);
            Tap(defender);
            Assert.Equal((defenderOwner, 8, 1), (defender.besitzer, defender.truppenStarke, other.truppenStarke));

            // With every land at 1 the total equals the land count, and support is 0 after Menu,
            // so End Turn adds exactly the size of the largest connected group: for example 6
            // lands, 4 of them joined, give 6 + 4 = 10.
            me.lander.ForEach(l => l.truppenStarke = 1);
            int largestGroup = me.lander.Max(l => Group(l).Count);
            Tap("End Turn");
            Assert.Equal(me.lander.Count + largestGroup, me.getStarke());
            // Bot1 follows Player 1, and the End Turn button is hidden while a bot plays.
            Assert.StartsWith("Bot1 ", LabelAt(90, 770));
            Assert.EndsWith("'s turn", LabelAt(90, 770));
            Assert.True(ButtonOf("End Turn").hidden);
        }

        [Fact]
        public void TheSelectionEndsWithAFailedReselectAndWithTheTurn()
        {
            // Two humans and no bots, so after End Turn the turn goes to Player 2 and nothing
            // plays automatically.
            Spiel s = StartGame(2, 0);
            Player me = Players(s)[0];
            Land own = FrontLand(me), weak = me.lander.First(l => l != own);
            own.truppenStarke = 8;
            weak.truppenStarke = 1;
            // Tapping an own land that has only 1 troop fails and drops the selection, so the
            // following tap on an enemy attacks nothing and the 8 troops stay.
            Tap(own);
            Tap(weak);
            Tap(EnemyNeighbour(own));
            Assert.Equal(8, own.truppenStarke);

            Land selected = me.lander.First(l => l.nachbarLander.Any(n => n.besitzer == me));
            selected.truppenStarke = 8;
            // A selection made before End Turn doesn't carry over: Player 2's tap on Player 1's
            // neighbouring land moves no troops and leaves the land unselected.
            Tap(selected);
            Tap("End Turn");
            Assert.Equal("Player 2's turn", LabelAt(90, 770));
            int troops = selected.truppenStarke;
            Tap(selected.nachbarLander.First(n => n.besitzer == me));
            Assert.Equal(troops, selected.truppenStarke);
            Assert.False(selected.selected);
        }

        /// <summary>
        /// Breadth-first flood fill over neighbours that share start's owner; HashSet.Add returns
        /// false for a land already in the group, so each land is queued only once. For a chain
        /// A-B-C of own lands with enemy D beside C, starting at A returns A, B and C.
        /// </summary>
        static HashSet<Land> Group(Land start)
        {
            var group = new HashSet<Land> { start };
            var next = new Queue<Land>(group);
            while (next.Count > 0)
                foreach (Land n in next.Dequeue().nachbarLander.Where(n => n.besitzer == start.besitzer && group.Add(n)))
                    next.Enqueue(n);
            return group;
        }

        [Fact]
        public void BotsPlanAttacksAndClickThemOnePerTick()
        {
            Spiel s = StartGame(0, 4);
            // Support 50 makes the bot's turn end write the Handicap line that is checked at the
            // end.
            Options.currentSupport = 50;
            List<Player> bots = Players(s);
            Assert.All(bots, b => Assert.Matches("^Bot[1-4] (Norik|Riky|Tom)$", b.name));
            // All lands at 2 and one bot land at 8 give Bot1 at least one attack worth making.
            s.spielfeld.lander.ForEach(l => l.truppenStarke = 2);
            Land source = FrontLand(bots[0]);
            source.truppenStarke = 8;
            int attacks = Log().Count(m => m.StartsWith("Att:"));

            // Over up to three ticks the bot marks its attack: the attacker becomes selected and
            // the target selected2, and no attack is logged yet.
            for (int i = 0; i < 3 && !s.spielfeld.lander.Any(l => l.selected); i++)
                Tick();
            Land selected = s.spielfeld.lander.Single(l => l.selected);
            Assert.Equal(bots[0], selected.besitzer);
            Assert.Single(s.spielfeld.lander, l => l.selected2);
            Assert.Equal(attacks, Log().Count(m => m.StartsWith("Att:")));
            // The next tick carries out the attack; win or lose, the attacking land ends with 1.
            Tick();
            Assert.Equal(attacks + 1, Log().Count(m => m.StartsWith("Att:")));
            Assert.Equal(1, selected.truppenStarke);

            // Up to 300 ticks for Bot1 to finish its attacks and pass the turn.
            for (int i = 0; i < 300 && LabelAt(90, 770).StartsWith("Bot1"); i++)
                Tick();
            Assert.StartsWith("Bot2 ", LabelAt(90, 770));
            // The line reads "Handicap: a/b", and Substring(10) cuts off the 10-character prefix.
            // With 50% support, a is b times 1.5 passed through Math.Round, which rounds halves to
            // even: b 5 gives 7.5 and so 8, b 7 gives 10.5 and so 10.
            string[] handicap = Log().Last(m => m.StartsWith("Handicap: ")).Substring(10).Split('/');
            Assert.Equal(System.Math.Round(int.Parse(handicap[1]) * 1.5), int.Parse(handicap[0]));
        }

        [Fact]
        public void LastLandLostDefeatsAndTheLastPlayerWins()
        {
            Spiel s = StartGame(1, 1);
            List<Player> players = Players(s);
            Player me = players[0], bot = players[1];
            // Each pass conquers a bot land that touches the human; the loop ends once the bot has
            // no lands left.
            while (bot.lander.Count > 0)
                Conquer(bot.lander.First(l => l.nachbarLander.Any(n => n.besitzer == me)), me);

            Assert.True(bot.defeated);
            Assert.NotNull(Popup(bot.name + " defeated"));
            // The win comes within Player 1's first turn, so the popup reports 0 rounds.
            Assert.NotNull(Popup("Player 1 won the match after 0 rounds."));
            Assert.Equal("Player 1 won the match!", LabelAt(90, 770));
            Assert.Contains("Player 1 won the match!", Log());
            // Once the match is won, even a land with troops to spare can't be selected.
            Land rich = me.lander.First(l => l.truppenStarke > 1);
            Tap(rich);
            Assert.False(rich.selected);
        }

        [Fact]
        public void MenuButtonAndBackLeaveTheGame()
        {
            StartGame(1, 1);
            // The in-game menu button returns to the main menu, and so does Back further down.
            Tap("Menü");
            Assert.Null(GameHandler.handler.listener);
            Assert.Contains("World Of War", Texts());

            Tap("Start New Game");
            Assert.IsType<Spiel>(GameHandler.handler.listener);
            // Back is sent straight to the handler rather than through a button.
            GameHandler.handler.pressedButtonBack();
            Assert.Null(GameHandler.handler.listener);
            Assert.Contains("World Of War", Texts());
        }

        [Fact]
        public void OptionsChangeSpeedLandSizeAndHandicap()
        {
            Menu();
            Tap("Options");
            Assert.IsType<Options>(GameHandler.handler.listener);
            // Twelve rounds reach every limit: speed and land size go up, support goes down, and
            // further taps at a limit change nothing.
            for (int i = 0; i < 12; i++) { Tap("++", 0); Tap("++", 1); Tap("--", 2); }
            Assert.Equal("100", LabelAt(300, 160));
            // At speed 100 the timer waits only 1 to 5 updates between ticks.
            Assert.InRange(Options.gameSpeedTimerTicks, 1, 5);
            Assert.Equal(("75", 75), (LabelAt(300, 280), Options.landSize));
            Assert.Equal(("-50%", -50), (LabelAt(280, 400), Options.currentSupport));
            // selected marks a button whose value has reached its limit: here the first two plus
            // buttons and the third minus button.
            Assert.Equal(new[] { true, true, false }, Res.click.OfType<Button>().Where(b => b.text == "++").Select(b => b.selected));
            Assert.Equal(new[] { false, false, true }, Res.click.OfType<Button>().Where(b => b.text == "--").Select(b => b.selected));

            // Twenty rounds back reach the other limits: speed 0 means 60 updates between ticks,
            // land size 35 and support +50%.
            for (int i = 0; i < 20; i++) { Tap("--", 0); Tap("--", 1); Tap("++", 2); }
            Assert.Equal(("0", 60), (LabelAt(300, 160), Options.gameSpeedTimerTicks));
            Assert.Equal(("35", 35), (LabelAt(300, 280), Options.landSize));
            Assert.Equal(("50%", 50), (LabelAt(280, 400), Options.currentSupport));

            Tap("Back");
            Assert.Null(GameHandler.handler.listener);
        }

        [Fact]
        public void HelpCyclesTheDemoLandOnTicks()
        {
            Menu();
            Tap("Help");
            Assert.IsType<Help>(GameHandler.handler.listener);
            Assert.Contains("country", Texts());
            var shown = new List<string>();
            // Over six ticks the demo land shows country, then selected for two ticks, then
            // attacked for two, then country again.
            for (int i = 0; i < 6; i++)
            {
                Tick();
                Draw();
                // Single fails if two of the state labels are visible at once.
                shown.Add(Texts().Single(t => t == "country" || t == "selected" || t == "attacked"));
            }
            Assert.Equal(new[] { "country", "selected", "selected", "attacked", "attacked", "country" }, shown);

            Tap("Back");
            Assert.Null(GameHandler.handler.listener);
            Tap("Help");
            Tap("Tutorial");
            Assert.IsType<Tutorial>(GameHandler.handler.listener);
        }

        [Fact]
        public void TutorialGuidesThroughEachStep()
        {
            Menu();
            Tap("Help");
            Tap("Tutorial");
            Spiel s = (Spiel)GameHandler.handler.listener;
            List<Player> players = Players(s);
            // The tutorial sets up its own game of one human and two bots.
            Assert.Equal(new[] { false, true, true }, players.Select(p => p.bot));
            Player me = players[0];
            PopupMessage welcome = Popup("Welcome to the Tutorial.");
            Assert.True(welcome.visible);
            // Six ticks move the tutorial past the welcome popup, which then stops listening to
            // the timer; Info puts it back on the timer.
            Tick(6);
            Assert.NotNull(Popup("You are the green Player. Select one of your countries by clicking on it."));
            Assert.False(GameTimer.timer.containsActionListener(welcome));
            Tap("Info");
            Assert.True(GameTimer.timer.containsActionListener(welcome));

            Land own = FrontLand(me), enemy = EnemyNeighbour(own);
            own.truppenStarke = 8;
            enemy.truppenStarke = 1;
            Tap(own);
            Assert.NotNull(Popup("Well done. Now you have to click on an enemy country to attack it."));
            Tap(enemy);
            Assert.Equal(me, enemy.besitzer);
            Assert.NotNull(Popup("You took over the country. The most of your army moved on, while the rest small part remained."));
            // After the first conquest End Turn stays hidden for three ticks and then shows again.
            Assert.True(ButtonOf("End Turn").hidden);
            Tick(3);
            Assert.False(ButtonOf("End Turn").hidden);

            Tap("End Turn");
            Assert.NotNull(Popup("You ended your turn. First you get your support. This means you get as many troops as you have adjacent countries."));
            // Seven ticks after the support message, Bot1 is playing.
            Tick(7);
            Assert.StartsWith("Bot1 ", LabelAt(90, 770));
            // Each loop waits up to 300 ticks for the next popup, because bot turns take a varying
            // number of ticks.
            for (int i = 0; i < 300 && Popup("The bot will now end his turn. At the bottom you can also see which player currently plays.") == null; i++)
                Tick();
            Tick(4);
            Assert.StartsWith("Bot2 ", LabelAt(90, 770));
            for (int i = 0; i < 300 && Popup("It's your turn again. We'll give you some additional support.") == null; i++)
                Tick();
            int strength = me.getStarke();
            Tick(4);
            // The tutorial's extra support is 5 troops, added four ticks after its popup.
            Assert.Equal(strength + 5, me.getStarke());
            Tick(4);
            Assert.NotNull(Popup("Now try to get rid of the bots and take over this map to win!"));
            Assert.Equal("Player 1's turn", LabelAt(90, 770));
        }

        [Fact]
        public void LogShowsMessagesAndScrollsThemAway()
        {
            StartGame(0, 2);
            // One "joined the game" line for each of the two bots.
            Assert.Equal(2, Log().Count(m => m.EndsWith(" joined the game")));
            Draw();
            // Each update scrolls the log; up to 1000 calls are made until every line has gone.
            for (int i = 0; i < 1000 && Log().Count > 0; i++)
                Debugger.d.update();
            Assert.Empty(Log());
        }

        [Fact]
        public void ExitButtonAndBackOnTheMenuQuit()
        {
            // Game's private _shouldExit is read by reflection to see that Exit was requested,
            // then reset to false so the shared game stays usable for later tests.
            var shouldExit = typeof(Game).GetField("_shouldExit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            Menu();
            Tap("Exit");
            Assert.True((bool)shouldExit.GetValue(game));
            shouldExit.SetValue(game, false);
            // Back on the main menu also quits.
            GameHandler.handler.pressedButtonBack();
            Assert.True((bool)shouldExit.GetValue(game));
            shouldExit.SetValue(game, false);
        }
    }
}
