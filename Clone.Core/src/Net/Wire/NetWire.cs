using System;

namespace Clone.Core.Net.Wire
{
  /// <summary>Looks a wire MsgID up and creates the empty message.</summary>
  public interface IMsgClassMap
  {
    /// <summary>
    /// msgId is a ushort, so ids range from 0 to 65535.
    /// </summary>
    NetMsg Create(ushort msgId);
    string MapName { get; }
  }

  public enum LuaPackKind
  {
    Int, UInt, Float, Double, Char
  }
}
