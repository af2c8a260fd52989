/*
 * Implements IWindowHost without side effects: it counts lobby grab begin and end calls and keeps
 * every logged error message in order, so callers can inspect them afterwards.
 */
using System.Collections.Generic;

namespace Clone.Core.App.Windows
{
    public sealed class NullWindowHost : IWindowHost
    {
        public List<string> Errors { get; } = new List<string>();

        public int GrabsBegun { get; private set; }

        public int GrabsEnded { get; private set; }

        public void BeginLobbyGrab()
        {
            GrabsBegun++;
        }

        public void EndLobbyGrab()
        {
            GrabsEnded++;
        }

        public void LogError(string message)
        {
            Errors.Add(message);
        }
    }
}
