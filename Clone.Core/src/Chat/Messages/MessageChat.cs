/*
 * Wire enums for the chat protocol: the channel, the message type, how a friend was added, and the
 * response code each request returns.
 */
namespace Clone.Core.Chat.Messages
{
  public enum Chat_EChatChannel
  {
    Invalid = 0,
    /// <summary>
    /// These channel values are the wire numbers. The window channel ids in EWindowChatChannel use
    /// other numbers.
    /// </summary>
    World = 1,
    Private = 2,
    System = 3,
  }

  public enum Chat_EChatMsgType
  {
    Invalid = 0,
    Emoji = 1,
    Word = 2,
    Voice = 3,
    GameShare = 4,
    FlauntShare = 5,
    FeeEmoji = 6,
    AwardBroadcast = 7,
    ReliefGiftPrivate = 8,
    Redpack = 9,
    RedpackThanks = 10,
  }

  public enum Chat_EAddSource
  {
    Invalid = 0,
    Search = 1,
    Chat = 2,
  }

  public enum Chat_EResponseCode
  {
    /// <summary>
    /// Invalid is -1, Success is 0, and the error codes run without a gap from 1 to 45. Each member
    /// has an explicit value, so the order of the lines does not set the numbers.
    /// </summary>
    Invalid = -1,
    Success = 0,
    SystemError = 1,
    ContainIllegalContent = 2,
    AuthPlayerFailed = 3,
    PlayerNotExists = 4,
    WorldChatChannelInCD = 5,
    PrivateChatChannelInCD = 6,
    LoginAnotherServer = 7,
    CacheDataBaseFailed = 8,
    NoMoreChatMsg = 9,
    ChatBeLocked = 10,
    WordFilterUnAvailable = 11,
    AutoLockChatService = 12,
    PrivateChatNoReceiver = 13,
    CanNotChatToSelf = 14,
    WordVIPLevelTooLower = 15,
    /// <summary>
    /// Codes 16 to 19 mark the end of the private or world history.
    /// </summary>
    EndOfPrivateChatHistory = 16,
    EndOfWorldChatHistory = 17,
    NoticePrivateChatHistoryEnd = 18,
    NoticeWorldChatHistoryEnd = 19,
    PrivateVIPLevelTooLower = 20,
    NoReceiver = 21,
    MyFriendNumLimit = 22,
    ThirdFriendNumLimit = 23,
    FriendInBlack = 24,
    IsFriendNow = 25,
    IsNotFriend = 26,
    ApplyLockTime = 27,
    ApplyNotExists = 28,
    TodayHasGiveGift = 29,
    TodayGiveGiftMaxNumLimit = 30,
    TodayClaimGiftLimit = 31,
    GiftNotExist = 32,
    GiftUserJQLimit = 33,
    FriendApplyIsFull = 34,
    WordLevelTooLower = 35,
    PrivateLevelTooLower = 36,
    VoiceMsgForbidden = 37,
    JQNotEnough = 38,
    DiamondNotEnough = 39,
    GoldGiveLevelLimit = 40,
    RedpackNumTooLess = 41,
    RedpackNumTooMore = 42,
    RedpackSingleGoldTooLess = 43,
    RedpackSingleGoldTooMore = 44,
    WorldPlayVipLevelTooLower = 45,
  }
}
