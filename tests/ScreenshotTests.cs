/*
 * Takes one screenshot from the shared Main and checks that a single PNG of the 800×480 frame
 * lands in Content/screenshots under the working directory.
 */
using System.IO;
using Xunit;

namespace Stars.Tests {
    public class ScreenshotTests {
        [Fact]
        public void takeScreenShotWritesTheFrameAsPngUnderContentScreenshots() {
            Main main = Shared.Main;
            main.takeScreenShot();
            string[] files = Directory.GetFiles(Path.Combine(Directory.GetCurrentDirectory(), "Content", "screenshots"), "screenshot_*.png");
            Assert.Single(files);
            byte[] png = File.ReadAllBytes(files[0]);
            // A PNG begins with 0x89 and "PNG". The IHDR width is stored big-endian in bytes 16–19
            // and the height in bytes 20–23.
            Assert.Equal(0x89, png[0]);
            Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(png, 1, 3));
            Assert.Equal(800, (png[18] << 8) | png[19]);
            Assert.Equal(480, (png[22] << 8) | png[23]);
        }
    }
}
