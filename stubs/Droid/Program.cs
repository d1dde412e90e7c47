// Stand-in for the Android head: a console that starts the app and reads one command a line (see README).
using System;

namespace Droid
{
    public static class Program
    {
        public static int Main()
        {
            var screen = new Screen();
            try
            {
                screen.Start();
                Console.WriteLine(screen.Show());
                string line;
                while (!screen.App.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    if (line.Trim() == "")
                        continue;
                    try
                    {
                        if (!screen.Do(line))
                            Console.WriteLine("commands: type NAME TEXT | tap NAME-or-TEXT [N] | select LIST N | refresh LIST | action LIST N TEXT | back | airplane on|off | quit");
                    }
                    catch (Exception ex) when (ex is System.Collections.Generic.KeyNotFoundException || ex is InvalidOperationException || ex is ArgumentOutOfRangeException || ex is FormatException || ex is IndexOutOfRangeException)
                    {
                        Console.WriteLine("? " + ex.Message);
                    }
                    Console.WriteLine(screen.Show());
                }
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine("app stopped: " + ex);
                return 1;
            }
        }
    }
}
