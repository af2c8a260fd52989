/*
 * Provides two ways to obtain a live client. LiveClientHook finds the real implementation by
 * reflection, and UnavailableLiveClient is an inert client that refuses all work. Resolve looks up
 * the live client type by its assembly-qualified name and invokes that type's static Register
 * method, which fills in the hook's delegates. When that assembly is absent, the lookup yields
 * null and the delegates stay unset. UnavailableLiveClient gives callers a non-null client that
 * reports one reason string through every failure path.
 */
using System;
using System.Collections.Generic;
using Clone.Core.App.Backend;
using Clone.Core.App.Wallet;
using Clone.Core.Net.Olympus;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Clone.Runtime
{
    public static class LiveClientHook
    {
        public delegate ILiveClient FactoryFunc(string[] args, out string error);

        public delegate ILiveClient ProductionFunc(string[] args);

        public static FactoryFunc Factory;

        public static ProductionFunc Production;

        /// <summary>
        /// Calls Resolve only when Production is still null, so a cached delegate is returned
        /// without touching reflection again.
        /// </summary>
        public static ProductionFunc ResolveProduction()
        {
            if (Production == null) Resolve();
            return Production;
        }

        /// <summary>
        /// Reflection runs only while Factory is null. Register is expected to assign the delegates
        /// itself, since its return value is ignored. A missing type or method makes the
        /// null-conditional calls skip silently, and Factory comes back null.
        /// </summary>
        public static FactoryFunc Resolve()
        {
            if (Factory == null)
            {
                var type = System.Type.GetType(
                    "Clone.Runtime.Live.LiveClient, Clone.Runtime.Live", throwOnError: false);
                var ours = type?.GetMethod(
                    "Register",
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
                ours?.Invoke(null, null);
            }
            return Factory;
        }
    }

    public sealed class UnavailableLiveClient : ILiveClient
    {
        /// <summary>
        /// Its balances are fixed constants, and ApplyBalances never changes them.
        /// </summary>
        readonly FakeWallet mWallet = new FakeWallet(0L, 0L, 0L, 1L);

        public UnavailableLiveClient(string why)
        {
            // A null or empty reason is replaced by a default, so Why, the refusing backend and
            // TryResolveCenter always carry readable text.
            Why = string.IsNullOrEmpty(why) ? "the client is not configured" : why;
            Backend = new Refusing(Why);
        }

        public string Why { get; }

        public IHttpBackend Backend { get; }

        public IWalletView Wallet => mWallet;

        public string BuildUrl(string path, System.Collections.Generic.IList<System.Collections.Generic.KeyValuePair<string, string>> query)
        {
            return "";
        }

        public void ApplyBalances(long gold, long diamond, long safeGold, long goldScale) { }

        /// <summary>
        /// Always fails with null host, port 0 and the stored reason, so callers take their failure
        /// branch.
        /// </summary>
        public bool TryResolveCenter(string serverIp, int serverPort, out string host, out int port, out string why)
        {
            host = null;
            port = 0;
            why = Why;
            return false;
        }

        public IZeusPlug CreateOlympusPlug(string centerHost, int centerPort, int userId, string token) => null;

        public IZeusPlug CreateOlympusReconnectPlug(string centerHost, int centerPort, string gameHost, int gamePort, int userId, string token) => null;

        public string PollNetError(IZeusPlug plug) => null;

        public void Release(IZeusPlug plug) { }

        private sealed class Refusing : IHttpBackend
        {
            private readonly string mWhy;

            public Refusing(string why) { mWhy = why; }

            /// <summary>
            /// Every request fails at once, with the stored reason appended to the message.
            /// </summary>
            public HttpResponse Send(HttpRequest request) => HttpResponse.Failure("not connected: " + mWhy);
        }
    }
}
