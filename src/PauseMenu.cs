/*
 * Draws a dimmed overlay with a centred panel of four buttons and 120 white stars orbiting the
 * screen centre. It turns keyboard and button input into a numeric code that Main acts on.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Stars
{
    class PauseMenu
    {
        private Texture2D background;

        private MenuPart menu;

        private StarSystem sys;

        private Button resume;
        private Button tomenu;
        private Button quit;
        private Button highscores;

        /// <summary>
        /// Alpha 100 lets the game show through the panel's white texture, tinted dark red.
        /// </summary>
        private Color menuColor = new Color(128, 0, 0, 100);

        private KeyPressed exit = new KeyPressed(Keys.Escape);
        private KeyPressed back = new KeyPressed(Keys.Back);

        /// <summary>
        /// Initializes the PauseMenu.
        /// </summary>
        public PauseMenu(GraphicsDevice dev, SpriteFont font)
        {
            // Black at alpha 180 over the whole screen dims the game drawn beneath.
            background = Game.emptyTexture(Game.screenWidth, Game.screenHeight, new Color(0, 0, 0, 180), dev);
            
            menu = new MenuPart(Game.emptyTexture(160, 220, Color.White, dev),
                new Vector2(Game.screenWidth / 2, Game.screenHeight / 2));

            sys = new StarSystem(Game.emptyTexture(5, 5, Color.White, dev), Color.White,
                                    new Vector2(Game.screenWidth / 2, Game.screenHeight / 2), 120);

            // Positions are offsets from the panel's top-left. Highscores at y 70 sits between
            // Back to menu and Quit, even though it is created last.
            resume =    new Button(dev, menu.relPos(new Vector2(10, 10)), font, "Resume", Color.Green, false, 140);
            tomenu =    new Button(dev, menu.relPos(new Vector2(10, 40)), font, "Back to menu", Color.Green, false, 140);
            quit =      new Button(dev, menu.relPos(new Vector2(10, 100)), font, "Quit", Color.Green, false, 140);
            highscores = new Button(dev, menu.relPos(new Vector2(10, 70)), font, "Highscores", Color.Green, false, 140);

            System.Random rand = new System.Random();
            // Moves every star into the middle of the screen, leaving a sixth of the width and
            // height free on each side. Their orbit radius then comes from these spots.
            for (int i = 0; i < sys.snow.Length; i++)
            {
                sys.snow[i].clr = Color.White;
                sys.snow[i].pos = new Vector2(rand.Next(Game.screenWidth / 6, Game.screenWidth - Game.screenWidth / 6),
                    rand.Next(Game.screenHeight / 6, Game.screenHeight - Game.screenHeight / 6));
            }

            // Marks both keys as held before first use.
            ret(0);
            sys.update();
        }

        /// <summary>
        /// Updates PauseMenu
        /// </summary>
        /// <returns>Should pauseMenu exit or go to menu or exit game? Returns a value.</returns>
        public byte update(Vector2 mousePos, bool down)
        {
            KeyboardState k = Keyboard.GetState();

            if (exit.pressed(k.IsKeyDown(exit.key)))
                return 3;
            if (back.pressed(k.IsKeyDown(back.key)))
                return ret(1);
            
            sys.update();
            if (resume.update(mousePos, down))
            {
                return ret(1);
            }
            if (tomenu.update(mousePos, down))
            {
                return ret(2);
            }
            if (quit.update(mousePos, down))
                return 3;
            if (highscores.update(mousePos, down))
                return ret(4);

            return 0;
        }

        /// <summary>
        /// Passes a held state to both key detectors before returning code. The codes are 1 resume,
        /// 2 main menu and 4 highscores.
        /// </summary>
        private byte ret(byte code)
        {
            back.pressed(true);
            exit.pressed(true);
            return code;
        }

        public void draw(SpriteBatch sb)
        {
            sb.Begin();
            sb.Draw(background, Vector2.Zero, Color.White);
            sys.draw(sb);
            sb.Draw(menu.tex, menu.pos, menuColor);
            resume.draw(sb);
            tomenu.draw(sb);
            quit.draw(sb);
            highscores.draw(sb);
            sb.End();
        }
    }

    /// <summary>
    /// Holds a panel texture positioned by its centre.
    /// </summary>
    struct MenuPart
    {
        public Texture2D tex;
        public Vector2 pos;

        public MenuPart(Texture2D texture, Vector2 position)
        {
            tex = texture;
            // Stores the top-left corner. On an 800x480 screen, a 160x220 panel gets (320, 130),
            // so relPos(10, 10) is (330, 140).
            pos = new Vector2(position.X - tex.Width / 2, position.Y - tex.Height / 2);
        }

        public Vector2 relPos(Vector2 p)
        {
            return new Vector2(pos.X + p.X, pos.Y + p.Y);
        }

        public void draw(SpriteBatch sb)
        {
            sb.Draw(tex, pos, Color.White);
        }
    }
}
