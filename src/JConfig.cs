/*
 * Keeps settings as key=value lines in a text file under the current directory, ignoring lines
 * that start with "//". The constructor creates an empty file if none exists and reads its lines.
 * The typed get overloads look a key up, fall back to the default when the key is missing or of
 * another type, and append missing keys through set, which rewrites the file and rereads it.
 */
using System;
using System.IO;

namespace Stars {
    class JConfig {
        public string path;
        public string[] lines;
        public string[] newFileLines;

        public JConfig(string config, string[] startingLines) {
            path = Path.Combine(Directory.GetCurrentDirectory(), config);
            newFileLines = startingLines;
            checkFile();
            initLines();
        }
        void initLines() {
            using (StreamReader sr = new StreamReader(path)) {
                // Splits on Environment.NewLine, so a trailing newline leaves an empty last entry.
                lines = sr.ReadToEnd().Split(new string[]{Environment.NewLine}, StringSplitOptions.None);
            }
        }
        public object get(string key) {
            for (int i = 0; i < lines.Length; i++) {
                if (!lines[i].StartsWith("//")) {
                    // The first matching line wins, and anything after a second '=' is dropped, so
                    // "a=b=c" gives "b". Keys are compared exactly, without trimming.
                    string[] ln = lines[i].Split('=');
                    if (ln[0] == key && ln.Length > 1) {
                        // Tried in the order bool, int, float, string, so "45" comes back as an
                        // int and "1.5" as a float.
                        if (ln[1] == "true") {
                            return true;
                        } else if (ln[1] == "false") {
                            return false;
                        } else if (int.TryParse(ln[1], out int some)) {
                            return some;
                        } else if (float.TryParse(ln[1], out float f)) {
                            return f;
                        } else {
                            return ln[1];
                        }
                    }
                }
            }
            return null;
        }
        public void get(string key, object defaultValue, ref object obj) {
            object result = get(key);
            if (result == null) {
                this.set(key, defaultValue);
                obj = defaultValue;
            } else {
                // Types must match exactly: "star-orbit-rotate-speed=1" parses as an int, so the
                // float default is used instead.
                if (result.GetType() == defaultValue.GetType()) {
                    obj = result;
                } else {
                    obj = defaultValue;
                }
            }
        }
        public void get(string key, int defaultValue, ref int obj) {
            // The current value is boxed only to fit the shared overload, which always replaces
            // it.
            object dummy = obj;
            get(key, defaultValue, ref dummy);
            obj = (int)dummy;
        }
        public void get(string key, string defaultValue, ref string obj) {
            object dummy = obj;
            get(key, defaultValue, ref dummy);
            obj = (string)dummy;
        }
        public void get(string key, bool defaultValue, ref bool obj) {
            object dummy = obj;
            get(key, defaultValue, ref dummy);
            obj = (bool)dummy;
        }
        public void get(string key, float defaultValue, ref float obj) {
            object dummy = obj;
            get(key, defaultValue, ref dummy);
            obj = (float)dummy;
        }
        /// <summary>
        /// Appends key=value by rewriting the whole file. An empty file is first replaced with
        /// newFileLines. Otherwise an empty last entry, left by a trailing newline, is dropped.
        /// </summary>
        public void set(string key, object value) {
            checkFile();
            byte skip = (byte)(lines[lines.Length - 1] == "" ? 1 : 0);
            if (lines.Length == 1 && skip == 1) {
                lines = newFileLines;
                skip = 0;
            }
            using (StreamWriter sw = new StreamWriter(path)) {
                for (int k = 0; k < lines.Length - skip; k++) {
                    sw.WriteLine(lines[k]);
                }
                sw.WriteLine(key + "=" + value.ToString());
            }
            initLines();
        }
        public void checkFile() {
            if (!File.Exists(path)) {
                // The handle from File.Create is disposed straight away so the file can be read
                // and written afterwards.
                using (File.Create(path)) {
                }
            }
        }
    }
}
