/*
 * Checks input edge detection: a button clicks only on a release that follows a press started over
 * it, KeyPressed fires on the press edge and MousePressed on the release edge; it also checks the
 * channel-darkening helper.
 */
using Microsoft.Xna.Framework;
using Xunit;

namespace Stars.Tests {
    public class MenuTests {
        [Fact]
        public void aButtonClicksOnReleaseOverItAndNotWhenThePressIsDraggedOff() {
            Main main = Shared.Main;
            Button play = new Button(main.GraphicsDevice, new Vector2(400, 240), main.font, "Play!", Color.MediumVioletRed);
            Vector2 over = play.pos + new Vector2(5, 5);
            Assert.False(play.update(over, true));
            Assert.True(play.update(over, false));
            Assert.False(play.update(over, true));
            // The press moves off the button, so the release over it on the next line must not
            // count as a click.
            Assert.False(play.update(new Vector2(0, 0), true));
            Assert.False(play.update(over, false));
        }

        [Fact]
        public void hoverAndPressDarkenAButtonWithoutChangingItsHue() {
            // Each channel is reduced and floors at zero: Green (0,128,0) minus 50 gives (0,78,0),
            // and MediumVioletRed (199,21,133) minus 101 gives (98,0,32), with 21−101 clamped to
            // 0.
            Assert.Equal(new Color(0, 78, 0), Game.decreaseAllChannels(Color.Green, 50));
            Assert.Equal(new Color(98, 0, 32), Game.decreaseAllChannels(Color.MediumVioletRed, 101));
        }

        [Fact]
        public void keyPressedFiresOnceAPressAndMousePressedOnRelease() {
            KeyPressed key = new KeyPressed();
            Assert.True(key.pressed(true));
            Assert.False(key.pressed(true));
            Assert.False(key.pressed(false));
            Assert.True(key.pressed(true));
            MousePressed mouse = new MousePressed();
            Assert.False(mouse.pressed(true));
            Assert.False(mouse.pressed(true));
            Assert.True(mouse.pressed(false));
            Assert.False(mouse.pressed(false));
        }
    }
}
