/*
 * Hosts the game loop and switches between main menu, playing, pause and highscore states. The
 * constructor reads settings before anything uses the screen size. Update drives only the active
 * state's object, and Draw renders the game underneath the pause and highscore overlays. A
 * screenshot redraws a frame into an off-screen target and saves it as PNG, and the red log line
 * reports the file name.
 */
using ELBENOR;
using System;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Stars
{
    class Main : Microsoft.Xna.Framework.Game
    {
        public enum GS {MainMenu, Playing, PauseMenu, HighscoreMenu};

        /// <summary>
        /// Defaults that initFile overwrites from settings.txt. Other objects read them when they
        /// are built, so they must be set before LoadContent.
        /// </summary>
        public static int screenWidth = 800;
        public static int screenHeight = 480;
        public static bool fullscreen = false;
        public const bool configFile = true;

        public GraphicsDeviceManager graphics;
        public SpriteBatch spriteBatch;

        public JConfig config;
        public Log log;

        private Game game;
        private MainMenu mainMenu;
        private PauseMenu pauseMenu;
        private HighScoreMenu highscoreMenu;
        private GS gameState;
        public bool skipMenu;

        public string path;

        public Texture2D mouseTex;
        public SpriteFont font;
        public Vector2 mousePos;
        
        private RenderTarget2D renderTarget;
        
        /// <summary>
        /// LoadContent picks one of these at random as the main menu star tint.
        /// </summary>
        public Color[] stheme = new Color[] { Color.PowderBlue, new Color(210, 100, 100), Color.White,
                                              new Color(0, 200, 200), new Color(255, 34, 80), Color.White, new Color(255, 255, 0),
                                              new Color(200, 0, 255)};

        KeyPressed scrshotKey = new KeyPressed(Keys.F4);
        
        public Main()
        {
            graphics = new GraphicsDeviceManager(this);
            
            Content.RootDirectory = "Content";

            path = Directory.GetCurrentDirectory();

            // Must run before the state check, since skip-menu from the config decides whether
            // play starts at once.
            initFile();
            
            if (skipMenu)
                gameState = GS.Playing;

            game = new Game(this);
        }

        protected override void Initialize()
        {
            game.Initialize();

            base.Initialize();
        }

        private void initFile()
        {
            // The three strings are header lines passed to JConfig. The first one includes the
            // current time.
            config = new JConfig(Path.Combine(Content.RootDirectory, "settings.txt"), new string[] {
                                                                            string.Format("// Stars.exe config file made at {0}", DateTime.Now),
                                                                            "// Comments are marked with a \"//\".",
                                                                            "// Everything is case-sentisive."});

            // Each call reads a key into the referenced field, with the second argument as its
            // default.
            config.get("fullscreen", false, ref fullscreen);
            config.get("width", 800, ref screenWidth);
            config.get("height", 480, ref screenHeight);
            config.get("skip-menu", false, ref skipMenu);
        }
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            mouseTex = Content.Load<Texture2D>("menu\\cursor");
            font = Content.Load<SpriteFont>("div\\mainFont");

            Random rng = new Random();
            mainMenu = new MainMenu(GraphicsDevice, font, stheme[rng.Next(stheme.Length)]);
            pauseMenu = new PauseMenu(GraphicsDevice, font);
            highscoreMenu = new HighScoreMenu(GraphicsDevice, Content.RootDirectory);
            
            // Uses the configured screenHeight, which is why initFile ran in the constructor.
            log = new Log(Color.Red, new Vector2(20, screenHeight - 40), font);
            
            game.LoadContent();

            // Runs one update of the game and of the menu before the first frame, so their first
            // draw shows updated positions.
            game.Update(new GameTime());
            
            mainMenu.update(Vector2.Zero, false);

            // Sized to the configured screen, and used only by takeScreenShot, so screenshots need
            // LoadContent to have run.
            renderTarget = new RenderTarget2D(GraphicsDevice, screenWidth, screenHeight);
        }
        
        protected override void Update(GameTime gameTime)
        {
            // Mouse input is polled only outside play.
            if (gameState != GS.Playing)
            {
                MouseState mouseState = Mouse.GetState();
                mousePos = new Vector2(mouseState.X, mouseState.Y);
                bool mouseDown = mouseState.LeftButton == ButtonState.Pressed;
                if (gameState == GS.MainMenu)
                {
                    if (mainMenu.update(mousePos, mouseDown))
                        gameState = GS.Playing;
                }
                else if (gameState == GS.PauseMenu)
                {
                    // Pause menu codes: 1 resumes, 2 goes to the main menu, 3 exits, 4 opens
                    // highscores and remembers to return to the pause menu. 0 changes nothing.
                    switch (pauseMenu.update(mousePos, mouseDown))
                    {
                        case 1:
                            gameState = GS.Playing;
                            break;
                        case 2:
                            gameState = GS.MainMenu;
                            break;
                        case 3:
                            Exit();
                            break;
                        case 4:
                            highscoreMenu.comefrom = gameState;
                            gameState = GS.HighscoreMenu;
                            break;
                    }
                }
                else if (gameState == GS.HighscoreMenu)
                {
                    if (highscoreMenu.update(mouseDown))
                    {
                        gameState = highscoreMenu.comefrom;
                    }
                }
            }
            else
            {
                game.Update(gameTime);

                if (game.pauseMenu)
                    gameState = GS.PauseMenu;
                // The game's end flag switches the highscore screen to name entry with the
                // finished score. The game is reset, so returning resumes a fresh game.
                if (game.highscoreMenu)
                {
                    highscoreMenu.justView = false;
                    highscoreMenu.score = game.score;
                    highscoreMenu.comefrom = GS.Playing;
                    gameState = GS.HighscoreMenu;
                    game.reset();
                }
            }
            
            // Screenshots and the log timer work in every state.
            updateInput();
            log.update(gameTime);

            base.Update(gameTime);
        }

        private void updateInput()
        {
            KeyboardState k = Keyboard.GetState();

            if (scrshotKey.pressed(k.IsKeyDown(scrshotKey.key)))
            {
                takeScreenShot();
            }
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(new Color(1, 3, 0));
            
            if (gameState != GS.Playing)
            {
                if (gameState == GS.MainMenu)
                {
                    mainMenu.draw(spriteBatch);
                }
                else if (gameState == GS.PauseMenu)
                {
                    // The paused game is drawn first so the translucent menu overlays it.
                    game.Draw(gameTime);

                    pauseMenu.draw(spriteBatch);
                }
                else if (gameState == GS.HighscoreMenu)
                {
                    game.Draw(gameTime);
                    highscoreMenu.draw(spriteBatch, font);
                }

                spriteBatch.Begin();
                spriteBatch.Draw(mouseTex, mousePos, Color.White);
                
                // Prints the cursor coordinates at the top left in every menu state.
                spriteBatch.DrawString(font, mousePos.ToString(), new Vector2(20, 20), Color.White);

                spriteBatch.End();
            }
            else
            {
                game.Draw(gameTime);
            }
               
            spriteBatch.Begin();
            log.draw(spriteBatch);
            spriteBatch.End();
                
            base.Draw(gameTime);
        }

        /// <summary>
        /// Calls Draw with the render target bound, so the whole frame, menus and log included,
        /// goes off-screen. It then restores the back buffer and writes the PNG under the working
        /// directory's Content/screenshots folder, creating it if needed.
        /// </summary>
        public void takeScreenShot()
        {
            GraphicsDevice.SetRenderTarget(renderTarget);

            Draw(new GameTime());

            GraphicsDevice.SetRenderTarget(null);


            string s = "screenshot_" + Program.getFileTime() + ".png";
            string p = Path.Combine(path, Content.RootDirectory, "screenshots");
            string pf = Path.Combine(p, s);

            if (!File.Exists(pf))
            {
                if (!Directory.Exists(p))
                {
                    Directory.CreateDirectory(p);
                }
                File.Create(pf).Close();
            }

            Stream stream = File.OpenWrite(pf);
            renderTarget.SaveAsPng(stream, screenWidth, screenHeight);
            stream.Dispose();

            log.log("Screenshot saved as \"" + s + "\".");
        }

    }
}
