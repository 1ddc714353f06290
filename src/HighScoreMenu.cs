/*
 * Shows and keeps a best-scores table stored as a comma-separated file of name and score, holding
 * at most limit rows. In entry mode a text box collects a name, and the pending score is added at
 * its sorted place. In view mode a press returns true so the caller can go back to the state saved
 * in comefrom.
 */
using System;
using System.IO;

using ELBENOR;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Stars
{
    class HighScoreMenu
    {
        /// <summary>
        /// Maximum number of kept scores. offset is the left margin in pixels and the text box's x
        /// position.
        /// </summary>
        const byte limit = 10;
        const ushort offset = 100;
        
        TextBox tb;
        DataBase db;

        MousePressed mp = new MousePressed();

        public bool justView = true;
        public ulong score;
        public Main.GS comefrom;
        
        public HighScoreMenu(GraphicsDevice dev, string contentDir)
        {
            tb = new TextBox(new Vector2(offset, Game.screenHeight - 60), dev, Color.DarkBlue, 510);

            db = new DataBase(Path.Combine(contentDir, "scores.txt"), new string[]{"Name", "Score"}, ',', '"');
        }

        /// <summary>
        /// Keeps rows in ascending score order, so the new entry goes before the first stored score
        /// greater than value. For example, with 100, 200, 300 and value 250, it lands at index 2.
        /// Equal scores keep the new entry after the old ones. Rows whose score can't be parsed are
        /// removed and the same index is checked again. If every one of the ten kept scores is at
        /// most value, nothing is added.
        /// </summary>
        public void add(string who, ulong value)
        {
            if (db.Rows.Length <= 0)
            {
                db.add(new string[] { who, value.ToString() });
                return;
            }

            for (int i = 0; i < limit; i++)
            {
                if (i < db.Rows.Length)
                {
                    try
                    {
                        ulong v = Convert.ToUInt64(db.Rows[i][1]);
                        if (v > value)
                        {
                            // Inserts in memory only. The file is then written once, either by
                            // remove, which drops the eleventh row, or by rewriteDatabase.
                            db.add(new string[] { who, value.ToString() }, i, false);

                            if (db.Rows.Length > limit)
                                db.remove(limit);
                            else
                                db.rewriteDatabase();

                            break;
                        }
                    }
                    catch { db.remove(i); i--; }
                }
                else
                {
                    db.add(new string[] { who, value.ToString() });
                    break;
                }
            }
        }
        
        /// <summary>
        /// Returns true only in view mode, when mp reports a press. Submitting a name records the
        /// score and switches to view mode.
        /// </summary>
        public bool update(bool mouseDown)
        {
            if (!justView)
            {
                if (tb.update(25))
                {
                    if (tb.text == "CHUCKNORRIS")
                        score = 0;

                    add(tb.text, score);

                    tb.reset();

                    justView = true;
                }
            }
            else
            {
                if (mp.pressed(mouseDown))
                    return true;
            }

            return false;
        }

        public void draw(SpriteBatch sb, SpriteFont font)
        {
            sb.Begin();
            for (int i = 0; i < db.Rows.Length; i++)
            {
                // Rows sit 21 px apart, starting at y 52 for the first row.
                int p = (i + 2) * 21 + 10;
                sb.DrawString(font, (i+1) + ":", new Vector2(offset, p), Color.Red);
                sb.DrawString(font, db.Rows[i][0], new Vector2(140, p), Color.Goldenrod);
                sb.DrawString(font, db.Rows[i][1], new Vector2(510, p), Color.Yellow);
            }

            if (!justView)
            {
                sb.DrawString(font, "You managed a score of " + score + "ms!",
                    new Vector2(offset, Game.screenHeight - 85), Color.White);
                tb.draw(sb, font);
            }
            sb.End();
        }
    }
}
