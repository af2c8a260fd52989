namespace Clone.Core.App.Wallet
{
	/// <summary>
	/// One committed balance transition — the per-currency delta and the balance after it.
	/// </summary>
	public sealed class WalletTransaction
	{
		/// <summary>Per-wallet commit order (1-based); the ledger's own monotone counter.</summary>
		public long Sequence { get; }

		/// <summary>The currency whose balance moved.</summary>
		public WalletCurrency Currency { get; }

		/// <summary>Signed change (+credit / -debit); always nonzero.</summary>
		public long Delta { get; }

		/// <summary>The currency's balance AFTER this transition.</summary>
		public long BalanceAfter { get; }

		/// <summary>Caller tag (e.g. "claim-award", "transfer"); display/diagnostics only.</summary>
		public string Reason { get; }

		/// <summary>Creates one committed transition record.</summary>
		/// <param name="sequence">Per-wallet monotone commit order; starts at 1.</param>
		/// <param name="currency">Currency whose balance moved.</param>
		/// <param name="delta">Signed change; always nonzero by ledger rule.</param>
		/// <param name="balanceAfter">Balance immediately after the transition.</param>
		/// <param name="reason">Caller diagnostic tag; not a stable API token.</param>
		public WalletTransaction(long sequence, WalletCurrency currency, long delta, long balanceAfter, string reason)
		{
			this.Sequence = sequence;
			this.Currency = currency;
			this.Delta = delta;
			this.BalanceAfter = balanceAfter;
			this.Reason = reason;
		}
	}


	/// <summary>
	/// One committed transition's before/after,
	/// delivered to <c>FakeWallet.Changed</c> subscribers in commit order.
	/// </summary>
	public sealed class WalletChange
	{
		/// <summary>The currency whose balance moved.</summary>
		public WalletCurrency Currency { get; }

		/// <summary>The balance before the transition.</summary>
		public long OldBalance { get; }

		/// <summary>The balance after the transition.</summary>
		public long NewBalance { get; }

		/// <summary>Caller tag (display/diagnostics only).</summary>
		public string Reason { get; }

		/// <summary>Creates one balance transition change event.</summary>
		/// <param name="currency">Currency whose balance moved.</param>
		/// <param name="oldBalance">Balance before the transition.</param>
		/// <param name="newBalance">Balance after the transition.</param>
		/// <param name="reason">Caller diagnostic tag; not a stable API token.</param>
		public WalletChange(WalletCurrency currency, long oldBalance, long newBalance, string reason)
		{
			this.Currency = currency;
			this.OldBalance = oldBalance;
			this.NewBalance = newBalance;
			this.Reason = reason;
		}
	}
}
