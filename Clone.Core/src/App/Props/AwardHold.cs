using System;
using System.Collections.Generic;
using Clone.Core.App.Wallet;

namespace Clone.Core.App.Props
{
    /// <summary>
    /// Holds gold awards back from the displayed balance until the account collect.
    /// <para>
    /// A gold change whose reason starts with a held reason, or any gold change while a
    /// <see cref="Silent"/> scope is open, is deferred: its listener waits for
    /// <see cref="Refresh"/>. Bumps for a game's own copy of the balance wait per game.
    /// </para>
    /// </summary>
    public sealed class AwardHold
    {
        readonly List<string> _reasons = new List<string>();
        readonly List<Action<long>> _deferred = new List<Action<long>>();
        readonly Dictionary<object, long> _pending = new Dictionary<object, long>();
        int _silentDepth;

        /// <summary>Listeners that ran at the last <see cref="Refresh"/>.</summary>
        public int LastDeferredRan { get; private set; }

        public int DeferredCount { get { return _deferred.Count; } }

        public bool IsSilent { get { return _silentDepth > 0; } }

        /// <summary>Changes whose reason starts with this text are held.</summary>
        public void HoldReason(string prefix)
        {
            if (!string.IsNullOrEmpty(prefix) && !_reasons.Contains(prefix)) _reasons.Add(prefix);
        }

        public void Reset()
        {
            _reasons.Clear();
            _deferred.Clear();
            _pending.Clear();
            _silentDepth = 0;
            LastDeferredRan = 0;
        }

        /// <summary>Holds every gold change until the returned scope is disposed.</summary>
        public Scope Silent()
        {
            _silentDepth++;
            return new Scope(this);
        }

        /// <summary>True when the change is held and its listener kept for the next refresh.</summary>
        public bool Defer(WalletChange change, Action<long> refresh)
        {
            if (change == null || change.Currency != WalletCurrency.Gold) return false;
            if (!IsSilent && !HeldReason(change.Reason)) return false;
            if (refresh != null) _deferred.Add(refresh);
            return true;
        }

        bool HeldReason(string reason)
        {
            if (reason == null) return false;
            foreach (string p in _reasons)
            {
                if (reason.StartsWith(p, StringComparison.Ordinal)) return true;
            }
            return false;
        }

        /// <summary>Holds a bump for a game's own copy of the balance.</summary>
        public void AddJQ(object game, long n)
        {
            if (game == null || n == 0) return;
            _pending.TryGetValue(game, out long had);
            _pending[game] = had + n;
        }

        public long PendingFor(object game)
        {
            return game != null && _pending.TryGetValue(game, out long n) ? n : 0;
        }

        /// <summary>
        /// The collect: runs the held listeners that are still alive with the balance, and hands
        /// back (and clears) what was held for the game.
        /// </summary>
        public long Refresh(object game, long balance, Func<Action<long>, bool> alive)
        {
            var run = _deferred.ToArray();
            _deferred.Clear();
            LastDeferredRan = 0;
            foreach (var cb in run)
            {
                if (alive != null && !alive(cb)) continue;
                LastDeferredRan++;
                cb(balance);
            }
            long settled = PendingFor(game);
            if (game != null) _pending.Remove(game);
            return settled;
        }

        /// <summary>An open silent period; disposing it ends the period once.</summary>
        public sealed class Scope : IDisposable
        {
            AwardHold _owner;

            internal Scope(AwardHold owner)
            {
                _owner = owner;
            }

            public void Dispose()
            {
                if (_owner == null) return;
                if (_owner._silentDepth > 0) _owner._silentDepth--;
                _owner = null;
            }
        }
    }
}
