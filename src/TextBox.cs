/*
 * Collects typed text from the keyboard into a string and draws it over a solid-colored box. Each
 * update compares the keys held now with those held on the previous call, so a held key adds its
 * character only once. Backspace is gated by a KeyPressed helper, Delete clears the text and Enter
 * reports completion. The contains extension below does the key lookup and treats a null array as
 * empty.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Stars {
    internal class TextBox {
        public String text = "";
        public Vector2 pos;
        /// <summary>
        /// Keys held on the previous update; null before the first call and after reset, so every
        /// key then counts as new.
        /// </summary>
        private Keys[] keysPressed = null;
        private Texture2D tex;
        private KeyPressed backspace = new KeyPressed(Keys.Back);

        public TextBox(Vector2 position, GraphicsDevice dev, Color clr, int width) {
            pos = position;
            tex = Game.emptyTexture(width, 26, clr, dev);
        }
        public void reset() {
            text = "";
            keysPressed = null;
        }

        public bool update(int limitLength) {
            KeyboardState keys = Keyboard.GetState();
            Keys[] curKeysPressed = keys.GetPressedKeys();
            Keys[] newKeysPressed = new Keys[curKeysPressed.Length];

            int newIt = 0;
            // Evaluated once before the loop, and the Back case skips the key so it is never
            // remembered in keysPressed.
            bool backPress = backspace.pressed(keys.IsKeyDown(backspace.key));
            foreach (Keys k in curKeysPressed) {
                if (k != Keys.None) {
                    switch (k) {
                        case Keys.Back:
                            if (backPress && text.Length > 0) {
                                text = text.Remove(text.Length - 1);
                            }
                            continue;
                        case Keys.Delete:
                            text = "";
                            continue;
                        case Keys.Enter:
                            // Returns before keysPressed is replaced, so the keys remembered from
                            // the previous call stay.
                            return true;
                    }

                    newKeysPressed[newIt] = k;
                    newIt++;

                    // Keys.A–Z and D0–D9 have enum values equal to their character codes, so the
                    // cast gives e.g. 'A' or '5'; other keys are remembered but add no text.
                    if (!keysPressed.contains(k) && text.Length < limitLength) {
                        if (k == Keys.Space)     text += " ";
                        else if (k >= Keys.A && k <= Keys.Z || k >= Keys.D0 && k <= Keys.D9) text += (char)k;
                    }
                }
            }

            // Drops slots left empty by skipped keys; e.g. three pressed keys including Back leave
            // length 2.
            Array.Resize(ref newKeysPressed, newIt);
            keysPressed = newKeysPressed;

            return false;
        }

        public void draw(SpriteBatch sb, SpriteFont font) {
            sb.Draw(tex, pos, Color.White);
            sb.DrawString(font, text, new Vector2(pos.X+2, pos.Y+2), Color.White);
        }
    }
    static class TextBoxHelper
    {
        public static bool contains(this Keys[] keys, Keys curKey) {
            if (keys != null) {
                for (int i = 0; i < keys.Length; i++) {
                    if (keys[i] == curKey)
                        return true;
                }
            }
            return false;
        }
    }
}
