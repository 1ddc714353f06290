/*
 * Builds a fixed set of slowly spinning asteroids, each placed at a random spot in Game.map and
 * showing one random frame of a horizontal sprite strip. It updates and draws them as a group and
 * answers rectangle queries. init must run before update, draw or getNearestAsteroids, because it
 * creates the array they all loop over.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Stars
{
    class AsteroidSystem
    {
        Asteroid[] asteroids;

        /// <summary>
        /// Creates length asteroids (45 by default) that share one strip texture. Calling it again
        /// replaces the whole set.
        /// </summary>
        public void init(Texture2D tex, int length = 45)
        {
            asteroids = new Asteroid[length];

            for (int i = 0; i < asteroids.Length; i++)
            {
                asteroids[i] = new Asteroid(tex);
            }
        }

        public void update()
        {
            for (int i = 0; i < asteroids.Length; i++)
            {
                asteroids[i].update();
            }
        }

        public void draw(SpriteBatch sb)
        {
            for (int i = 0; i < asteroids.Length; i++)
            {
                asteroids[i].draw(sb);
            }
        }

        /// <summary>
        /// Keeps each asteroid whose pos plus half the full texture size lies strictly inside the
        /// square from pos-radius to pos+radius, in array order. The result is trimmed to the hit
        /// count, so it is empty when nothing matches.
        /// </summary>
        public Asteroid[] getNearestAsteroids(Vector2 pos, int radius)
        {
            Vector2 a = new Vector2(pos.X - radius, pos.Y - radius);
            Vector2 b = new Vector2(pos.X + radius, pos.Y + radius);

            Asteroid[] asts = new Asteroid[asteroids.Length];
            int i2 = 0;

            for (int i = 0; i < asteroids.Length; i++)
            {
                if (asteroids[i].pos.X + asteroids[i].tex.Width/2 > a.X &&
                    asteroids[i].pos.X + asteroids[i].tex.Width/2 < b.X &&
                    asteroids[i].pos.Y + asteroids[i].tex.Height/2 > a.Y &&
                    asteroids[i].pos.Y + asteroids[i].tex.Height/2 < b.Y)
                {
                    asts[i2] = asteroids[i];
                    i2++;
                }
            }

            Array.Resize(ref asts, i2);
            return asts;
        }
    }

    class Asteroid
    {
        public Texture2D tex;
        public Vector2 pos;
        Rectangle rect;
        public float rot;
        float rotStep;

        public Asteroid(Texture2D texture)
        {
            tex = texture;

            // Seeding from a fresh Guid hash keeps asteroids created in the same instant from
            // sharing a time-based seed.
            Random rand = new Random(Guid.NewGuid().GetHashCode());

            // A random whole number of degrees from 0 to 360, converted to radians.
            rot = MathHelper.Pi * rand.Next(361) / 180f;
            // The first division is integer division. For example, 155 / 10 gives 15, then 15 /
            // 50f gives 0.3, then /10 gives 0.03 and /2 gives 0.015 radians added per update.
            rotStep = rand.Next(20, 300) / 10 / 50f / 10 / 2;

            pos = new Vector2(rand.Next(Game.map.X, Game.map.Width - tex.Width), rand.Next(Game.map.Y, Game.map.Height - tex.Height));

            // Picks one frame of the strip. With a 400 px wide texture and 4 frames, the frame is
            // 100 px wide and x is 0, 100, 200 or 300.
            rect = new Rectangle(rand.Next(Game.asteroidsInImage) * (tex.Width / Game.asteroidsInImage), 0, tex.Width / Game.asteroidsInImage, tex.Height);
        }
        public void update()
        {
            rot += rotStep;
        }

        public void draw(SpriteBatch sb)
        {
            // Rotates about the frame centre and draws at twice its size.
            sb.Draw(tex, pos, rect, Color.White, rot, new Vector2((tex.Width / Game.asteroidsInImage) / 2, tex.Height / 2), 2f, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Axis-aligned overlap between the unscaled frame at pos and the texture's rectangle at
        /// position. Edges that only touch don't count.
        /// </summary>
        public bool collision(Vector2 position, Texture2D texture)
        {
            return (pos.X + rect.Width > position.X &&
                pos.X < position.X + texture.Width &&
                pos.Y + rect.Height > position.Y &&
                pos.Y< position.Y + texture.Height);
        }
    }
}
