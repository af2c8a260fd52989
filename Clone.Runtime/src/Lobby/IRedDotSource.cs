/*
 * Serves counts per tree and node, lets callbacks be added and removed for count updates, and Owns
 * tells which trees it serves.
 */
using System;

namespace Clone.Runtime.Lobby
{
    public interface IRedDotSource
    {
        bool Owns(string tree);
        int GetCount(string tree, string node);
        void AddUpdateEvent(string tree, string node, Action<int> fn);
        void RemoveUpdateEvent(string tree, string node, Action<int> fn);
    }
}
