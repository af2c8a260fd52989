using System;
using System.Collections.Generic;

namespace Clone.Core.App.Wallet
{
  /// <summary>
  /// Read-only wallet view with balances, a display conversion, the transaction ledger and a change
  /// event, plus the currency ids and the error codes that a wallet operation reports.
  /// </summary>
  public interface IWalletView
  {
    long Gold { get; }
    long JQ { get; }
    long Diamond { get; }
    long SafeGold { get; }
    long GoldScale { get; }
    long DisplayGold { get; }
    long GetBalance(WalletCurrency currency);
    long GetDisplayJQ(long jq);
    IReadOnlyList<WalletTransaction> Ledger { get; }
    event Action<WalletChange> Changed;
  }

  public enum WalletCurrency
  {
    Gold = 0,
    Diamond = 1,
    /// <summary>
    /// Gold (0) and Diamond (1) match EPropType.Gold and EPropType.Diamond. SafeGold has no prop
    /// type and is set to 1000.
    /// </summary>
    SafeGold = 1000,
  }

  public enum WalletError
  {
    None,
    InvalidAmount,
    InsufficientFunds,
    /// <summary>
    /// Overflow is a separate error from InvalidAmount and InsufficientFunds.
    /// </summary>
    Overflow,
  }
}
