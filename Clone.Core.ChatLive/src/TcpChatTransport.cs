using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Threading;
using Clone.Core.Chat.Client;
using Clone.Core.Net.Live;

namespace Clone.Core.Chat.Live
{
	/// <summary>
	/// Connects to a chat server on a background thread and hands events to the game loop, one per
	/// Update call, through a thread-safe queue.
	/// </summary>
	public sealed class TcpChatTransport : IChatTransport, IDisposable
	{
		public const int PlaintextRefusedCode = -5;

		public const int TlsRejectedCode = -6;

		public const int ConnectFailedCode = 10061;

		public const int DefaultMaxQueuedBytes = 1048576;

		/// <summary>
		/// Each queued receive is charged its length plus this amount, so even many tiny reads
		/// count toward the cap. A 100-byte read counts as 164 bytes.
		/// </summary>
		public const int EventOverheadBytes = 64;

		private readonly string mHost;
		private readonly int mPort;
		private readonly TlsOptions mTls;
		private readonly bool mAllowPlaintext;
		private readonly double mConnectTimeoutSeconds;
		private readonly Action<string> mLog;
		private readonly int mMaxQueuedBytes;
		private readonly ConcurrentQueue<Ev> mEvents = new ConcurrentQueue<Ev>();
		private readonly object mWriteLock = new object();

		private long mQueuedBytes;
		private TcpClient mClient;
		private Stream mStream;
		private volatile bool mConnected;
		/// <summary>
		/// Once set, this is never cleared. The reader thread, Send and Update all stop on it.
		/// </summary>
		private volatile bool mDepraved;
		private bool mOpened;

		public Action onOpen { get; set; }

		public Action onClose { get; set; }

		public Action<int> onError { get; set; }

		public Action<byte[]> onRecv { get; set; }

		public SslProtocols NegotiatedTls { get; private set; }

		public string LastError { get; private set; }

		public long QueuedBytes
		{
			get { return Interlocked.Read(ref mQueuedBytes); }
		}

		public TcpChatTransport(string host, int port, TlsOptions tls = null,
			bool allowPlaintext = false, double connectTimeoutSeconds = 10,
			Action<string> log = null, int maxQueuedBytes = DefaultMaxQueuedBytes)
		{
			mHost = host;
			mPort = port;
			mTls = tls;
			mAllowPlaintext = allowPlaintext;
			mConnectTimeoutSeconds = connectTimeoutSeconds;
			mLog = log;
			mMaxQueuedBytes = maxQueuedBytes;
		}

		public static bool PlaintextAllowed(string host, TlsOptions tls, bool allowPlaintext)
		{
			return null != tls;
		}

		public void Open()
		{
			// This is set before any early failure, so a later Close still reports onClose even if
			// the endpoint was rejected.
			mOpened = true;

			if (string.IsNullOrEmpty(mHost) || mPort < 1 || mPort > 65535)
			{
				Fail(ConnectFailedCode, "no usable chat endpoint [" + mHost + "][" + mPort + "]");
				return;
			}

			if (!PlaintextAllowed(mHost, mTls, mAllowPlaintext))
			{
				Fail(PlaintextRefusedCode,
					"refused to send the chat token in plaintext to " + mHost + ":" + mPort +
					": set Tls (pinned), or allow plaintext for a dev server");
				return;
			}

			// The connect and the blocking reads run off the caller's thread. Results arrive only
			// through the event queue.
			var thread = new Thread(Run);
			thread.IsBackground = true;
			thread.Name = "TcpChatTransport " + mHost + ":" + mPort;
			thread.Start();
		}

		private void Fail(int code, string why)
		{
			LastError = why;
			if (null != mLog)
			{
				mLog(why);
			}
			mEvents.Enqueue(new Ev { Kind = Kind.Error, Code = code });
		}

