/*
 * Edge detectors fed the current button state every frame: KeyPressed fires once on the frame a
 * key goes down, and MousePressed fires once on the frame a held button is released.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Stars {
    class KeyPressed {
        public Keys key;
        bool keyPressed;
        public KeyPressed(Keys key = Keys.A) {
            this.key = key;
        }
        public bool pressed(bool what) {
            if (what && !keyPressed) {
                keyPressed = true;
                return true;
            } else if (!what) {
                keyPressed = false;
            }
            return false;
        }
    }
    class MousePressed {
        bool keyPressed;
        public bool pressed(bool what) {
            // Holding only records the press; nothing fires until the button is released.
            if (what) {
                keyPressed = true;
                return false;
            } else if (keyPressed && !what) {
                keyPressed = false;
                return true;
            }
            return false;
        }
    }
}
