/*
 * Holds a set of small sprites that each spin in place and orbit a shared centre at a fixed
 * radius. The radius is taken from each sprite's random starting spot on the first update.
 * StarSystem creates, updates and draws them as a group, and callers may recolour or reposition
 * them before updating.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Stars
{
    class StarSystem
    {
        public Snow[] snow;
        public Vector2 pos;
        public StarSystem(Texture2D tex, Color clr, Vector2 rotpos, int length = 200)
        {
            snow = new Snow[length];
            pos = rotpos;

            for (int i = 0; i < snow.Length; i++)
            {
                snow[i] = new Snow(tex, clr);
            }
        }

        /// <summary>
        /// Gives each star a random colour whose channels range from 0 up to clr's. Each generator
        /// is seeded from the previous one.
        /// </summary>
        public void changeColors(Color clr)
        {
            Random s = new Random();
            for (int i = 0; i < snow.Length; i++)
            {
                s = new Random(s.Next(int.MaxValue));
                snow[i].clr = new Color(s.Next(clr.R + 1), s.Next(clr.G + 1), s.Next(clr.B + 1));
            }
        }

        public void update()
        {
            for (int i = 0; i < snow.Length; i++)
            {
                snow[i].update(pos);
            }
        }

        public void draw(SpriteBatch sb)
        {
            for (int i = 0; i < snow.Length; i++)
            {
                snow[i].draw(sb);
            }
        }
    }

    class Snow
    {
        public Vector2 pos;
        Texture2D tex;
        public Color clr;
        public float rot, posRot;
        public float rotStep;
        public float zoom;

        public Snow(Texture2D texture, Color clr)
        {
            tex = texture;

            Random rand = new Random(Guid.NewGuid().GetHashCode());

            rot = MathHelper.Pi * rand.Next(361) / 180f;
            posRot = MathHelper.Pi * rand.Next(361) / 180f;
            // Same chain as the asteroids but halved again. A draw of 155 gives 15, then 0.3, then
            // 0.03, then 0.0075 radians per update.
            rotStep = rand.Next(20, 300) / 10 / 50f / 10 / 4;

            this.clr = new Color(rand.Next(clr.R + 1), rand.Next(clr.G + 1), rand.Next(clr.B + 1));

            pos = new Vector2(rand.Next(Game.screenWidth - tex.Width), rand.Next(Game.screenHeight - tex.Height));
            // Scale from 0.6 to 1.0.
            zoom = rand.Next(6, 11) / 10f;
        }

        /// <summary>
        /// Advances the orbit angle by Game.rotateSpeed each call and moves the star to that angle
        /// at its current distance from center.
        /// </summary>
        public void update(Vector2 center)
        {
            rot += rotStep;
            posRot += Game.rotateSpeed;
            pos = rotate(posRot, pos, center);
        }

        /// <summary>
        /// Keeps the distance and replaces the angle. With centre (400, 240) and position (400,
        /// 340), r is 100, and angle 0 gives (500, 240).
        /// </summary>
        public static Vector2 rotate(float angle, Vector2 currentPos, Vector2 centre)
        {
            double r = Math.Sqrt(Math.Pow(currentPos.X - centre.X, 2) + Math.Pow(currentPos.Y - centre.Y, 2));
            Vector2 newPos = new Vector2((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)));

            return newPos + centre;
        }

        public void draw(SpriteBatch sb)
        {
            // Integer division sets the origin. For the 5x5 texture the origin is (1, 2).
            sb.Draw(tex, pos, null, clr, rot, new Vector2(tex.Width / 4, tex.Height / 2), zoom, SpriteEffects.None, 0);
        }
}
}
