using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WorldOfWar.Tests
{
    /// <summary>
    /// The one Game1 of the test run, made by the first test that asks for it. Tests run one at a
    /// time on xunit's threads; the game's OpenGL work runs on one thread of its own.
    /// </summary>
    static class TestGame
    {
        public static Game1 game;
        static SpriteBatch spriteBatch;
        static PrimitiveBatch primitiveBatch;
        static readonly BlockingCollection<Action> glWork = new BlockingCollection<Action>();

        static TestGame()
        {
            new Thread(() => { foreach (Action a in glWork.GetConsumingEnumerable()) a(); }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Runs the action on the thread that created the game and waits for it.
        /// </summary>
        public static void OnGameThread(Action action)
        {
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                glWork.Add(() => { try { action(); } catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); } done.Set(); });
                done.Wait();
            }
            error?.Throw();
        }

        /// <summary>
        /// Starts the game on first use, goes back to the menu, puts the options back to their
        /// defaults and seeds Res.random.
        /// </summary>
        public static void Menu(int seed = 1)
        {
            if (game == null)
                OnGameThread(() =>
                {
                    game = new Game1();
                    game.RunOneFrame();
                    spriteBatch = new SpriteBatch(game.GraphicsDevice);
                    primitiveBatch = new PrimitiveBatch(game.GraphicsDevice);
                });
            if (GameHandler.handler.listener != null)
                GameHandler.handler.pressedButtonBack();
            Options.calcTimerTicks(50);
            Options.landSize = 55;
            Options.currentSupport = 0;
            Res.random = new Random(seed);
        }

        public static void Tap(int x, int y) { GameHandler.handler.mouseHit(new Vector2(x, y)); }

        /// <summary>
        /// Taps just inside the button's drawn box, found by its text (the nth of that text).
        /// </summary>
        public static void Tap(string text, int nth = 0)
        {
            Button b = Res.click.OfType<Button>().Where(c => c.text == text).ElementAt(nth);
            Tap(b.x + (b.align == Button.ALIGN_RIGHT ? -3 : 3), b.y + 3);
        }

        public static Button ButtonOf(string text) { return Res.click.OfType<Button>().First(b => b.text == text); }

        /// <summary>
        /// Taps the centre of the land's first cell above the bottom bar.
        /// </summary>
        public static void Tap(Land l)
        {
            Gebiet g = l.gebiete.First(c => SpielFeld.toDispCoordY(c.x, c.y) + 8 < 770);
            Tap(SpielFeld.toDispCoordX(g.x) + 12, SpielFeld.toDispCoordY(g.x, g.y) + 8);
        }

        /// <summary>
        /// One timer tick: gameSpeedTimerTicks + 1 updates fire exactly one.
        /// </summary>
        public static void Tick(int n = 1)
        {
            for (int i = 0; i < n * (Options.gameSpeedTimerTicks + 1); i++)
                GameTimer.timer.update(new GameTime());
        }

        /// <summary>
        /// Draws the current screen and the log as Game1.Draw does, without an update.
        /// </summary>
        public static void Draw()
        {
            OnGameThread(() =>
            {
                GameHandler.handler.draw(spriteBatch, primitiveBatch);
                Debugger.d.draw(spriteBatch, primitiveBatch);
            });
        }

        public static IEnumerable<string> Texts() { return Res.draw.OfType<Label>().Where(l => l.visible).Select(l => l.text); }

        public static string LabelAt(int x, int y) { return Res.draw.OfType<Label>().First(l => l.x == x && l.y == y).text; }

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        public static IList<string> Log() { return Field<IList<string>>(Debugger.d, "strings"); }

        public static string Text(LabelMultipleLines l)
        {
            return string.Join(" ", Field<List<Tuple<string, int>>>(l, "lines").Select(t => t.a.Trim()));
        }

        public static PopupMessage Popup(string text)
        {
            return Res.draw.OfType<PopupMessage>().LastOrDefault(p => Text(Field<LabelMultipleLines>(p, "label")) == text);
        }

        /// <summary>
        /// Sets the menu's counts with its own buttons, from humans 2 and bots 0.
        /// </summary>
        public static void Counts(int humans, int bots)
        {
            for (int i = 0; i < 13; i++) Tap("-", 0);
            for (int i = 0; i < 13; i++) Tap("-", 1);
            for (int i = 0; i < bots; i++) Tap("+", 1);
            while (LabelAt(345, 268) != humans.ToString())
                Tap(int.Parse(LabelAt(345, 268)) > humans ? "-" : "+", 0);
        }

        public static Spiel StartGame(int humans, int bots)
        {
            Menu();
            Counts(humans, bots);
            Tap("Start New Game");
            return (Spiel)GameHandler.handler.listener;
        }

        public static List<Player> Players(Spiel s)
        {
            return s.spielfeld.lander.Select(l => l.besitzer).Distinct().OrderBy(p => p.bot).ThenBy(p => p.name).ToList();
        }

        /// <summary>
        /// Attacks the target from a neighbouring land of the attacker, 8 troops against 1: a sure win.
        /// </summary>
        public static void Conquer(Land target, Player attacker)
        {
            Land own = target.nachbarLander.First(n => n.besitzer == attacker);
            own.truppenStarke = 8;
            target.truppenStarke = 1;
            Tap(own);
            Tap(target);
        }

        public static Land EnemyNeighbour(Land l) { return l.nachbarLander.First(n => n.besitzer != l.besitzer); }

        public static Land FrontLand(Player p) { return p.lander.First(l => l.nachbarLander.Any(n => n.besitzer != p)); }
    }
}
