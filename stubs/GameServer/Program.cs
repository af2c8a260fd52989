// Stand-in for the game's servers: the console program that starts them.
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace Clone.Stubs.GameServer
{
    /// <summary>
    /// Starts the stand-in on loopback (HTTPS at the port given as the first argument, or a free
    /// one), prints the client's command line and runs until Ctrl+C or SIGTERM.
    /// </summary>
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            int port = 0;
            if (args.Length > 0 && !int.TryParse(args[0], NumberStyles.None, CultureInfo.InvariantCulture, out port))
            {
                Console.Error.WriteLine("usage: GameServer [https-port]");
                return 2;
            }
            await using StandIn standIn = await StandIn.StartAsync(port);
            Console.WriteLine("stand-in for the game's servers on localhost; start the client with:");
            Console.WriteLine("  dotnet run --project host -- " + string.Join(" ", standIn.ClientArgs));
            var stop = new TaskCompletionSource();
            Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.TrySetResult(); };
            using var term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.TrySetResult(); });
            await stop.Task;
            return 0;
        }
    }
}