		private void Run()
		{
			var client = new TcpClient();
			client.NoDelay = true;
			client.SendTimeout = 5000;
			mClient = client;

			try
			{
				// The timeout has a floor of 0.1 seconds, so a zero or negative setting still
				// waits briefly instead of failing at once.
				if (!client.ConnectAsync(mHost, mPort).Wait(TimeSpan.FromSeconds(Math.Max(0.1, mConnectTimeoutSeconds))))
				{
					throw new TimeoutException("connect to " + mHost + ":" + mPort + " timed out");
				}

				Stream stream = client.GetStream();
				if (null != mTls)
				{
					// This bounds the handshake, which blocks on reads. It is then reset to 0 (no
					// limit) so an idle chat does not time out.
					client.ReceiveTimeout = (int)Math.Max(100, Math.Min(int.MaxValue, mConnectTimeoutSeconds * 1000));
					SslProtocols negotiated = default(SslProtocols);
					stream = mTls.AuthenticateAsClient(stream, out negotiated);
					NegotiatedTls = negotiated;
					client.ReceiveTimeout = 0;
				}

				// Close may have run during the connect or handshake. In that case the stream is
				// dropped without raising Open.
				if (mDepraved)
				{
					stream.Dispose();
					return;
				}

				mStream = stream;
				mConnected = true;
				mEvents.Enqueue(new Ev { Kind = Kind.Open });

				byte[] buffer = new byte[16384];
				while (!mDepraved)
				{
					int read = stream.Read(buffer, 0, buffer.Length);
					if (read <= 0)
					{
						mEvents.Enqueue(new Ev { Kind = Kind.Close });
						return;
					}

					byte[] data = new byte[read];
					Buffer.BlockCopy(buffer, 0, data, 0, read);

					// When the queue is over its cap, the reader waits here until Update drains
					// it, which pushes back on the server through TCP.
					while (!mDepraved && Interlocked.Read(ref mQueuedBytes) >= mMaxQueuedBytes)
					{
						Thread.Sleep(5);
					}
					if (mDepraved)
					{
						return;
					}
					// The counter is raised before the event is enqueued, so Update's subtraction
					// can never drive it below its true value.
					Interlocked.Add(ref mQueuedBytes, read + EventOverheadBytes);
					mEvents.Enqueue(new Ev { Kind = Kind.Recv, Data = data });
				}
			}
			catch (Exception ex)
			{
				// Errors caused by Close disposing the socket are silent.
				if (mDepraved)
				{
					return;
				}

				if (ex is AuthenticationException || ex.InnerException is AuthenticationException)
				{
					Fail(TlsRejectedCode, "chat TLS refused: " + ex.Message);
				}
				else if (mConnected)
				{
					mEvents.Enqueue(new Ev { Kind = Kind.Close });
				}
				else
				{
					Fail(ConnectFailedCode, "chat connect failed: " + ex.Message);
				}
			}
		}

		public bool Send(byte[] data)
		{
			if (!mConnected || mDepraved || null == mStream)
			{
				return false;
			}

			try
			{
				// The lock keeps concurrent callers from interleaving partial writes on the
				// stream.
				lock (mWriteLock)
				{
					mStream.Write(data, 0, data.Length);
					mStream.Flush();
				}
				return true;
			}
			catch (Exception ex) when (ex is IOException || ex is SocketException || ex is ObjectDisposedException)
			{
				if (!mDepraved)
				{
					mEvents.Enqueue(new Ev { Kind = Kind.Close });
				}
				return false;
			}
		}

		public void Close()
		{
			bool wasOpened = mOpened;
			mDepraved = true;
			mConnected = false;

			Ev pending;
			// Events still queued are discarded, so no callbacks fire after Close.
			while (mEvents.TryDequeue(out pending))
			{
			}
			Interlocked.Exchange(ref mQueuedBytes, 0);

			DisposeSocket();

			// The callbacks are cleared before onClose runs, so a re-entrant Update or Close from
			// inside the handler finds nothing to invoke.
			Action onClose = this.onClose;
			this.onClose = null;
			onError = null;
			onOpen = null;
			onRecv = null;

			if (wasOpened && null != onClose)
			{
				onClose();
			}
		}

		private void DisposeSocket()
		{
			try
			{
				if (null != mStream) { mStream.Dispose(); }
			}
			catch
			{
			}
			try
			{
				if (null != mClient) { mClient.Close(); }
			}
			catch
			{
			}
		}

		public void Dispose()
		{
			mDepraved = true;
			mConnected = false;
			DisposeSocket();
		}

		public bool IsAvailable()
		{
			return !mDepraved && mConnected;
		}

		public bool IsDepraved()
		{
			return mDepraved;
		}

		public void Update()
		{
			// Only one event is dispatched per call, so a burst of data is spread over several
			// frames.
			if (mDepraved)
			{
				return;
			}

			Ev ev;
			if (!mEvents.TryDequeue(out ev))
			{
				return;
			}

			switch (ev.Kind)
			{
				case Kind.Open:
					if (null != onOpen) { onOpen(); }
					break;

				case Kind.Recv:
					// This releases the same amount the reader charged, which lets a waiting
					// reader resume.
					Interlocked.Add(ref mQueuedBytes, -(ev.Data.Length + EventOverheadBytes));
					if (null != onRecv) { onRecv(ev.Data); }
					break;

				case Kind.Close:
					Close();
					break;

				default:
					if (null != onError) { onError(ev.Code); }
					break;
			}
		}

		private enum Kind { Open, Recv, Close, Error }

		private struct Ev
		{
			public Kind Kind;
			public byte[] Data;
			public int Code;
		}
	}
}
