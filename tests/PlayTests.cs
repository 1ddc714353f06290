/*
 * Covers gameplay rules that use the static Game.map and Game.collisions: message wrapping,
 * asteroid hits, the danger zone past the map, reaching a target, and camera clamping.
 */
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Stars.Tests {
    public class PlayTests {
        static Texture2D rocket() {
            return Shared.Main.Content.Load<Texture2D>("rocket");
        }

        [Fact]
        public void resetDialogWrapsItsMessageBetweenWordsAndGivesItBack() {
            Main main = Shared.Main;
            // "Reset level and" has 15 characters, and adding " start" would make 21, over the
            // limit, so the line breaks there.
            MessageBox box = new MessageBox(main.GraphicsDevice, main.font, Color.Turquoise, "Reset level and start over?", main.mouseTex, true, false);
            // The private wrapped lines are read by reflection, while Text gives the joined
            // message back.
            FieldInfo text = typeof(MessageBox).GetField("text", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.Equal(new string[] { "Reset level and", "start over?" }, text.GetValue(box));
            Assert.Equal("Reset level and start over?", box.Text);
            box.Text = "a wordlongerthaneighteen b";
            Assert.Equal(new string[] { "a", "wordlongerthaneighteen", "b" }, text.GetValue(box));
        }

        [Fact]
        public void anAsteroidOnTheShipSendsItHomeOnlyWhileCollisionsAreOn() {
            // Map bounds and collision switches are static, so each test sets them before it
            // relies on them.
            Game.map = new Rectangle(0, 0, 1600, 960);
            Asteroid asteroid = new Asteroid(Shared.Main.Content.Load<Texture2D>("asteroid"));
            Player player = new Player(rocket(), new Vector2(300, 300), null);
            asteroid.pos = player.pos;
            Game.collisions = false;
            player.update(0.016f, new Asteroid[] { asteroid });
            Assert.Equal(new Vector2(300, 300), player.pos);
            Game.collisions = true;
            player.update(0.016f, new Asteroid[] { asteroid });
            // With collisions on, a hit sends the ship back to the origin.
            Assert.Equal(Vector2.Zero, player.pos);
        }

        [Fact]
        public void theShipIsInDangerOnlyBeyondTheMapsEdgePlusItsSize() {
            Game.map = new Rectangle(0, 0, 1600, 960);
            // With this rocket texture, 32 pixels past the left edge and 16 past the bottom still
            // count as safe, while 33 pixels past the right edge counts as danger.
            Player player = new Player(rocket(), new Vector2(-32, 960 + 16), null);
            player.update(0.016f, new Asteroid[0]);
            Assert.False(player.isInDanger);
            player.pos = new Vector2(1600 + 33, 100);
            player.update(0.016f, new Asteroid[0]);
            Assert.True(player.isInDanger);
        }

        [Fact]
        public void theTargetIsReachedOnlyByOverlappingItSlowerThanMaxVel() {
            Game.map = new Rectangle(0, 0, 1600, 960);
            // A 50×50 target at (500,500) does not overlap the ship at (400,500).
            PlayerTarget target = new PlayerTarget(Game.emptyTexture(50, 50, Color.RoyalBlue, Shared.Main.GraphicsDevice));
            target.pos = new Vector2(500, 500);
            Player player = new Player(rocket(), new Vector2(400, 500), null);
            target.update(player);
            Assert.False(target.accomplished);
            player.pos = new Vector2(530, 530);
            // The ship overlaps at (530,530), but a speed exactly equal to maxVel does not count,
            // so it must be strictly slower.
            player.vel = new Vector2(0, -PlayerTarget.maxVel);
            target.update(player);
            Assert.False(target.accomplished);
            player.vel = new Vector2(0.1f, -0.1f);
            target.update(player);
            Assert.True(target.accomplished);
        }

        [Fact]
        public void theCameraStopsAtTheMapsEdges() {
            // An 800×480 view over a 1600×960 map lets the translation range from 0 down to
            // (−800,−480).
            Camera cam = new Camera(new Viewport(0, 0, 800, 480), 1600, 960);
            cam.update(new Vector2(-50, -50));
            Assert.Equal(Vector3.Zero, cam.transform.Translation);
            // The camera centres on the point: 1000−400=600 and 600−240=360, which gives
            // (−600,−360).
            cam.update(new Vector2(1000, 600));
            Assert.Equal(new Vector3(-600, -360, 0), cam.transform.Translation);
            cam.update(new Vector2(5000, 5000));
            Assert.Equal(new Vector3(-800, -480, 0), cam.transform.Translation);
        }
    }
}
