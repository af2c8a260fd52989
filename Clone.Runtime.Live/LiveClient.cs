using System;
using System.Collections.Generic;
using Clone.Core.App.Backend;
using Clone.Core.App.Backend.Live;
using Clone.Core.App.Wallet;
using Clone.Core.Chat.Live;
using Clone.Core.Net.Live;
using Clone.Core.Net.Olympus;
using Clone.Runtime.Chat;
using UnityEngine;

namespace Clone.Runtime.Live
{
    /// <summary>
    /// The client's live side: the API server over HTTPS with the common parameters, the Olympus
    /// game over TLS, and the balances the server reports. Its settings come from the command line
    /// (<see cref="ProductionSettings"/>): the production host unless the launcher overrides it with
    /// a host and its two pins.
    /// </summary>
    public sealed class LiveClient : ILiveClient, IDisposable
    {
        /// <summary>The PlayerPrefs key the device id is kept under.</summary>
        public const string DeviceIdKey = "deviceUniqueId";

        readonly ProductionSettings mSettings;
        readonly CommonParamsBackend mBackend;
        readonly FakeWallet mWallet = new FakeWallet(0L, 0L, 0L, 1L);
        readonly Dictionary<IZeusPlug, ZeusLiveConnection> mConnections = new Dictionary<IZeusPlug, ZeusLiveConnection>();

        LiveClient(ProductionSettings settings)
        {
            mSettings = settings;
            var http = new LiveHttpBackend(new LiveHttpOptions
            {
                Host = settings.Host,
                Port = settings.HttpPort,
                Tls = settings.Tls,
            });
            string deviceId = LiveDeviceId.GetOrCreate(
                () => PlayerPrefs.GetString(DeviceIdKey, ""),
                id => { PlayerPrefs.SetString(DeviceIdKey, id); PlayerPrefs.Save(); });
            mBackend = new CommonParamsBackend(http, new LiveCommonParams
            {
                DeviceUniqueId = deviceId,
                VersionNo = settings.VersionNo,
            });
            // Chat dials the address the login answer names, with the same TLS as every other line.
            ChatLiveHook.Factory = () => new TcpChatTransportFactory(settings.Tls);
        }

        /// <summary>Called by <see cref="LiveClientHook.Resolve"/> through reflection.</summary>
        public static void Register()
        {
            LiveClientHook.Factory = Create;
            LiveClientHook.Production = args =>
            {
                string error;
                return Create(args, out error) ?? new UnavailableLiveClient(error);
            };
        }

        /// <summary>The live client of a command line, or null with the settings' error.</summary>
        public static ILiveClient Create(string[] args, out string error)
        {
            ProductionSettings settings = ProductionSettings.Parse(args ?? new string[0]);
            if (!settings.Usable)
            {
                error = settings.Error ?? "the server settings are not usable";
                return null;
            }
            error = null;
            return new LiveClient(settings);
        }

        public IHttpBackend Backend { get { return mBackend; } }

        public IWalletView Wallet { get { return mWallet; } }

        public string BuildUrl(string path, IList<KeyValuePair<string, string>> query)
        {
            return mBackend.BuildUrl(HttpRequestEx.Get(path, query));
        }

        /// <summary>Moves each balance to the server's figure, so the wallet's listeners see the change.</summary>
        public void ApplyBalances(long gold, long diamond, long safeGold, long goldScale)
        {
            if (goldScale >= 1) mWallet.SetGoldScale(goldScale);
            MoveTo(WalletCurrency.Gold, gold);
            MoveTo(WalletCurrency.Diamond, diamond);
            MoveTo(WalletCurrency.SafeGold, safeGold);
        }

        void MoveTo(WalletCurrency currency, long target)
        {
            long diff = Math.Max(0L, target) - mWallet.GetBalance(currency);
            if (diff > 0) mWallet.Credit(currency, diff, "live balance");
            else if (diff < 0) mWallet.TryDebit(currency, -diff, "live balance");
        }

        public bool TryResolveCenter(string serverIp, int serverPort, out string host, out int port, out string why)
        {
            return mSettings.TryResolveCenter(serverIp, serverPort, out host, out port, out why);
        }

        public IZeusPlug CreateOlympusPlug(string centerHost, int centerPort, int userId, string token)
        {
            return Keep(ZeusLiveConnection.Create(centerHost, centerPort, userId, token,
                new RealtimeNetClock(), () => Application.targetFrameRate, mSettings.Tls, (int)mSettings.VersionNo));
        }

        public IZeusPlug CreateOlympusReconnectPlug(string centerHost, int centerPort, string gameHost, int gamePort, int userId, string token)
        {
            var info = new GameReconnectInfo(centerHost, centerPort, gameHost, gamePort, 0);
            return Keep(ZeusLiveConnection.CreateReconnect(info, userId, token, true,
                new RealtimeNetClock(), () => Application.targetFrameRate, mSettings.Tls, (int)mSettings.VersionNo));
        }

        IZeusPlug Keep(ZeusLiveConnection connection)
        {
            lock (mConnections) mConnections[connection.Plug] = connection;
            return connection.Plug;
        }

        /// <summary>The connection's latest error, or null.</summary>
        public string PollNetError(IZeusPlug plug)
        {
            ZeusLiveConnection c;
            lock (mConnections) mConnections.TryGetValue(plug, out c);
            if (c == null || c.Errors.Count == 0) return null;
            return c.Errors[c.Errors.Count - 1].ToString();
        }

        public void Release(IZeusPlug plug)
        {
            ZeusLiveConnection c;
            lock (mConnections)
            {
                if (plug == null || !mConnections.TryGetValue(plug, out c)) return;
                mConnections.Remove(plug);
            }
            c.Dispose();
        }

        public void Dispose()
        {
            List<ZeusLiveConnection> all;
            lock (mConnections)
            {
                all = new List<ZeusLiveConnection>(mConnections.Values);
                mConnections.Clear();
            }
            foreach (var c in all) c.Dispose();
            mBackend.Dispose();
        }
    }
}
