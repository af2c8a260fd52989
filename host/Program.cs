using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Clone.Host
{
    /// <summary>
    /// Boots the client and runs it until it quits or standard input ends. Each line of standard
    /// input is the player's input (see <see cref="PlayerHost.Command"/>, and "wait SECONDS"); the
    /// window stack and the log go to the console. The command line is passed on unchanged: the client reads it.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            PlayerHost.Prepare();
            PlayerHost.Boot();
            return Run(Console.In);
        }

        /// <summary>
        /// Runs frames with the player's input from <paramref name="lines"/> until the client quits or
        /// the input ends; then saves the preferences, as a player does when it closes.
        /// </summary>
        public static int Run(TextReader lines)
        {
            var input = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = lines.ReadLine()) != null) input.Add(line);
                input.CompleteAdding();
            }) { IsBackground = true };
            reader.Start();
            string shown = null;
            var clock = Stopwatch.StartNew();
            double next = 0, resumeAt = 0;
            // "wait SECONDS" lets the game run that long (in real time, so answers arrive) before the next line.
            while (!Application.HasQuit && !(input.IsCompleted && clock.Elapsed.TotalSeconds >= resumeAt))
            {
                if (clock.Elapsed.TotalSeconds >= resumeAt && input.TryTake(out string line))
                {
                    string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length == 2 && words[0] == "wait"
                        && double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds))
                    {
                        resumeAt = clock.Elapsed.TotalSeconds + seconds;
                    }
                    else
                    {
                        string error = PlayerHost.Command(line);
                        if (error != null) Console.WriteLine("[host] " + error);
                    }
                }
                PlayerHost.Frame();
                string stack = string.Join(" > ", PlayerHost.WindowStack().ConvertAll(w => w.WindowName));
                if (stack != shown)
                {
                    shown = stack;
                    Console.WriteLine("[windows] " + (stack.Length > 0 ? stack : "(none)"));
                }
                next += PlayerHost.FrameSeconds;
                double wait = next - clock.Elapsed.TotalSeconds;
                if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
            PlayerPrefs.Save();
            return 0;
        }
    }
}
