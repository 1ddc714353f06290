using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Stars.Tests {
    /// <summary>
    /// The real Main, run for one frame in a temporary working directory, so that settings, scores
    /// and screenshots land there while its GraphicsDevice, font and cursor serve every test.
    /// </summary>
    static class Shared {
        static Main main;
        public static Main Main {
            get {
                if (main == null) {
                    string dir = Path.Combine(Path.GetTempPath(), "stars-tests-" + Guid.NewGuid());
                    Directory.CreateDirectory(Path.Combine(dir, "Content"));
                    Directory.SetCurrentDirectory(dir);
                    main = new Main();
                    main.RunOneFrame();
                }
                return main;
            }
        }
    }
}
