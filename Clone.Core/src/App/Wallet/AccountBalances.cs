namespace Clone.Core.App.Wallet
{
	/// <summary>One account snapshot: the three balance fields the game's AccountData carries.</summary>
	public readonly struct AccountBalances
	{
		/// <summary>Account.jqSum: the tradable raw-currency balance.</summary>
		public long Gold { get; }

		/// <summary>Account.asset_safe_jq: the safe balance, in raw-currency units.</summary>
		public long Safe { get; }

		/// <summary>Account.Diamond: the non-raw currency.</summary>
		public long Diamond { get; }


		/// <summary>Creates one account snapshot from raw source balances.</summary>
		/// <param name="gold">Raw-currency balance source (game field <c>jqSum</c>).</param>
		/// <param name="safe">Safe raw-currency balance source (game field <c>asset_safe_jq</c>).</param>
		/// <param name="diamond">Non-raw currency source (game field <c>Diamond</c>).</param>
		public AccountBalances(long gold, long safe, long diamond)
		{
			this.Gold = gold;
			this.Safe = safe;
			this.Diamond = diamond;
		}


		/// <summary>Read-side helper that returns a copy with only the raw-currency field changed.</summary>
		/// <param name="gold">Replacement raw-currency balance source (game field <c>jqSum</c>).</param>
		/// <returns>A new balance snapshot with only <c>Gold</c> changed.</returns>
		public AccountBalances WithGold(long gold)
		{
			// Safe is carried over unchanged; only Gold is replaced.
			return new AccountBalances(gold, this.Safe, this.Diamond);
		}


		/// <summary>Read-side helper that returns a copy with only the diamond field changed.</summary>
		/// <param name="diamond">Replacement non-raw currency source (game field <c>Diamond</c>).</param>
		/// <returns>A new balance snapshot with only <c>Diamond</c> changed.</returns>
		public AccountBalances WithDiamond(long diamond)
		{
			return new AccountBalances(this.Gold, this.Safe, diamond);
		}


		/// <summary>
		/// Diagnostic text.
		/// </summary>
		/// <returns>A one-line diagnostic with the three balance source fields.</returns>
		public override string ToString()
		{
			return "gold " + this.Gold + ", safe " + this.Safe + ", diamond " + this.Diamond;
		}
	}
}
