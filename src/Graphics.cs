/*
 * Supplies the scene's moving and on-screen parts: a pulsing overlay, the player ship, clickable
 * buttons, the asteroid minimap, a modal message box, the following camera and the landing target.
 * Game drives each one by calling update once per frame and draw afterwards. The minimap and
 * message box begin and end their own SpriteBatch, while the others draw into a batch the caller
 * has opened. They share Game's static screen size, map bounds, collisions switch and emptyTexture
 * helper, and the player's position is its centre, which the target test relies on.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Stars {
    class FlashingSprite {
        public Texture2D tex;
        public Vector2 pos;
        public Color clr;
        /// <summary>
        /// One colour channel's triangle-wave state: increase is the step size and increaser the
        /// current signed step.
        /// </summary>
        public struct Channel {
            public byte increase;
            public int increaser;
            public Channel(byte intensity) {
                increase = intensity;
                increaser = increase;
            }
            /// <summary>
            /// Works in int so the sum can pass 255 or 0, then clamps and reverses direction. With
            /// intensity 10, 250 becomes 255 and the step turns to -10, so the next call gives 245.
            /// </summary>
            public byte affectChannel(byte channel) {
                int chnl = channel;
                chnl += increaser;
                if (chnl >= 255) {
                    increaser = -increase;
                    chnl = 255;
                } else if (chnl <= 0) {
                    increaser = increase;
                    chnl = 0;
                }
                return (byte)chnl;
            }
        }
        /// <summary>
        /// These are fields rather than copies, so affectChannel's change to increaser is kept
        /// between frames.
        /// </summary>
        Channel red;
        Channel green;
        Channel blue;
        Channel alpha;
        public FlashingSprite(GraphicsDevice device, Color color, int width, int height, Vector2 position, byte intensity = 1) {
            clr = color;
            pos = position;
            // All four channels, alpha included, start rising; a channel already at 255 clamps and
            // turns downward on its first update, so the channels drift out of phase.
            reset(intensity);
            // The texture is filled with the starting colour, and draw passes the pulsing clr as
            // the tint.
            tex = Game.emptyTexture(width, height, clr, device);
        }
        public void reset(byte intensity) {
            red = new Channel(intensity);
            green = new Channel(intensity);
            blue = new Channel(intensity);
            alpha = new Channel(intensity);
        }
        public void update() {
            clr.R = red.affectChannel(clr.R);
            clr.G = green.affectChannel(clr.G);
            clr.B = blue.affectChannel(clr.B);
            clr.A = alpha.affectChannel(clr.A);
        }
        public void draw(SpriteBatch sb) {
            sb.Draw(tex, pos, clr);
        }
    }
    class Player {
        KeyPressed resetKey = new KeyPressed(Keys.R);
        public Texture2D tex;
        public Vector2 pos;
        public Vector2 vel;
        public Texture2D[] flames;
        public float rot;
        public bool isInDanger = false;
        public Player(Texture2D texture, Vector2 position, Texture2D[] flame) {
            tex = texture;
            pos = position;
            flames = flame;
        }
        public void update(float elapsed, Asteroid[] asteroids) {
            KeyboardState state = Keyboard.GetState();
            // Left wins when both arrows are held; each update turns 0.05 radians regardless of
            // frame time.
            if (state.IsKeyDown(Keys.Left)) {
                rot -= 0.05f;
            } else if (state.IsKeyDown(Keys.Right)) {
                rot += 0.05f;
            }
            if (state.IsKeyDown(Keys.Up)) {
                // Thrust adds elapsed seconds along the facing direction, and vel is added to pos
                // once per update. At 60 updates a second, one second of thrust adds about 1 pixel
                // per frame of speed.
                vel.X = vel.X + elapsed * (float)Math.Cos(rot);
                vel.Y = vel.Y + elapsed * (float)Math.Sin(rot);
            }
            // The first R press only stops the ship; pressing again while stopped also returns it
            // to the origin, which is why vel is tested before being zeroed.
            if (resetKey.pressed(state.IsKeyDown(resetKey.key))) {
                if (vel == Vector2.Zero) {
                    resetPos();
                }
                vel = Vector2.Zero;
            }
            // Handles the player asteroids collisions.
            if (Game.collisions) {
                // Any hit sends the ship back to the origin with no speed; later asteroids in the
                // array are then tested against that new position.
                for (int i = 0; i < asteroids.Length; i++) {
                    if (asteroids[i].collision(pos, tex)) {
                        resetPos();
                    }
                }
            }
            // Measured from the position before this frame's move; the ship is in danger once it
            // is more than a texture width or height beyond the map on any side.
            isInDanger = pos.X < -tex.Width || pos.X - tex.Width > Game.map.Width || pos.Y < -tex.Height || pos.Y - tex.Height > Game.map.Height;
            pos += vel;
        }
        public void resetPos() {
            pos = Vector2.Zero;
            rot = 0;
            vel = Vector2.Zero;
        }
        public void draw(SpriteBatch sb) {
            // The origin is the texture centre, so pos is the ship's centre and the ship spins in
            // place.
            sb.Draw(tex, pos, null, Color.White, rot, new Vector2(tex.Width / 2, tex.Height / 2), 1f, SpriteEffects.None, 0f);
        }
    }
    class Button {
        public Texture2D tex;
        public Color color;
        public Vector2 pos;
        public Vector2 textPos;
        public SpriteFont font;
        public string text;
        private Color currentColor;
        MousePressed button = new MousePressed();
        public Button(GraphicsDevice dev, Vector2 position, SpriteFont sFont, string s, Color clr, bool autoCenter = true, int size = -1) {
            if (size < 0) {
                // Width allows 15 pixels per character plus 14; "yes" gives a 59 by 22 pixel
                // block.
                tex = Game.emptyTexture(15 * s.Length + 14, 22, clr, dev);
            } else {
                tex = Game.emptyTexture(size, 22, clr, dev);
            }
            if (autoCenter) {
                // Centring shifts only horizontally; position.Y stays the top edge.
                pos = new Vector2(position.X - tex.Width / 2, position.Y);
            } else {
                pos = position;
            }
            font = sFont;
            text = s;
            color = clr;
            currentColor = clr;
            textPos = new Vector2(pos.X + 2, pos.Y - 2);
        }
        public bool update(Vector2 mousePos, bool isDown) {
            // Bounds are inclusive on all four sides.
            if (mousePos.X >= pos.X && mousePos.X <= pos.X + tex.Width && mousePos.Y >= pos.Y && mousePos.Y <= pos.Y + tex.Height) {
                if (isDown) {
                    // 101 and 50 darken on press and hover. A channel below that amount stops
                    // at 0, per decreaseAllChannels.
                    currentColor = Game.decreaseAllChannels(color, 101);
                } else {
                    currentColor = Game.decreaseAllChannels(color, 50);
                }
                // MousePressed reports the click on release, so the button fires when the mouse
                // goes up while still over it.
                return button.pressed(isDown);
            }
            currentColor = color;
            // Clearing the held state when the pointer leaves means a press dragged off the button
            // and released elsewhere does not fire.
            button.pressed(false);
            return false;
        }
        public void draw(SpriteBatch sb) {
            sb.Draw(tex, pos, currentColor);
            sb.DrawString(font, text, textPos, Color.White);
        }
    }
    class AsteroidMiniMap {
        public const int width = 120;
        /// <summary>
        /// Added to the angle of the target direction before the target dot is rotated.
        /// </summary>
        static public float ninetyDegrees = MathHelper.ToRadians(90);
        public const int height = 80;
        public Texture2D dot;
        public Texture2D tex;
        public Vector2 pos;
        Vector2 target;
        float playerRot;
        byte dotWidth2 = 2;
        /// <summary>
        /// Gap in pixels between the minimap and the bottom-right screen corner.
        /// </summary>
        private const byte offset = 14; // From (game.screenWidth, game.screenHeight).
        public Vector2[] positions = new Vector2[0];
        public float[] rotations = new float[0];
        Color asteroidColor = new Color(220, 0, 0, 120);
        Color playerColor = new Color(2, 255, 090, 120);
        public AsteroidMiniMap(GraphicsDevice dev) {
            dot = Game.emptyTexture(4, 4, Color.White, dev);
            dotWidth2 = (byte)(dot.Width / 2);
            // The background's alpha reuses width, giving 120.
            tex = Game.emptyTexture(width, height, new Color(10, 100, 220, width), dev);
            pos = new Vector2(Game.screenWidth - width - offset, Game.screenHeight - height - offset);
        }
        public void update(Asteroid[] asteroids, Vector2 playerPos, Vector2 targetPos, float playerRotation) {
            // Both arrays are rebuilt on every update, so draw always shows the latest set, and an
            // empty set draws no asteroid dots.
            positions = new Vector2[asteroids.Length];
            rotations = new float[asteroids.Length];
            playerRot = playerRotation;
            for (int i = 0; i < asteroids.Length; i++) {
                // Takes the asteroid centre relative to the player and scales it so one screen
                // width spans the minimap's 120 pixels and one screen height its 80. On an
                // 800-wide screen, an asteroid 400 pixels to the right lands 60 pixels right of
                // the minimap centre, at its edge.
                positions[i] = asteroidDrawPos(
                    new Vector2(
                        (asteroids[i].pos.X + asteroids[i].tex.Width / 2 - playerPos.X) / Game.screenWidth * width,
                        (asteroids[i].pos.Y + asteroids[i].tex.Height / 2 - playerPos.Y) / Game.screenHeight * height
                    )
                );
                rotations[i] = asteroids[i].rot;
            }
            // Points from the target towards the player; after normalising, ToRadians gives its
            // angle clockwise from screen up.
            Vector2 track = playerPos - targetPos;
            track.Normalize();
            float angle = track.ToRadians();
            // The target dot is placed by Snow.rotate from the turned angle and two points built
            // with asteroidDrawPos: the offset (28, 28) and the minimap centre.
            target = Snow.rotate(angle + ninetyDegrees, asteroidDrawPos(new Vector2(width / 4 - 2, width / 4 - 2)), asteroidDrawPos(Vector2.Zero));
        }
        public void draw(SpriteBatch sb) {
            sb.Begin();
            sb.Draw(tex, pos, Color.White);
            for (int i = 0; i < positions.Length; i++) {
                sb.Draw(dot, positions[i], null, asteroidColor, rotations[i], new Vector2(dotWidth2, dotWidth2), 1f, SpriteEffects.None, 0f);
            }
            // The player is always the centre dot, since asteroid offsets are relative to its
            // position.
            sb.Draw(dot, asteroidDrawPos(Vector2.Zero), null, playerColor, playerRot, new Vector2(dotWidth2, dotWidth2), 1f, SpriteEffects.None, 0f);
            sb.Draw(dot, target, Color.White);
            sb.End();
        }
        public Vector2 drawPos(Vector2 pos) {
            return new Vector2(pos.X + Game.screenWidth - width - offset - dot.Width / 2, pos.Y + Game.screenHeight - height - offset - dot.Height / 2);
        }
        public Vector2 asteroidDrawPos(Vector2 pos) {
            // Maps an offset from the minimap centre to screen space, minus half a dot so the dot
            // sits centred on that point.
            return new Vector2(pos.X + Game.screenWidth - width / 2 - offset - dot.Width / 2, pos.Y + Game.screenHeight - height / 2 - offset - dot.Height / 2);
        }
    }
    public static class Vector2RadHelper {
        public static float ToRadians(this Vector2 pos) {
            // Atan2(X, -Y) measures clockwise from screen up, where Y grows downward: (0, -1)
            // gives 0 and (1, 0) gives π/2.
            return (float)Math.Atan2(pos.X, -pos.Y);
        }
    }
    partial class MessageBox {
        int maxSize;
        string[] text;
        /// <summary>
        /// Reading joins the stored lines with single spaces.
        /// </summary>
        public string Text { get { return getText(); } set { setText(value); } }
        public Button ok;
        public Button yes;
        public Button no;
        bool yn;
        public bool show;
        Texture2D tex;
        Texture2D pointer;
        Vector2 mousePos;
        Vector2 pos;
        SpriteFont font;
        public MessageBox(GraphicsDevice dev, SpriteFont sfont, Color c, string t, Texture2D cursor, bool yesno = false, bool instantShow = false) {
            font = sfont;
            tex = Game.emptyTexture(Game.screenWidth / 3, Game.screenHeight / 3, c, dev);
            pointer = cursor;
            pos = new Vector2(Game.screenWidth / 2 - tex.Width / 2, Game.screenHeight / 2 - tex.Height / 2);
            yn = yesno;
            if (yn) {
                yes = new Button(dev, relPos(new Vector2(10, tex.Height - 30)), sfont, "yes", Color.LightCoral, false);
                no = new Button(dev, relPos(new Vector2(tex.Width - 55, tex.Height - 30)), sfont, "no", Color.LightCoral, false);
            } else {
                ok = new Button(dev, relPos(new Vector2(tex.Width / 2, tex.Height - 30)), sfont, "ok", Color.LightCoral);
            }
            // Computed at 14 pixels per unit after a 10 pixel margin; a 1280-wide screen gives a
            // 426-pixel box and a maxSize of 29.
            maxSize = (tex.Width - 10) / 14;
            setText(t);
            show = instantShow;
        }
        public string getText() {
            string txt = "";
            // Spaces go between lines only, with none trailing; an empty array yields "".
            for (int i = 0; i < text.Length - 1; i++) {
                txt += text[i] + " ";
            }
            if (text.Length > 0)
                txt += text[text.Length - 1];
            return txt;
        }
        /// <summary>
        /// Returns 0 while hidden or unanswered, 1 for yes or ok, and 2 for no, hiding the box on
        /// any answer. No is checked first, and when it fires, yes is not updated that frame.
        /// </summary>
        public byte update() {
            if (show) {
                MouseState state = Mouse.GetState();
                mousePos = new Vector2(state.X, state.Y);
                bool press = state.LeftButton == ButtonState.Pressed;
                if (yn) {
                    if (no.update(mousePos, press)) {
                        show = false;
                        return 2;
                    } else if (yes.update(mousePos, press)) {
                        show = false;
                        return 1;
                    }
                } else {
                    if (ok.update(mousePos, press)) {
                        show = false;
                        return 1;
                    }
                }
            }
            return 0;
        }
        public void draw(SpriteBatch sb) {
            if (show) {
                sb.Begin();
                sb.Draw(tex, pos, Color.White);
                if (yn) {
                    yes.draw(sb);
                    no.draw(sb);
                } else {
                    ok.draw(sb);
                }
                for (int i = 0; i < text.Length; i++) {
                    // Lines stack 15 pixels apart, starting 10 pixels inside the box's top-left
                    // corner.
                    sb.DrawString(font, text[i], relPos(new Vector2(10, i * 15 + 10)), Color.White);
                }
                // The cursor texture is drawn last so it stays above the box and its buttons.
                sb.Draw(pointer, mousePos, Color.White);
                sb.End();
            }
        }
        public Vector2 relPos(Vector2 p) {
            return new Vector2(pos.X + p.X, pos.Y + p.Y);
        }
    }
    class Camera {
        Viewport viewport;
        public Matrix transform;
        Vector2 center;
        public int mapWidth;
        public int mapHeight;
        public Camera(Viewport view, int width, int height) {
            viewport = view;
            mapWidth = width;
            mapHeight = height;
        }
        public void update(Vector2 pos) {
            // Keeps the view inside the map: on an 800-wide viewport over a 1600-wide map, the
            // centre X stays between 400 and 1200.
            if (pos.X < viewport.Width / 2) {
                center.X = viewport.Width / 2;
            } else if (pos.X > mapWidth - viewport.Width / 2) {
                center.X = mapWidth - viewport.Width / 2;
            } else {
                center.X = pos.X;
            }
            
            if (pos.Y < viewport.Height / 2) {
                center.Y = viewport.Height / 2;
            } else if (pos.Y > mapHeight - viewport.Height / 2) {
                center.Y = mapHeight - viewport.Height / 2;
            } else {
                center.Y = pos.Y;
            }
            // Translating by the screen middle minus the centre puts the clamped centre at the
            // middle of the viewport.
            transform = Matrix.CreateTranslation(new Vector3(-center.X + viewport.Width / 2, -center.Y + viewport.Height / 2, 0));
        }
    }
    class PlayerTarget {
        public Texture2D tex;
        public Vector2 pos;
        public bool accomplished;
        public const float maxVel = 0.2f;
        public PlayerTarget(Texture2D texture) {
            tex = texture;
            Random r = new Random(Guid.NewGuid().GetHashCode());
            // Picks a top-left corner that keeps the whole target inside the map.
            pos = new Vector2(r.Next(Game.map.Width - tex.Width), r.Next(Game.map.Height - tex.Height));
        }
        public void update(Player p) {
            // The target's pos is its top-left corner while the player's pos is its centre, hence
            // the half-size offsets. A hit also needs each velocity component strictly between
            // -0.2 and 0.2, so flying through fast does not count.
            if (pos.X + tex.Width > p.pos.X - p.tex.Width / 2 &&
                pos.X < p.pos.X + p.tex.Width / 2 &&
                pos.Y + tex.Height > p.pos.Y - p.tex.Height / 2 &&
                pos.Y < p.pos.Y + p.tex.Height / 2 &&
                p.vel.X > -maxVel && p.vel.X < maxVel && p.vel.Y > -maxVel && p.vel.Y < maxVel)
            {
                // Never cleared here; only a new PlayerTarget from LoadContent starts unfinished.
                accomplished = true;
            }
        }
        public void draw(SpriteBatch sb) {
            sb.Draw(tex, pos, Color.White);
        }
    }
}
