namespace Clone.Core.App.Wallet
{
	/// <summary>
	/// A balance transition paired with its outcome: the failure kind and the
	/// resulting balance.
	/// </summary>
	public readonly struct WalletResult
	{
		/// <summary>True only for a committed balance transition.</summary>
		public bool Ok { get; }

		/// <summary>Closed failure cause or <see cref="WalletError.None"/> on success.</summary>
		public WalletError Error { get; }

		/// <summary>The currency's balance after the attempt (unchanged on failure).</summary>
		public long Balance { get; }

		/// <summary>Creates one failed or committed wallet transition result.</summary>
		/// <param name="error">Closed failure reason; <see cref="WalletError.None"/> means commit.</param>
		/// <param name="balance">Balance after the attempted transition, unchanged on failure.</param>
		public WalletResult(WalletError error, long balance)
		{
			// Ok is derived from the error, so a result cannot report success with a failure kind.
			this.Ok = error == WalletError.None;
			this.Error = error;
			this.Balance = balance;
		}
	}
}
