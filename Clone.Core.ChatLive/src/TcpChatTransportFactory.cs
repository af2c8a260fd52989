using System;
using Clone.Core.Chat.Client;
using Clone.Core.Net.Live;

namespace Clone.Core.Chat.Live
{
	public sealed class TcpChatTransportFactory : IChatTransportFactory
	{
		private readonly TlsOptions mTls;
		private readonly bool mAllowPlaintext;
		private readonly Action<string> mLog;

		/// <summary>
		/// Every transport made here shares these TLS, plaintext and log settings.
		/// </summary>
		public TcpChatTransportFactory(TlsOptions tls = null, bool allowPlaintext = false, Action<string> log = null)
		{
			mTls = tls;
			mAllowPlaintext = allowPlaintext;
			mLog = log;
		}

		public IChatTransport Create(string host, int port, string name)
		{
			// The name is not used. Each link gets a 10-second connect timeout and the default
			// queue cap.
			return new TcpChatTransport(host, port, mTls, mAllowPlaintext,
				10, mLog, TcpChatTransport.DefaultMaxQueuedBytes);
		}
	}
}
