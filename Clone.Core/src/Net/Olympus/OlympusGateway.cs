/*
 * Network plug for the Olympus game and its enums. A caller opens the plug, sends sit-down, spin,
 * exit and sync requests, then calls Pump and drains commands with TryNext, taking any network
 * error with TakeNetError. The enums sort incoming commands and choose between reconnect, alert
 * and placement outcomes.
 */
using Clone.Core.Net.CmdIO;
using Clone.Core.Olympus;

namespace Clone.Core.Net.Olympus
{
  public interface IZeusPlug
  {
    bool IsLive { get; }
    bool IsOpen { get; }
    void Open();
    void OpenAfterPlacement(PlacementResult placement);
    void Close();
    void Resume();
    bool SendSitDown();
    /// <summary>
    /// Besides the send result, the out flag reports whether the spin was refused.
    /// </summary>
    bool SendStart(int iType, ZeusBetState bet, out bool refused);
    bool SendExit();
    bool SendSyncPlayVip();
    bool SendSynAccount(string orderNum);
    /// <summary>
    /// Instant raises commands as they arrive, apart from the Pump and TryNext queue.
    /// </summary>
    event System.Action<ICmd> Instant;
    PlugNetError TakeNetError();
    int Pump();
    bool TryNext(out ZeusCmdView view);
    void DeliverRound(ZeusRoundInfo round);
    /// <summary>
    /// This is the only setter on the plug: it adds latency in seconds.
    /// </summary>
    double ExtraLatencySeconds { get; set; }
    int GameTypeMismatches { get; }
    string LastGameTypeMismatch { get; }
  }

  public enum ZeusCmdKind
  {
    Other,
    SitDown,
    ItemInfo,
    BaseInfo,
    GameInfo,
    PlayerInfo,
    RankInfo,
  }

  public enum ReconnectStep
  {
    Dial,
    AlertAgain,
    ExitToLogin,
    ExitToLobby,
  }

  public enum ServerAlertAction
  {
    None,
    ExitToLobby,
    ReconnectIo,
    ShowAlert,
  }

  public enum AlertOkAction
  {
    ReconnectIo,
    ExitToLogin,
    ExitToLobby,
  }

  public enum PlacementOutcome
  {
    Placed,
    NoAnswer,
    Refused,
  }
}
