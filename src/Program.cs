using System;

namespace Stars
{
#if WINDOWS || XBOX
    static class Program
    {
        static void Main(string[] args)
        {
            using (Main game = new Main())
            {
                game.Run();
            }
        }

        public static string getFileTime() {
            return String.Format("{0}-{1}-{2}-{3}_{4}-{5}-{6}",
                    DateTime.Now.Millisecond, DateTime.Now.Second, DateTime.Now.Minute, 
                    DateTime.Now.Hour,DateTime.Now.Day, DateTime.Now.Month, DateTime.Now.Year);
        }
    }
#endif
}
