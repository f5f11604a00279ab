using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using System.IO.IsolatedStorage;

namespace WorldOfWar
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        Debugger debugger = null;
        GameHandler handler;
        bool mousetouches =false;
        bool backPressed = false;
        int frameCounter;
        int frameTime;
        PrimitiveBatch primitiveBatch;

       

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.IsFullScreen = true;
            Content.RootDirectory = "Content";
            // 333333 ticks is 33.3 ms per update, about 30 updates per second.
            TargetElapsedTime = TimeSpan.FromTicks(333333);
            // The back buffer is portrait 480x800. Land.draw clamps badge positions to a width of
            // 480.
            graphics.PreferredBackBufferWidth = 480;
            graphics.PreferredBackBufferHeight = 800;
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // base.Initialize runs LoadContent, so handler and the fonts in Res exist before
            // GameTimer and Menu are constructed below.
            base.Initialize();
            
            new GameTimer();
            new Menu(this);
            
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            handler = new GameHandler( this);
            primitiveBatch = new PrimitiveBatch(graphics.GraphicsDevice);

            spriteBatch = new SpriteBatch(GraphicsDevice);
            Res.bg_menu = Content.Load<Texture2D>("bg1");
            Res.font18 = Content.Load<SpriteFont>("font18");
            Res.font32 = Content.Load<SpriteFont>("font32");
            Res.feld = Content.Load<Texture2D>("feld");
            Res.feld_ausgewahlt = Content.Load<Texture2D>("feld-ausgewahlt");
            Res.feld_ausgewahlt2 = Content.Load<Texture2D>("feld-ausgewahlt2");
            Res.anzeige = Content.Load<Texture2D>("anzeige");
            // Textures t1..t8 fill troops[0..7]. The index is troop strength minus 1, which covers
            // strengths 1 through Land.truppenStarkeMax (8).
            for (int i = 1; i <= Land.truppenStarkeMax; i++)
                Res.troops[i-1] = Content.Load<Texture2D>("t" + i);
            
            debugger = new Debugger( Res.font18);            
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
            Res.disposeAll();
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
          
            // Back, or Escape on a keyboard, calls pressedButtonBack once per press: backPressed
            // remembers that it was down last frame.
            bool back = GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed
                || Keyboard.GetState().IsKeyDown(Keys.Escape);
            if (back && !backPressed)
            {
                handler.pressedButtonBack();
            }
            backPressed = back;
          
            TouchCollection touch = TouchPanel.GetState();
            MouseState mouse = Mouse.GetState();
            // The left mouse button stands in for a finger on the desktop.
            // Only the first touch point is read. mousetouches remembers that a finger was down
            // last frame, so a held touch triggers mouseHit once, not every frame.
            if (touch.Count > 0 || mouse.LeftButton == ButtonState.Pressed) {
                Vector2 position = touch.Count > 0 ? touch.ElementAt(0).Position : new Vector2(mouse.X, mouse.Y);
                if (!mousetouches)
                    handler.mouseHit(position);
                mousetouches = true;
            }else
                mousetouches = false;


            debugger.update();

            // GameTimer.timer is the instance created in Initialize and is advanced after input
            // has been handled.
            GameTimer.timer.update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Frames are counted in a window that restarts once 1000 ms of game time have added
            // up.
            frameCounter++;
            frameTime += gameTime.ElapsedGameTime.Milliseconds;
            
            if (frameTime >= 1000) {
                frameTime = 0;
                frameCounter = 0;
            }
            
            GraphicsDevice.Clear(Color.CornflowerBlue);

            handler.draw(spriteBatch, primitiveBatch);

            base.Draw(gameTime);            
            // The debugger is drawn after everything else, so its overlay stays on top.
            debugger.draw(spriteBatch, primitiveBatch);
        }

    }
}
