using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Stars
{
    /// <summary>
    /// Shows one message for defTime milliseconds after log is called. A new message replaces the
    /// old one and restarts the timer, and nothing is drawn before the first call.
    /// </summary>
    class Log
    {
        public Vector2 pos;
        public Color color;
        public SpriteFont font;

        public float defTime;

        float time;
        string logMsg;
        bool drawIt;

        public Log(Color clr, Vector2 defaultPos, SpriteFont sfont, float defaultTime = 3000)
        {
            pos = defaultPos;
            color = clr;
            font = sfont;
            defTime = defaultTime;
        }
        public void log(string msg)
        {
            time = 0;
            logMsg = msg;
            drawIt = true;
        }

        public void update(GameTime gt)
        {
            if (drawIt)
            {
                // Adds the frame's elapsed milliseconds, so the message hides on the first update
                // at or after defTime.
                time += gt.ElapsedGameTime.Milliseconds;

                if (time >= defTime)
                {
                    drawIt = false;
                }
            }
        }

        public void draw(SpriteBatch sb)
        {
            if (drawIt)
            {
                sb.DrawString(font, logMsg, pos, color);
            }
        }
    }
}
