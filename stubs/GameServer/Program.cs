// Stand-in for the game's servers: the console program that starts them.
using System;
using System.Threading.Tasks;

namespace Clone.Stubs.GameServer
{
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            await Task.CompletedTask;
            Console.WriteLine("not yet");
            return 0;
        }
    }
}
