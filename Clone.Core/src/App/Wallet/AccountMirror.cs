namespace Clone.Core.App.Wallet
{
	/// <summary>
	/// Optimistic-mirror math the game's LobbyAccount mirrors when it updates its
	/// displayed balances ahead of the server's reply. Pure and
	/// value-in / value-out: identical inputs give identical balances.
	/// </summary>
	/// <remarks>
	/// The guarded helpers keep the current balances unchanged when the requested
	/// delta is larger than the field it is taken from.
	/// </remarks>
	public static class AccountMirror
	{
		/// <summary>
		/// LobbyAccount.ReduceJG_server(raw): gold -= raw when it fits; otherwise the balances
		/// are returned unchanged.
		/// </summary>
		/// <param name="b">Mirrored balances before the optimistic ask.</param>
		/// <param name="raw">Raw-currency ask mirrored by the lobby wallet.</param>
		/// <returns>Updated balances, or the original copy when the ask does not fit.</returns>
		public static AccountBalances ReduceJq(AccountBalances b, long raw)
		{
			// A debit that does not fit leaves every field unchanged rather than clamping; e.g.
			// gold 50 asking 80 stays 50. A negative raw passes the guard and credits.
			return b.Gold >= raw ? b.WithGold(b.Gold - raw) : b;
		}


		/// <summary>ReduceDiamond_server(count): the same guard, Diamond.</summary>
		/// <param name="b">Mirrored balances before the optimistic ask.</param>
		/// <param name="count">Diamond ask.</param>
		/// <returns>Updated balances, or the original copy when the ask does not fit.</returns>
		public static AccountBalances ReduceDiamond(AccountBalances b, long count)
		{
			return b.Diamond >= count ? b.WithDiamond(b.Diamond - count) : b;
		}


		/// <summary>
		/// The safe-deposit mirror: moves raw from gold into the safe
		/// (jqSum -= raw, asset_safe_jq += raw), unguarded.
		/// </summary>
		/// <param name="b">Mirrored balances before the optimistic deposit.</param>
		/// <param name="raw">Raw-currency amount moved into the safe.</param>
		/// <returns>Updated balances with gold debited and safe credited.</returns>
		public static AccountBalances AddSafeJq(AccountBalances b, long raw)
		{
			// Unguarded, unlike the other helpers: gold 30 with raw 50 mirrors to gold -20, safe
			// +50.
			return new AccountBalances(b.Gold - raw, b.Safe + raw, b.Diamond);
		}


		/// <summary>
		/// ReduceSafeJG_server(raw) — the safe-withdraw mirror
		/// (jqSum += raw, asset_safe_jq -= raw, guard asset_safe_jq >= raw).
		/// </summary>
		/// <param name="b">Mirrored balances before the optimistic safe withdrawal.</param>
		/// <param name="raw">Raw safe-withdraw delta from the lobby wallet mirror.</param>
		/// <returns>Updated balances, or the original copy when the safe balance cannot cover <paramref name="raw"/>.</returns>
		public static AccountBalances ReduceSafeJq(AccountBalances b, long raw)
		{
			// Funds move back into Gold only when the safe covers the full amount; a partial
			// withdrawal is never mirrored.
			return b.Safe >= raw ? new AccountBalances(b.Gold + raw, b.Safe - raw, b.Diamond) : b;
		}
	}
}
