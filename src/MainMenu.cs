/*
 * Shows Play and Exit buttons over 200 tinted stars that orbit a random point. Exit ends the
 * process immediately, and update reports a Play press to the caller.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Stars
{
    class MainMenu
    {
        private Button play, exit;
        private StarSystem sys;
        
        public MainMenu(GraphicsDevice dev, SpriteFont font, Color clr)
        {
            Random rng = new Random(Guid.NewGuid().GetHashCode());
            
            // Play is centred on the screen, and Exit sits 32 px below it.
            play = new Button(dev, new Vector2(Main.screenWidth / 2, Main.screenHeight / 2), font, "Play!", Color.MediumVioletRed);

            exit = new Button(dev, new Vector2(Main.screenWidth / 2, play.pos.Y+32), font, "Exit now!", Color.Aquamarine);

            // The orbit centre stays at least 20 px from each screen edge.
            sys = new StarSystem(Game.emptyTexture(5, 5, Color.White, dev),
                                        clr, new Vector2(rng.Next(20, Game.screenWidth - 20),
                                        rng.Next(20, Game.screenHeight - 20)), 200);
        }

        /// <summary>
        /// Returns if playbutton was pressed.
        /// </summary>
        public bool update(Vector2 mousePos, bool down)
        {
            // Stars move each call before input is checked, so they keep orbiting while the menu
            // waits.
            sys.update();

            if (exit.update(mousePos, down))
                Environment.Exit(0);

            return play.update(mousePos, down);
        }

        public void draw(SpriteBatch sb)
        {
            sb.Begin();
            sys.draw(sb);

            play.draw(sb);
            exit.draw(sb);

            sb.End();
        }
    }
}
