/*
 * Exercises the high-score table by calling HighScoreMenu.add, or by typing a name through faked
 * keyboard frames, and then reading scores.txt back with an independent DataBase. The file uses
 * Name and Score columns, with a comma between fields and double quotes around them. Every test
 * starts in its own empty directory, so no rows carry over from other tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ELBENOR;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Stars.Tests {
    public class HighScoreTests {
        /// <summary>
        /// The Guid suffix gives each call a directory that has no scores.txt yet.
        /// </summary>
        static string freshDir() {
            string dir = Path.Combine(Shared.Main.Content.RootDirectory, "scores-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// The file is parsed by a new DataBase rather than read from the menu, so assertions check
        /// what was actually written to disk.
        /// </summary>
        static string[][] stored(string dir) {
            return new DataBase(Path.Combine(dir, "scores.txt"), new string[] { "Name", "Score" }, ',', '"').Rows;
        }

        [Fact]
        public void addKeepsTenRowsAscendingWithEqualScoresAfterOlderOnes() {
            string dir = freshDir();
            HighScoreMenu menu = new HighScoreMenu(Shared.Main.GraphicsDevice, dir);
            foreach (ulong score in new ulong[] { 500, 100, 900, 300, 700, 200, 800, 400, 600, 1000 }) {
                menu.add("p" + score, score);
            }
            // This score ties the stored p300, and the expected order places it after the older
            // row.
            menu.add("late", 300);
            // The table keeps the ten lowest scores in ascending order, so after both adds neither
            // 1000 nor 2000 appears.
            menu.add("slowest", 2000);
            string[][] rows = stored(dir);
            Assert.Equal(new string[] { "100", "200", "300", "300", "400", "500", "600", "700", "800", "900" }, rows.Select(r => r[1]));
            Assert.Equal("p300", rows[2][0]);
            Assert.Equal("late", rows[3][0]);
        }

        [Fact]
        public void addDropsAStoredRowWhoseScoreIsNotANumber() {
            string dir = freshDir();
            // The "abc" row has no numeric score, so it is dropped and the remaining rows sort by
            // score: 100 before 500.
            File.WriteAllText(Path.Combine(dir, "scores.txt"), "\"bad\",\"abc\"" + Environment.NewLine + "\"ok\",\"500\"");
            HighScoreMenu menu = new HighScoreMenu(Shared.Main.GraphicsDevice, dir);
            menu.add("new", 100);
            Assert.Equal(new string[] { "new", "ok" }, stored(dir).Select(r => r[0]));

            // With only the bad row stored, nothing old survives and the new row stands alone.
            File.WriteAllText(Path.Combine(dir, "scores.txt"), "\"bad\",\"abc\"");
            menu = new HighScoreMenu(Shared.Main.GraphicsDevice, dir);
            menu.add("new", 100);
            Assert.Equal(new string[] { "new" }, stored(dir).Select(r => r[0]));
        }

        [Fact]
        public void aFieldWithTheHookOrSplitCharacterComesBackAfterReading() {
            string dir = freshDir();
            HighScoreMenu menu = new HighScoreMenu(Shared.Main.GraphicsDevice, dir);
            // Both the quote and the comma must survive a write and a read back.
            menu.add("say \"hi\", bob", 42);
            Assert.Equal(new string[] { "say \"hi\", bob", "42" }, stored(dir)[0]);
            // Built with only the file and columns, this DataBase still returns a value containing
            // a space intact.
            DataBase db = new DataBase(Path.Combine(dir, "notes.txt"), new string[] { "Name", "Note" });
            db.add(new string[] { "bob", "two words" });
            Assert.Equal(new string[] { "bob", "two words" }, db.Rows[0]);
        }

        [Fact]
        public void aTypedNameKeepsLettersAndDigitsOnlyAndEnterStoresItWithTheScore() {
            string dir = freshDir();
            HighScoreMenu menu = new HighScoreMenu(Shared.Main.GraphicsDevice, dir);
            menu.justView = false;
            menu.score = 700;
            // SetKeys is non-public, so it is reached by reflection, and each call sets the key
            // state seen by the next update.
            MethodInfo setKeys = typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static);
            // Shift+B gives "B", the empty frame releases every key, D7 gives "7", OemPeriod is
            // filtered out, and Enter stores the name, so the result is "B7".
            Keys[][] frames = { new[] { Keys.LeftShift }, new[] { Keys.LeftShift, Keys.B }, new Keys[0], new[] { Keys.D7 }, new[] { Keys.OemPeriod }, new[] { Keys.Enter } };
            try {
                foreach (Keys[] frame in frames) {
                    setKeys.Invoke(null, new object[] { new List<Keys>(frame) });
                    menu.update(false);
                }
            } finally {
                // Clearing the keys stops later tests from seeing a key still held down.
                setKeys.Invoke(null, new object[] { new List<Keys>() });
            }
            Assert.True(menu.justView);
            Assert.Equal(new string[] { "B7", "700" }, stored(dir)[0]);
        }
    }
}
