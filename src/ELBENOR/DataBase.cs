using System;
using System.IO;

namespace ELBENOR
{
    /// <summary>
    /// A default Database class supporting a lot of stuff.
    /// </summary>
    public class DataBase
    {
        /// <summary>
        /// Parsed rows, one string array per non-empty line; Lines holds the raw lines.
        /// </summary>
        private string[][] rows;
        /// <summary>
        /// Contains rows of data.
        /// </summary>
        public string[][] Rows { get { return rows; } }

        private string[] lines;
        /// <summary>
        /// Contains all the readed lines.
        /// </summary>
        public string[] Lines { get { return lines; } }

        private string path;
        /// <summary>
        /// Gets the path of DataBase.
        /// </summary>
        public string Path { get { return path; } }

        private string[] columns;
        /// <summary>
        /// Gets the columns of DataBase.
        /// </summary>
        public string[] Columns { get { return columns; } }

        private char splitChar;
        /// <summary>
        /// Gets the splitcharacter.
        /// </summary>
        public char SplitCharacter { get { return splitChar; } }

        private char hookChar;
        /// <summary>
        /// Gets the hookcharacter.
        /// </summary>
        public char HookCharacter { get { return hookChar; } }

        /// <summary>
        /// Initializes a new instance of database.
        /// </summary>
        /// <param name="dbpath">Path to the database</param>
        /// <param name="data">Columns of the database</param>
        /// <param name="splitCharacter">Split character</param>
        /// <param name="hookCharacter">Hook character</param>
        public DataBase(string dbpath, string[] data, char splitCharacter = ' ', char hookCharacter = '\"')
        {
            // The path is resolved against the current directory when the database is constructed.
            path = System.IO.Path.Combine(Directory.GetCurrentDirectory(), dbpath);
            columns = data;
            splitChar = splitCharacter;
            hookChar = hookCharacter;

            readFile();
        }
        /// <summary>
        /// Gets a string to write to database file.
        /// </summary>
        /// <param name="data">Strings to write</param>
        public string getWriteString(string[] data)
        {
            // Returns null when the field count differs from the column count.
            if (data.Length != columns.Length)
                return null;

            int place = 0;

            string[] lin = new string[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                // Each field is wrapped in hook characters, with hook characters and newlines
                // replaced by tokens. With ',' and '"', {"Bob","1200"} becomes "Bob","1200".
                lin[place] = hookChar + data[i].Replace(hookChar + "", "#hookchar#").Replace(Environment.NewLine, "#nlchar#") + hookChar + splitChar;
                place += 1;
            }
            // Drops the trailing split character from the last field.
            lin[place - 1] = lin[place - 1].Remove(lin[place - 1].Length - 1);

            string newline = "";
            for (int i = 0; i < lin.Length; i++)
            {
                newline += lin[i];
            }
            return newline;
        }
        /// <summary>
        /// Adds an array of objects to database.
        /// </summary>
        /// <param name="data">Array of objects</param>
        public void add(object[] data)
        {
            string[] d = new string[data.Length];

            for (int i = 0; i < data.Length; i++)
            {
                d[i] = data[i].ToString();
            }

            add(d);
        }
        /// <summary>
        /// Adds an array of strings to database.
        /// </summary>
        /// <param name="data">Array of strings.</param>
        public void add(string[] data)
        {
            // Appends one line to the file, then re-reads it so Rows matches the file.
            string s = getWriteString(data);

            writeToDatabaseFile(s, true);
        }

        /// <summary>
        /// Shifts later rows down one place and shrinks the array. An empty array stays unchanged.
        /// </summary>
        void rem(int where)
        {
            for (int i = where + 1; i < rows.Length; i++)
            {
                rows[i - 1] = rows[i];
            }
            if (rows.Length > 0)
                Array.Resize(ref rows, rows.Length - 1);
        }


        /// <summary>
        /// Writes a string to database file.
        /// </summary>
        public void writeToDatabaseFile(string extra = "", bool readAfterWrite = false)
        {
            string filecontents = "";
            checkFile();

            using (StreamReader sr = new StreamReader(path))
            {
               filecontents = sr.ReadToEnd();
            }

            // A newline separator is added only when the file already has content.
            if (filecontents != "")
                filecontents += Environment.NewLine;

            using (StreamWriter sw = new StreamWriter(path))
            {
                sw.Write(filecontents + extra);
            }

            if (readAfterWrite)
                readFile();
        }
        /// <summary>
        /// Adds data to specific position and rewrite file.
        /// </summary>
        /// <param name="data">Data to add</param>
        /// <param name="where">Position to add</param>
        public void add(string[] data, int where, bool rewrite = true)
        {
            Array.Resize(ref rows, rows.Length + 1);
            if (where >= 0 && where < rows.Length)
            {
                if (rows.Length - 1 > 0)
                {
                    for (int i = rows.Length - 2; i >= where; i--)
                    {
                        rows[i + 1] = rows[i];
                    }
                }
                rows[where] = data;
                if (rewrite)
                    rewriteDatabase();
            }
        }
        /// <summary>
        /// Rewrites database file
        /// </summary>
        public void rewriteDatabase()
        {
            // Rows are joined by newlines with none after the last row.
            string n = "";
            for (int i = 0; i < rows.Length - 1; i++)
            {
                n += getWriteString(rows[i]) + Environment.NewLine;
            }
            if (rows.Length > 0)
                n += getWriteString(rows[rows.Length - 1]);

            checkFile();
            using (StreamWriter sw = new StreamWriter(path))
            {
                sw.Write(n);
            }
        }
        /// <summary>
        /// Removes selected lines of the data base.
        /// </summary>
        public void remove(int where)
        {
            rem(where);
            rewriteDatabase();
        }

        /// <summary>
        /// Removes selected lines of the data base.
        /// </summary>
        public void remove(int[] data)
        {
            // Each index applies to the array as it is after the earlier removals.
            for (int i = 0; i < data.Length; i++)
            {
                rem(data[i]);
            }

            rewriteDatabase();
        }
        /// <summary>
        /// Checks if database file is created. If not, gets created.
        /// </summary>
        public void checkFile()
        {
            if (!File.Exists(path))
            {
                File.Create(path).Close();
            }
        }

        /// <summary>
        /// Reads the database.
        /// </summary>
        public void readFile()
        {
            checkFile();
            
            using (StreamReader sr = new StreamReader(path))
            {
                // Blank lines are skipped by RemoveEmptyEntries.
                lines = sr.ReadToEnd().Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            }
            
            rows = new string[lines.Length][];
            for (int i = 0; i < rows.Length; i++)
            {
                // Splitting on the hook character puts fields at odd indices: "Bob","1200" gives
                // ["", Bob, ",", 1200, ""].
                rows[i] = getReadingString(lines[i].Split(hookChar));
            }
        }


        /// <summary>
        /// Fixes reading things.
        /// </summary>
        string[] getReadingString(string[] data)
        {
            string[] d = new string[data.Length];

            try
            {
                int p = 0;
                for (int i = 1; i < data.Length; i += 2)
                {
                    // Reverses the escaping done in getWriteString.
                    d[p] = data[i].Replace("#hookchar#", hookChar + "").Replace("#nlchar#", Environment.NewLine);
                    p += 1;
                }
                Array.Resize(ref d, p);
                return d;
            }
            catch
            {
                return null;
            }
        }
    }
    
}
