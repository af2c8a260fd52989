/*
 * Command seams: a named command with its message and creation hook, a factory that builds a
 * command from a name and a message, and the handler delegate for messages.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.CmdIO
{
  public interface ICmd
  {
    string Name { get; }
    NetMsg Msg { get; }
    void OnCreate();
  }

  public interface ICmdFactory
  {
    ICmd Create(string cmdName, NetMsg msg);
  }

  public delegate void MsgHandle(NetMsg msg);
}
