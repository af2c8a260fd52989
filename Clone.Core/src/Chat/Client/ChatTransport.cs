/*
 * Byte-level chat connection. Callers set the open, close, error and receive callbacks before
 * Open, then call Update so events are delivered, and make new transports through the factory by
 * host, port and name.
 */
using System;

namespace Clone.Core.Chat.Client
{
  public interface IChatTransport
  {
    Action onOpen { get; set; }
    Action onClose { get; set; }
    Action<int> onError { get; set; }
    Action<byte[]> onRecv { get; set; }
    void Open();
    /// <summary>
    /// Send returns a bool, so a failed send is seen right away instead of through onError.
    /// </summary>
    bool Send(byte[] data);
    void Close();
    bool IsAvailable();
    bool IsDepraved();
    void Update();
  }

  public interface IChatTransportFactory
  {
    IChatTransport Create(string host, int port, string name);
  }
}
