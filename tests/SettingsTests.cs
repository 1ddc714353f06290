/*
 * Tests JConfig: a new file receives the header lines and every missing key is appended with its
 * default, hand-written values are parsed to the type of the default, and the map setting sizes
 * Game.map and the asteroid count.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Stars.Tests {
    public class SettingsTests {
        [Fact]
        public void newFileGetsHeaderAndDefaultsAndHandWrittenValuesAreTyped() {
            string file = Path.Combine(Shared.Main.Content.RootDirectory, "jconfig.txt");
            // Deleting the file first makes the constructor create it, with its header.
            File.Delete(file);
            JConfig config = new JConfig(file, new string[] { "// a", "// b", "// c" });
            int width = 0;
            config.get("width", 800, ref width);
            Assert.Equal(800, width);
            Assert.Equal(new string[] { "// a", "// b", "// c", "width=800" }, File.ReadAllLines(file));

            // "slow=3" is expected to leave the float default of 0.25, while "speed=0.5" is read
            // as 0.5.
            File.WriteAllLines(file, new string[] { "// a", "on=true", "count=3", "speed=0.5", "name=large", "slow=3" });
            config = new JConfig(file, new string[0]);
            bool on = false;
            int count = 0;
            float speed = 0, slow = 0;
            string name = "";
            config.get("on", false, ref on);
            config.get("count", 1, ref count);
            config.get("speed", 0.1f, ref speed);
            config.get("name", "small", ref name);
            config.get("slow", 0.25f, ref slow);
            Assert.True(on);
            Assert.Equal(3, count);
            Assert.Equal(0.5f, speed);
            Assert.Equal("large", name);
            Assert.Equal(0.25f, slow);
        }

        [Theory]
        [InlineData("map=large")]
        [InlineData("// a\nmap=large")]
        public void aLastLineWithoutNewlineStaysWhenADefaultIsAdded(string text) {
            // The file already exists, so "// header" is not written. The appended default goes on
            // a new line, and the last line, which has no newline, stays unchanged.
            string file = Path.Combine(Shared.Main.Content.RootDirectory, "nonewline.txt");
            File.WriteAllText(file, text.Replace("\n", System.Environment.NewLine));
            JConfig config = new JConfig(file, new string[] { "// header" });
            int width = 0;
            config.get("width", 800, ref width);
            Assert.Equal(text.Split('\n').Concat(new string[] { "width=800" }), File.ReadAllLines(file));
        }

        [Theory]
        [InlineData("large", 8, 360)]
        [InlineData("huge", 2, 90)]
        public void mapSettingSizesTheMapAndScalesTheAsteroids(string map, int screens, int asteroids) {
            Main main = Shared.Main;
            JConfig saved = main.config;
            // The map file goes under Content in the temporary working directory set up by Shared.
            string file = Path.Combine("Content", "map.txt");
            File.WriteAllLines(file, new string[] { "// a", "map=" + map });
            main.config = new JConfig(file, new string[0]);
            try {
                Game game = new Game(main);
                // "large" gives 8 screens and "huge" gives 2. The asteroid counts of 360 and 90
                // both work out to 45 per screen.
                Assert.Equal(new Microsoft.Xna.Framework.Rectangle(0, 0, 800 * screens, 480 * screens), Game.map);
                Assert.Equal(asteroids, typeof(Game).GetField("sysLength", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game));
            } finally {
                main.config = saved;
                Game.map = new Microsoft.Xna.Framework.Rectangle(0, 0, 1600, 960);
            }
        }
    }
}
