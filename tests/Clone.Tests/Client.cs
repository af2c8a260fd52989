using Clone.Runtime;
using Clone.Runtime.Live;

namespace Clone.Tests
{
    /// <summary>Starts the client the way host/ does, with the given command line.</summary>
    public static class Client
    {
        public static void Start(params string[] args)
        {
            LiveClientHook.Factory = null;
            LiveClientHook.Production = null;
            LiveClient.Register();
            var production = LiveClientHook.Production;
            LiveClientHook.Production = _ => production(args);
            CloneApp.Reset();
        }
    }
}
