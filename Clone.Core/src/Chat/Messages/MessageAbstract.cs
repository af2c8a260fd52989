/*
 * Wire enums for chat side messages: match states, friend and gift operations, and red-pack claim
 * states.
 */
namespace Clone.Core.Chat.Messages
{
  public enum Chat_EFifaMatchState
  {
    Invalid = 0,
    Normal = 1,
    /// <summary>
    /// The states that block play are negative (-1 to -3), and Normal is 1.
    /// </summary>
    Lock = -1,
    UnOpen = -2,
    End = -3,
  }

  public enum Chat_EFriendOperationMsgType
  {
    Invalid = 0,
    Apply = 1,
    Agree = 2,
    Refuse = 3,
    Delete = 4,
  }

  public enum Chat_EGiftOperationMsgType
  {
    Invalid = 0,
    Give = 1,
    Claim = 2,
  }

  public enum Chat_ERedpackGainState
  {
    Invalid = 0,
    GainSlow = 1,
    Expired = 2,
    Gained = 3,
    Success = 4,
  }
}
