/*
 * Chat seams. IChatHost gives chat code the player's identity and token, the server address, the
 * scene flags, the VIP level and balances, translation, windows, tips, alerts, the local ban list
 * and logging. IChatHostServices adds the server calls for the forbidden-word config, offline
 * friend messages and content reports.
 */
using Clone.Core.App.Wallet;
using Clone.Core.Chat.Data;
using Clone.Core.Net.Olympus;
using System;
using System.Collections.Generic;

namespace Clone.Core.Chat
{
  public interface IChatHost
  {
    long SelfUserId { get; }
    string Token { get; }
    int VersionNo { get; }
    string ChatServerHost { get; }
    int ChatServerPort { get; }
    void SetChatServerIpPort(string ip, int port);
    /// <summary>
    /// The answer comes back through the callback, not a return value. The bool tells whether the
    /// lookup worked, and the string and int give the address.
    /// </summary>
    void RequestChatIpPort(Action<bool, string, int> done);
    bool IsLoginOrStartUp { get; }
    bool IsLobby { get; }
    bool IsBattle { get; }
    bool IsInGame { get; }
    bool IsWorldChatOpen { get; }
    int VipLevel { get; }
    long JQ { get; }
    long GoldScale { get; }
    PlayerBasicInfo SelfInfo { get; }
    double RealtimeSinceStartup { get; }
    string Translate(string zhKey);
    string FormatTranslate(string zhKey, params object[] args);
    void ShowTips(string text);
    void ShowAlert(string text, Action onOk);
    void ShowWindow(string windowName);
    void HideWindow(string windowName);
    bool IsWindowActive(string windowName);
    void ShowBlockWindow();
    void HideBlockWindow();
    void ShowGoldAward(long jq);
    void OnSendGoldNotice();
    /// <summary>
    /// LoadBans and SaveBans move the whole list in one go, so a change is made by loading, editing
    /// and saving it back.
    /// </summary>
    List<LocalBanPlayerStruct> LoadBans();
    void SaveBans(List<LocalBanPlayerStruct> bans);
    void Log(string text);
    void LogError(string text);
  }

  public interface IChatHostServices
  {
    /// <summary>
    /// The callback gets a success flag and a map from int to string, and is called once the pull
    /// ends.
    /// </summary>
    void PullForbiddenChatConfig(Action<bool, Dictionary<int, string>> done);
    void SendFriendOfflineMsg(long friendUserId, string sendFriendMsg, int msgType);
    void ReportBadContent(long reportUserId, string content, int reportType, int contentType);
  }
}
