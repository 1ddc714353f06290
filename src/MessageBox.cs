using System.Collections.Generic;

namespace Stars {
    partial class MessageBox {
        /// <summary>
        /// Splits the message between words into lines of at most maxSize characters. A word
        /// longer than that stands on a line of its own.
        /// </summary>
        void setText(string t) {
            List<string> lines = new List<string>();
            string line = "";
            foreach (string word in t.Split(' ')) {
                if (line.Length > 0 && line.Length + 1 + word.Length > maxSize) {
                    lines.Add(line);
                    line = word;
                } else {
                    line = line.Length > 0 ? line + " " + word : word;
                }
            }
            lines.Add(line);
            text = lines.ToArray();
        }
    }
}
