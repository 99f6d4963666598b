/*
 * Starts the host at the start level, or empty with "--empty", then executes standard-input lines
 * until input ends or Execute returns false, and quits.
 */
using System;

namespace GameHost
{
    public static class Program
    {
        public static int Main(string[] pArgs)
        {
            Host tHost = new Host(Console.Out);
            tHost.Start(pArgs.Length > 0 && pArgs[0] == "--empty" ? null : Levels.StartLevel);
            string tLine;
            while ((tLine = Console.ReadLine()) != null)
            {
                if (!tHost.Execute(tLine))
                {
                    break;
                }
            }
            tHost.Quit();
            return 0;
        }
    }
}
