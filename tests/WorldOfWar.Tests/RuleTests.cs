/*
 * Checks the rules and edge cases beneath the player-level tests: menu limits, timer speed, dice
 * and ties, selection, defeat, the troop cap, bot ranking, hex neighbours, map building, text
 * wrapping, the log, popups, buttons and drawing. Recorder collects the action names a listener
 * receives, FixedDice makes every die show 3, and Field reads private state by reflection. Some
 * tests call Gebiet.reset and Land.reset and write Gebiet.felder directly, which shares the static
 * grid with the running game; Menu or StartGame comes first wherever the game's own state is
 * needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;
using static WorldOfWar.Tests.TestGame;

namespace WorldOfWar.Tests
{
    /// <summary>
    /// The rules, branches and error paths that the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// ActionListener that keeps only the action name of each call, in the order received.
        /// </summary>
        class Recorder : ActionListener
        {
            public List<string> actions = new List<string>();
            public void actionPerformed(string action, object origin, object value) { actions.Add(action); }
        }

        class FixedDice : Random
        {
            /// <summary>
            /// Only Next(min, max) is overridden, so each die rolled through it shows 3.
            /// </summary>
            public override int Next(int minValue, int maxValue) { return 3; }
        }

        (string, string) MenuCounts() { return (LabelAt(345, 268), LabelAt(345, 336)); }

        [Fact]
        public void MenuKeepsHumansAndTotalInRange()
        {
            Menu();
            Counts(5, 7);
            // Humans and bots together stay at 12 or fewer: plus on humans at 5 and 7 takes a bot
            // away, giving 6 and 6, and plus on bots then takes a human away, giving 5 and 7.
            Tap("+", 0);
            Assert.Equal(("6", "6"), MenuCounts());
            Tap("+", 1);
            Assert.Equal(("5", "7"), MenuCounts());
            Counts(1, 1);
            // The total stays at 2 or more: minus on humans at 1 and 1 adds a bot, giving 0 and 2,
            // and minus on bots adds a human, giving 2 and 0.
            Tap("-", 0);
            Assert.Equal(("0", "2"), MenuCounts());
            Counts(1, 1);
            Tap("-", 1);
            Assert.Equal(("2", "0"), MenuCounts());
            // Humans alone top out at 12, and counting down they stop at 0 with 2 bots filled in.
            for (int i = 0; i < 15; i++) Tap("+", 0);
            Assert.Equal(("12", "0"), MenuCounts());
            for (int i = 0; i < 15; i++) Tap("-", 0);
            Assert.Equal(("0", "2"), MenuCounts());
        }

        [Fact]
        public void SpeedSetsTheTicksBetweenTimerEvents()
        {
            Menu();
            // Speed 0 gives 60 updates between ticks and speed 50 gives 32.
            Options.calcTimerTicks(0);
            Assert.Equal(60, Options.gameSpeedTimerTicks);
            Options.calcTimerTicks(50);
            Assert.Equal(32, Options.gameSpeedTimerTicks);

            Options.gameSpeedTimerTicks = 4;
            var recorder = new Recorder();
            GameTimer.timer.addActionListener(recorder);
            // With 4 updates between ticks, a tick fires on every fifth update, so 50 updates give
            // 10 ticks; this matches the gameSpeedTimerTicks + 1 that Tick uses.
            for (int i = 0; i < 50; i++)
                GameTimer.timer.update(new GameTime());
            Assert.Equal(10, recorder.actions.Count(a => a == "tick"));
        }

        [Fact]
        public void DiceAndTiesDecideAnAttack()
        {
            Spiel s = StartGame(1, 2);
            Land land = s.spielfeld.lander[0];
            land.truppenStarke = 1;
            var rolls = new HashSet<int>();
            // With the seeded Random, 600 rolls of a single die turn up every face from 1 to 6.
            for (int i = 0; i < 600; i++)
                rolls.Add(land.wurfeln());
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, rolls.OrderBy(r => r));

            Player me = Players(s)[0];
            Land own = FrontLand(me), enemy = EnemyNeighbour(own);
            Player defender = enemy.besitzer;
            own.truppenStarke = 3;
            enemy.truppenStarke = 3;
            // 3 troops a side with every die at 3 makes 9 against 9. The tie goes to the defender,
            // who keeps 3, and the attacker falls to 1.
            Res.random = new FixedDice();
            Tap(own);
            Tap(enemy);
            Assert.Equal((defender, 3, 1), (enemy.besitzer, enemy.truppenStarke, own.truppenStarke));
            Assert.Contains("Att:9, Deff:9", Log());
        }

        [Fact]
        public void OnlyOwnLandsWithTroopsToSpareCanBeSelected()
        {
            Spiel s = StartGame(1, 2);
            Player me = Players(s)[0];
            Land weak = me.lander[0];
            // A land with 1 troop can't attack, so selecting it fails and writes a log line.
            weak.truppenStarke = 1;
            Tap(weak);
            Assert.False(weak.selected);
            Assert.Contains("Player 1: you can't select a", Log());

            Land first = me.lander[1], second = me.lander[2];
            first.truppenStarke = 3;
            second.truppenStarke = 2;
            // Tapping a second own land with 2 troops moves the selection to that land.
            Tap(first);
            Tap(second);
            Assert.Equal((false, true), (first.selected, second.selected));

            // An enemy land that doesn't border the selection is refused with "not yours!", and
            // the selection stays.
            Land far = s.spielfeld.lander.First(l => l.besitzer != me && !second.nachbarLander.Contains(l));
            Player farOwner = far.besitzer;
            Tap(far);
            Assert.Equal((farOwner, true), (far.besitzer, second.selected));
            Assert.Contains("Player 1: not yours!", Log());

            // The second End Turn lands on a bot's turn, while the button is hidden, so the turn
            // label stays the same.
            Tap("End Turn");
            string turn = LabelAt(90, 770);
            Tap("End Turn");
            Assert.Equal(turn, LabelAt(90, 770));
        }

        [Fact]
        public void DefeatedPlayersAreSkipped()
        {
            Spiel s = StartGame(1, 2);
            List<Player> players = Players(s);
            Player me = players[0], first = players[1], second = players[2];
            // last keeps a neighbour that second doesn't own. After the loop every land outside
            // second's holdings, apart from last, belongs to the human, so Conquer finds a human
            // neighbour to attack from.
            Land last = first.lander.First(l => l.nachbarLander.Any(n => n.besitzer != second));
            foreach (Land l in first.lander.Where(l => l != last).ToList())
            {
                first.lander.Remove(l);
                me.lander.Add(l);
                l.besitzer = me;
            }
            Conquer(last, me);
            Assert.True(first.defeated);
            Assert.Contains(first.name + " defeated", Log());

            // Player 1's End Turn skips the defeated bot and goes to second, and the turn later
            // comes back round to Player 1.
            Tap("End Turn");
            Assert.Equal(second.name + "'s turn", LabelAt(90, 770));
            for (int i = 0; i < 300 && LabelAt(90, 770) != "Player 1's turn"; i++)
                Tick();
            Assert.Equal("Player 1's turn", LabelAt(90, 770));
        }

        [Fact]
        public void ReinforcementsAndStrengthStayWithinEightALand()
        {
            Spiel s = StartGame(1, 3);
            Player me = Players(s)[0];
            int n = me.lander.Count;
            // Every land is at 8 except one at 7, so only one troop fits: after End Turn each land
            // holds exactly 8, whatever support was due.
            me.lander.ForEach(l => l.truppenStarke = 8);
            me.lander[0].truppenStarke = 7;
            Tap("End Turn");
            Assert.All(me.lander, l => Assert.Equal(8, l.truppenStarke));

            // setStarkeTo spreads a total over the lands: a total of n puts 1 on each land, and n
            // + 5 or n + 2 come out as exactly that total, with every land still between 1 and 8.
            me.setStarkeTo(n);
            Assert.All(me.lander, l => Assert.Equal(1, l.truppenStarke));
            me.setStarkeTo(n + 5);
            Assert.Equal(n + 5, me.getStarke());
            me.setStarkeTo(n + 2);
            Assert.Equal(n + 2, me.getStarke());
            Assert.All(me.lander, l => Assert.InRange(l.truppenStarke, 1, 8));
        }

        [Fact]
        public void BotsRankPairsByLeadAndNeverAttackWithOneTroop()
        {
            Spiel s = StartGame(0, 3);
            List<Player> bots = Players(s);
            // Each pair is an own land a and an enemy neighbour b. Pairs are sorted by the lead a
            // minus b, largest first, with one pair for each own land and enemy neighbour
            // combination.
            var leads = bots[0].getSortedPairs().Select(p => p.a.truppenStarke - p.b.truppenStarke).ToList();
            Assert.Equal(leads.OrderByDescending(l => l), leads);
            Assert.Equal(bots[0].lander.Sum(l => l.nachbarLander.Count(n => n.besitzer != bots[0])), leads.Count);

            s.spielfeld.lander.ForEach(l => l.truppenStarke = 2);
            // With all of Bot1's lands at 1 it has no attack to make, so it logs none and passes
            // to Bot2 within three ticks.
            bots[0].lander.ForEach(l => l.truppenStarke = 1);
            int attacks = Log().Count(m => m.StartsWith("Att:"));
            for (int i = 0; i < 3 && LabelAt(90, 770).StartsWith("Bot1"); i++)
                Tick();
            Assert.Equal(attacks, Log().Count(m => m.StartsWith("Att:")));
            Assert.StartsWith("Bot2 ", LabelAt(90, 770));
        }

        /// <summary>
        /// Resets the grid and the land ids, then builds a land of one cell at x, y along with its
        /// borders, so border pieces can be checked in isolation.
        /// </summary>
        static Land OneCellLand(int x, int y)
        {
            Gebiet.reset();
            Land.reset();
            Land l = new Land();
            l.gebiete.Add(new Gebiet(x, y));
            Gebiet.felder[x, y] = l.id;
            l.calcGrenzen();
            return l;
        }

        [Fact]
        public void HexCellsHaveSixNeighboursOrBorders()
        {
            Gebiet.reset();
            // Neighbour order for an even column, 4,10: above, below, left, right, then lower
            // right and lower left. For an odd column, 5,10: the same first four, then upper right
            // and upper left.
            Assert.Equal(new[] { (4, 9), (4, 11), (3, 10), (5, 10), (5, 11), (3, 11) }, new Gebiet(4, 10).neighbors().Select(g => (g.x, g.y)));
            Assert.Equal(new[] { (5, 9), (5, 11), (4, 10), (6, 10), (6, 9), (4, 9) }, new Gebiet(5, 10).neighbors().Select(g => (g.x, g.y)));
            // Cells outside the grid are left out, so the corner 0,0 has three neighbours and
            // 26,49 has two.
            Assert.Equal(new[] { (0, 1), (1, 0), (1, 1) }, new Gebiet(0, 0).neighbors().Select(g => (g.x, g.y)));
            Assert.Equal(new[] { (26, 48), (25, 49) }, new Gebiet(26, 49).neighbors().Select(g => (g.x, g.y)));

            // A single cell gets one border piece for each Rand.direction value, in both column
            // parities and on row 49 as well.
            foreach (var (x, y) in new[] { (4, 10), (5, 10), (4, 49), (5, 49) })
            {
                var directions = OneCellLand(x, y).grenzen.Select(r => Field<Rand.direction>(r, "dir"));
                Assert.Equal(Enum.GetValues<Rand.direction>(), directions.OrderBy(d => d));
            }
        }

        [Fact]
        public void EmptyRegionsAreFoundAndSmallLeftoversJoinALand()
        {
            Gebiet.reset();
            // A wall of land 10 down column 5 splits the empty grid in two: 5 columns of 50 rows
            // give 250 cells on the left, and 1050 cells are 21 columns on the right.
            for (int y = 0; y < SpielFeld.dimY; y++)
                Gebiet.felder[5, y] = 10;
            Assert.Equal(new[] { 250, 1050 }, Gebiet.checkSpaces().Select(l => l.platz));
            // checkSpaces leaves no cell set to 1 behind.
            Assert.DoesNotContain((byte)1, Gebiet.felder.Cast<byte>());

            // Both maps come from seed 5; land size 35 yields more lands than land size 75.
            Menu(5);
            Options.landSize = 35;
            int smallLands = new SpielFeld(null).lander.Count;
            Res.random = new Random(5);
            Options.landSize = 75;
            SpielFeld map = new SpielFeld(null);
            Assert.True(smallLands > map.lander.Count);
            // Every cell of every land carries that land's id in the grid, and any empty region
            // left over touches no land.
            foreach (Land l in map.lander)
                Assert.All(l.gebiete, g => Assert.Equal(l.id, Gebiet.felder[g.x, g.y]));
            Assert.All(Gebiet.checkSpaces(), l => Assert.Empty(new Gebiet(l.x, l.y).angrenzendeLander()));
        }

        [Fact]
        public void LongTextWrapsWithinTheWidth()
        {
            Menu();
            // addText appends 30 x's with no space, so the wrap has to split inside a word.
            var label = new LabelMultipleLines(0, 0, 100, "aaa bbb ccc ddd eee fff", Res.font18, Color.Black, 2);
            label.addText(new string('x', 30));
            var lines = Field<List<Tuple<string, int>>>(label, "lines");
            Assert.True(lines.Count > 3);
            // Each line tuple holds its text and the width left over, which is 100 minus the
            // text's measured width.
            Assert.All(lines, t => Assert.InRange(Res.font18.MeasureString(t.a).X, 1, 100));
            Assert.All(lines, t => Assert.Equal(100 - (int)Res.font18.MeasureString(t.a).X, t.b));
            // Joined back together, the lines give the exact text, spaces included, so wrapping
            // only cuts and never drops characters.
            Assert.Equal("aaa bbb ccc ddd eee fff" + new string('x', 30), string.Concat(lines.Select(t => t.a)));
            // The height is the line count times the font's line height.
            Assert.Equal(lines.Count * (int)Res.font18.MeasureString("a").Y, label.getHeight());
        }

        [Fact]
        public void LogWaitsWithFewLinesAndScrollsFasterWithMany()
        {
            Menu();
            Debugger.Output("one");
            // With a single line the log's scroll timer doesn't move over 30 updates.
            float offset = Field<float>(Debugger.d, "timer");
            for (int i = 0; i < 30; i++)
                Debugger.d.update();
            Assert.Equal(offset, Field<float>(Debugger.d, "timer"));
            for (int i = 0; i < 6; i++)
                Debugger.Output("more");
            // Seven lines make the log scroll: 13 updates are enough to drop one, leaving 6.
            for (int i = 0; i < 13; i++)
                Debugger.d.update();
            Assert.Equal(6, Log().Count);
        }

        [Fact]
        public void PopupsStackFadeAndDispose()
        {
            Menu();
            var first = new PopupMessage(2, 100, "first");
            var second = new PopupMessage(2, "second");
            var firstLabel = Field<LabelMultipleLines>(first, "label");
            // A popup made without a y stacks below the one before it, at 100 plus the first
            // label's height.
            Assert.Equal(100 + firstLabel.getHeight(), Field<int>(Field<LabelMultipleLines>(second, "label"), "y"));

            // After its 2 ticks the first popup leaves the timer and then fades over draws: it is
            // still visible after 50 and hidden after the 51st.
            Tick(2);
            Assert.False(GameTimer.timer.containsActionListener(first));
            for (int i = 0; i < 50; i++)
                Draw();
            Assert.True(first.visible);
            Draw();
            Assert.False(first.visible);

            // dispose removes the popup from Res.draw and leaves the other popup there.
            first.dispose();
            Assert.DoesNotContain(first, Res.draw);
            Assert.Contains(second, Res.draw);
        }

        [Fact]
        public void ClickNotifiesListenersAndDropsANullOne()
        {
            Menu();
            // A right-aligned button at x 100 reaches to the left of x, so a tap at 101 misses and
            // a tap at 99 hits.
            var button = new Button(100, 100, "Go", Res.font18, Color.Black, Button.ALIGN_RIGHT);
            var recorder = new Recorder();
            // The null listener is dropped, so the click reaches only the recorder and
            // containsActionListener(null) returns false.
            button.addActionListener(null);
            button.addActionListener(recorder);
            Assert.False(button.click(new Vector2(101, 105)));
            Assert.True(button.click(new Vector2(99, 105)));
            Assert.Equal(new[] { "click" }, recorder.actions);
            Assert.False(button.containsActionListener(null));
            // A hidden button ignores taps.
            button.hidden = true;
            Assert.False(button.click(new Vector2(99, 105)));
        }

        [Fact]
        public void PrimitiveBatchDrawsInScreenPixels()
        {
            Menu();
            // Pixels are read back row by row, at index y times 480 plus x.
            var pixels = new Color[480 * 800];
            OnGameThread(() =>
            {
                GraphicsDevice device = game.GraphicsDevice;
                // Drawing goes into a 480 by 800 render target cleared to white, so the result can
                // be read with GetData.
                var target = new RenderTarget2D(device, 480, 800);
                device.SetRenderTarget(target);
                device.Clear(Color.White);
                var batch = new PrimitiveBatch(device);
                batch.Begin(PrimitiveType.TriangleList);
                batch.AddRectangle(0, 770, 480, 30, Color.Black);
                batch.AddRectangleSpecial(10, 10, 20, 20, Color.FromNonPremultiplied(0, 0, 0, 128));
                batch.End();
                batch.Begin(PrimitiveType.LineList);
                batch.AddLine(100, 100, 200, 100, Color.Red);
                batch.AddRectangleUnfilled(300, 300, 50, 50, Color.Blue);
                batch.End();
                device.SetRenderTarget(null);
                target.GetData(pixels);
            });
            Color At(int x, int y) { return pixels[y * 480 + x]; }

            // The bar covers rows 770 to 799 and nothing above them.
            Assert.Equal((Color.Black, Color.White), (At(240, 785), At(240, 765)));
            // Black at alpha 128 over white blends to 255 times 127/255, a red of about 127.
            Assert.InRange(At(20, 20).R, 120, 135);
            // The line along y 100 fills that row only; row 102 stays white.
            Assert.Equal((Color.Red, Color.White), (At(150, 100), At(150, 102)));
            // The outline's left edge at x 300 and bottom edge at y 350 are drawn, while the
            // inside at 325,325 stays white.
            Assert.Equal((Color.Blue, Color.Blue, Color.White), (At(300, 325), At(325, 350), At(325, 325)));
        }
    }
}
