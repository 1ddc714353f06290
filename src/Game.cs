/*
 * Runs one play session of the scene. init reads settings through JConfig and sizes the back
 * buffer. LoadContent then builds the stars, asteroids, camera, player, target, minimap, alert
 * overlay and reset dialog, after which Update and Draw run once per frame. The constructor only
 * calls Initialize, so LoadContent must run before the first Update or Draw, and reset repeats
 * both steps. Static fields such as map, collisions and the screen size are read directly by
 * Player, PlayerTarget, the minimap and the message box.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Stars {
    class Game {
        /// <summary>
        /// Static so Player can read it; F2 flips it at runtime and the "collisions" key sets it at
        /// load.
        /// </summary>
        public static bool collisions = true;
        public static float rotateSpeed = 0.001f; //Default: 0.001f
        public const byte asteroidsInImage = 5;
        /// <summary>
        /// Copied from Main once, when this type is first used; later changes on Main are not seen
        /// here.
        /// </summary>
        public static int screenWidth = Main.screenWidth;
        public static int screenHeight = Main.screenHeight;
        public static bool fullscreen = Main.fullscreen;
        /// <summary>
        /// World bounds in pixels, starting at twice the screen. init replaces it through setMap,
        /// and the camera, target placement and Player's danger test all read it.
        /// </summary>
        public static Rectangle map = new Rectangle(0, 0, Main.screenWidth * 2, Main.screenHeight * 2);
        // Main xna.
        Main game;
        AsteroidSystem sys = new AsteroidSystem();
        StarSystem stars;
        Camera cam;
        Player player;
        PlayerTarget target;
        AsteroidMiniMap minimap;
        FlashingSprite alertScreen;
        MessageBox resetMb;
        // Fonts, keys and variables.
        SpriteFont font;
        KeyPressed f1 = new KeyPressed(Keys.F1);
        KeyPressed f2 = new KeyPressed(Keys.F2);
        KeyPressed f3 = new KeyPressed(Keys.F3);
        KeyPressed pauseKey = new KeyPressed(Keys.Escape);
        KeyPressed resetKey = new KeyPressed(Keys.Delete);
        KeyPressed themeKey = new KeyPressed(Keys.T);
        public float FPS;
        public bool showHUD = true;
        public bool debugData = false;
        public bool pauseMenu = false;
        public bool highscoreMenu = false;
        public ulong score;
        int totalFrames;
        float elapsed;
        // Custom asteroid settings (you don't need to change this, this can be accessed from another file).
        int sysLength = 45; // Default is 45.
        int starsLength = 200; // Default is 200;
        /// <summary>
        /// Any negative value makes LoadContent pick a random entry of game.stheme; reset sets it
        /// back so each restart can draw a new theme.
        /// </summary>
        int theme = -1; // null is -1.
        public Game(Main g) {
            game = g;
            Initialize();
        }
        public void reset() {
            pauseMenu = false;
            highscoreMenu = false;
            score = 0;
            theme = -1;
            Initialize();
            LoadContent();
        }
        public void Initialize() {
            init(game.config);
            game.graphics.PreferredBackBufferWidth = screenWidth;
            game.graphics.PreferredBackBufferHeight = screenHeight;
            game.graphics.IsFullScreen = fullscreen;
            game.graphics.ApplyChanges();
        }
        void init(JConfig config) {
            // Each get overwrites the field with the stored value or the default, and writes the
            // default into the file when the key is missing. Reading sysLength afresh here keeps
            // setMap's scaling from compounding when reset calls Initialize again.
            config.get("asteroids", 45, ref sysLength);
            config.get("scene-stars", 200, ref starsLength);
            config.get("scene-theme", -1, ref theme);
            config.get("star-orbit-rotate-speed", 0.001f, ref rotateSpeed);
            config.get("showHUD", true, ref showHUD);
            config.get("debug-data", false, ref debugData);
            config.get("collisions", true, ref collisions);
            string map = "";
            config.get("map", "small", ref map);
            // Map names are compared case-insensitively, and anything unrecognised falls back to
            // the small map.
            switch (map.ToLower()) {
                case "medium":
                    setMap(4);
                    break;
                case "large":
                    setMap(8);
                    break;
                case "ultra":
                    setMap(16);
                    break;
                default:// small
                    setMap(2);
                    break;
            }
            
        }
        public void setMap(int multiplier) {
            map = new Rectangle(0, 0, screenWidth * multiplier, screenHeight * multiplier);
            // Only the default count grows with the map, so density stays the same: "large" turns
            // 45 asteroids into 360, while a configured 50 stays 50.
            if (sysLength == 45) {
                sysLength *= multiplier;
            }
        }
        public void LoadContent() {
            // Seeding from a new Guid's hash gives a different sequence even for instances created
            // within the same clock tick.
            Random rand = new Random(Guid.NewGuid().GetHashCode());
            font = game.font;
            if (theme < 0) {
                theme = rand.Next(game.stheme.Length);
            }
            // The star system's centre is placed at least 20 pixels inside each screen edge.
            stars = new StarSystem(
                emptyTexture(asteroidsInImage, asteroidsInImage, Color.White, game.GraphicsDevice),
                game.stheme[theme],
                new Vector2(rand.Next(20, screenWidth - 20), rand.Next(20, screenHeight - 20)),
                starsLength // How many stars
            );
            
            // 2 = 2 screenWidths and screenHeight
            // 3 = 3 screenWidths and screenHeight
            // etc...
            sys.init(game.Content.Load<Texture2D>("asteroid"), sysLength);
            cam = new Camera(game.GraphicsDevice.Viewport, map.Width, map.Height);
            minimap = new AsteroidMiniMap(game.GraphicsDevice);
            player = new Player(
                game.Content.Load<Texture2D>("rocket"),
                Vector2.Zero,
                null
            );
            target = new PlayerTarget(emptyTexture(50, 50, Color.RoyalBlue, game.GraphicsDevice));
            alertScreen = new FlashingSprite(game.GraphicsDevice, Color.Red, screenWidth, screenHeight, Vector2.Zero, 10);
            resetMb = new MessageBox(game.GraphicsDevice, font, Color.Turquoise, "Reset level and start over?", game.mouseTex, true, false);
        }
        public void Update(GameTime gameTime) {
            // FPS counter
            elapsed += gameTime.ElapsedGameTime.Milliseconds;
            // elapsed adds whole milliseconds each update while totalFrames is counted in Draw, so
            // FPS becomes the number of frames drawn during roughly the last second.
            if (elapsed >= 1000) {
                FPS = totalFrames;
                totalFrames = 0;
                elapsed = 0;
            }
            updateInput();
            // The player tests collisions only against the asteroids this call returns for its
            // position.
            player.update((float)gameTime.ElapsedGameTime.TotalSeconds, sys.getNearestAsteroids(player.pos, 50));
            cam.update(player.pos);
            stars.update();
            sys.update();
            if (showHUD) {
                // The minimap is refreshed only while the HUD is visible, so hidden frames skip
                // the second asteroid query.
                minimap.update(sys.getNearestAsteroids(player.pos, 240), player.pos, target.pos, player.rot);
            }
            target.update(player);
            if (player.isInDanger) {
                alertScreen.update();
            }
            // Score is the number of milliseconds played until the target is reached; after that
            // it stops growing and highscoreMenu stays set.
            if (target.accomplished) {
                highscoreMenu = true;
            } else {
                score += (ulong)gameTime.ElapsedGameTime.TotalMilliseconds;
            }
            // A return of 1 is the yes button, which rebuilds the whole scene; 2 (no) and 0 change
            // nothing.
            if (resetMb.update() == 1) {
                reset();
            }
        }
        void updateInput() {
            KeyboardState state = Keyboard.GetState();
            // pressed returns true only on the update where Escape goes down, so pauseMenu holds
            // for that one frame.
            pauseMenu = pauseKey.pressed(state.IsKeyDown(pauseKey.key));
            // The KeyPressed edge test makes a held F1, F2 or F3 toggle once rather than every
            // frame.
            if (f1.pressed(state.IsKeyDown(f1.key))) {
                if (showHUD) {
                    showHUD = false;
                } else {
                    showHUD = true;
                }
            }
            if (f2.pressed(state.IsKeyDown(f2.key))) {
                if (collisions) {
                    collisions = false;
                } else {
                    collisions = true;
                }
            }
            if (f3.pressed(state.IsKeyDown(f3.key))) {
                if (debugData) {
                    debugData = false;
                } else {
                    debugData = true;
                }
            }
            if (themeKey.pressed(state.IsKeyDown(themeKey.key))) {
                Random rand = new Random(Guid.NewGuid().GetHashCode());
                // Only the star colours change; the theme field is left as it was.
                stars.changeColors(game.stheme[rand.Next(game.stheme.Length)]);
            }
            if (resetKey.pressed(state.IsKeyDown(resetKey.key))) {
                // The reset itself only happens after the dialog's yes button is clicked in a
                // later Update.
                resetMb.show = true;
            }
        }
        public void Draw(GameTime gameTime) {
            SpriteBatch spriteBatch = game.spriteBatch;
            // Stars are drawn without the camera transform, so the background stays fixed on
            // screen while the world scrolls.
            spriteBatch.Begin();
            stars.draw(spriteBatch);
            spriteBatch.End();
            // Everything in this batch is drawn in world coordinates shifted by the camera's
            // translation.
            spriteBatch.Begin(
                SpriteSortMode.Deferred,
                BlendState.AlphaBlend,
                null,
                null,
                null,
                null,
                cam.transform
            );
            sys.draw(spriteBatch);
            target.draw(spriteBatch);
            player.draw(spriteBatch);
            spriteBatch.End();
            if (showHUD) {
                // The minimap and message box open and close their own batches, so they must be
                // drawn outside any open Begin.
                minimap.draw(spriteBatch);
            }
            resetMb.draw(spriteBatch);
            if (player.isInDanger) {
                spriteBatch.Begin();
                alertScreen.draw(spriteBatch);
                spriteBatch.End();
            }
            if (debugData) {
                spriteBatch.Begin();
                // Right-aligns the counter at 45 pixels per character with a 20 pixel margin; "60"
                // on an 800-wide screen starts at x = 690.
                spriteBatch.DrawString(font, FPS.ToString() + " FPS", new Vector2(screenWidth - FPS.ToString().Length * 45 - 20, 20), Color.Red);
                spriteBatch.DrawString(font, "Pos: " + player.pos, new Vector2(20, 20), Color.White);
                spriteBatch.DrawString(font, "Vel: " + player.vel, new Vector2(20, 40), Color.White);
                spriteBatch.DrawString(font, "Rot: " + player.rot + " Radians", new Vector2(20, 60), Color.White);
                spriteBatch.DrawString(font, "HUD: " + showHUD, new Vector2(20, 100), Color.White);
                spriteBatch.DrawString(font, "Collisions: " + collisions, new Vector2(20, 120), Color.White);
                spriteBatch.DrawString(font, "Won: " + target.accomplished, new Vector2(20, 140), Color.White);
                spriteBatch.End();
            }
            // Counted here rather than in Update, so FPS measures frames actually drawn.
            totalFrames++;
        }
        public static Texture2D emptyTexture(int width, int height, Color color, GraphicsDevice dev) {
            // Every pixel gets the same colour, giving the solid blocks used for stars, the
            // target, the minimap, overlays and buttons.
            Texture2D tex = new Texture2D(dev, width, height);
            Color[] colorData = new Color[width * height];
            for (int i = 0; i < colorData.Length; i++) {
                colorData[i] = color;
            }
            tex.SetData(colorData);
            return tex;
        }
        /// <summary>
        /// Darkens each colour channel by howMany. A channel below howMany stops at 0.
        /// </summary>
        public static Color decreaseAllChannels(Color clr, byte howMany) {
            // The subtraction happens in int, so a result like 30 - 50 = -20 reaches Math.Max and
            // becomes 0 instead of wrapping around as a byte.
            clr.R = (byte)Math.Max(clr.R - howMany, 0);
            clr.G = (byte)Math.Max(clr.G - howMany, 0);
            clr.B = (byte)Math.Max(clr.B - howMany, 0);
            return clr;
        }
    }
}
