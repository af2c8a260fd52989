using System;
using System.Collections.Generic;
using Clone.Core.App.Numbers;

namespace Clone.Core.App.Wallet
{
	/// <summary>
	/// A local, offline ledger for the game's three currencies: the page updates the
	/// balance the instant a reward is computed, without waiting for a server economy.
	/// </summary>
	/// <remarks>
	/// Mutation is only via the transition helpers, which notify on every committed change,
	/// so a consumer watching <see cref="Changed"/> can never miss one. Negative amounts,
	/// overdrafts, overflow and unknown currencies are rejected; every committed nonzero transition
	/// (credit, debit, or transfer leg) is appended to the ledger in order.
	/// </remarks>
	public sealed class FakeWallet : IWalletView
	{
		/// <summary>
		/// The starting raw-currency balance for a fresh ledger.
		/// </summary>
		public const long NewPlayerGold = 2000;

		private long _gold;
		private long _diamond;
		private long _safeGold;
		private long _goldScale;
		private long _sequence;

		/// <summary>
		/// The fresh-ledger state: <see cref="NewPlayerGold"/>
		/// raw-currency balance, zero diamond/safe, unit display scale, empty history.
		/// </summary>
		public FakeWallet()
			: this(NewPlayerGold, 0, 0, 1)
		{
		}


		private readonly object _gate = new object();
		private readonly List<WalletTransaction> _ledger = new List<WalletTransaction>();
		private int _ledgerCapacity = DefaultLedgerCapacity;

		/// <summary>
		/// Creates a ledger seeded with the given balances.
		/// </summary>
		/// <param name="gold">Starting raw-currency balance (<c>gold</c>).</param>
		/// <param name="diamond">Starting paid-currency balance (<c>diamond</c>).</param>
		/// <param name="safeGold">Starting safe raw-currency balance (<c>safeGold</c>).</param>
		/// <param name="goldScale">Display divisor (<c>goldScale</c>); must be &gt;= 1.</param>
		/// <exception cref="ArgumentOutOfRangeException">A negative balance or <paramref name="goldScale"/> &lt; 1.</exception>
		public FakeWallet(long gold, long diamond, long safeGold, long goldScale)
		{
			// All three balances are checked together, but the exception always names "gold"
			// whichever one is negative.
			if (gold < 0 || diamond < 0 || safeGold < 0)
			{
				throw new ArgumentOutOfRangeException("gold", "A wallet balance cannot start negative.");
			}
			if (goldScale < 1)
			{
				throw new ArgumentOutOfRangeException("goldScale", "gold_scale is at least 1.");
			}
			_gold = gold;
			_diamond = diamond;
			_safeGold = safeGold;
			_goldScale = goldScale;
		}


		/// <summary>Raw-currency balance of the local wallet.</summary>
		public long Gold
		{
			get
			{
				lock (_gate)
				{
					return _gold;
				}
			}
		}

		/// <summary>Alias of the raw-currency balance.</summary>
		public long JQ
		{
			get
			{
				return Gold;
			}
		}

		/// <summary>Paid-currency balance of the local wallet.</summary>
		public long Diamond
		{
			get
			{
				lock (_gate)
				{
					return _diamond;
				}
			}
		}

		/// <summary>Safe raw-currency balance.</summary>
		public long SafeGold
		{
			get
			{
				lock (_gate)
				{
					return _safeGold;
				}
			}
		}

		/// <summary>
		/// The display divisor (gold_scale); at least 1.
		/// </summary>
		public long GoldScale
		{
			get
			{
				lock (_gate)
				{
					return _goldScale;
				}
			}
		}

		/// <summary>The raw-currency balance converted for display.</summary>
		public long DisplayGold
		{
			get
			{
				return GetDisplayJQ(Gold);
			}
		}

		/// <summary>
		/// Atomic balance snapshot for one currency, for callers that must compare before
		/// committing work; <see cref="TryDebit"/> remains the single ledger writer.
		/// </summary>
		/// <param name="currency">Balance to read.</param>
		/// <returns>The committed balance at the instant the read acquired the ledger gate.</returns>
		public long GetBalance(WalletCurrency currency)
		{
			lock (_gate)
			{
				return Read(currency);
			}
		}


		/// <summary>Converts a raw-currency quantity for display using <see cref="GoldScale"/>.</summary>
		/// <param name="jq">Raw-currency quantity to render.</param>
		/// <returns>The display value of <paramref name="jq"/>.</returns>
		public long GetDisplayJQ(long jq)
		{
			return NumberUtil.GetDisplayJQ(jq, GoldScale);
		}


		/// <summary>Default maximum of committed transitions kept for diagnostics.</summary>
		public const int DefaultLedgerCapacity = 10000;

		/// <summary>Maximum committed transitions kept for diagnostics; at least one entry is always retained.</summary>
		/// <remarks>
		/// Older history is trimmed when the capacity is exceeded.
		/// </remarks>
		public int LedgerCapacity
		{
			get
			{
				lock (_gate)
				{
					return _ledgerCapacity;
				}
			}

			set
			{
				if (value < 1)
				{
					throw new ArgumentOutOfRangeException("value", "The ledger keeps at least one entry.");
				}
				lock (_gate)
				{
					_ledgerCapacity = value;
					// Lowering the capacity trims existing history at once, keeping the newest
					// entries.
					TrimLedger();
				}
			}
		}


		/// <summary>
		/// Every committed transition in commit order (bounded by <see cref="LedgerCapacity"/>), oldest first;
		/// a reset or restore clears it.
		/// </summary>
		public IReadOnlyList<WalletTransaction> Ledger
		{
			get
			{
				lock (_gate)
				{
					// A copy is returned so callers can enumerate while other threads commit.
					return _ledger.ToArray();
				}
			}
		}


		/// <summary>Credits a currency; rejects negative amounts and overflow.</summary>
		internal WalletResult Credit(WalletCurrency currency, long amount, string reason)
		{
			WalletChange notification;
			WalletResult result;
			lock (_gate)
			{
				long current = Read(currency);
				if (amount < 0)
				{
					// Negative credit is not a balance write; orchestrators must debit first.
					return new WalletResult(WalletError.InvalidAmount, current);
				}
				// Checked as current > Max - amount so the test itself cannot overflow; amount is
				// already known non-negative here.
				if (current > long.MaxValue - amount)
				{
					return new WalletResult(WalletError.Overflow, current);
				}
				long after = current + amount;
				// The change is built under the lock but raised after release so handlers can read
				// balances without re-entering the gate.
				notification = Apply(currency, current, after, reason);
				result = new WalletResult(WalletError.None, after);
			}
			Raise(notification);
			return result;
		}


		/// <summary>
		/// Debits a currency: an exact insufficient-funds check followed by the debit.
		/// </summary>
		internal WalletResult TryDebit(WalletCurrency currency, long amount, string reason)
		{
			WalletChange notification;
			WalletResult result;
			lock (_gate)
			{
				long current = Read(currency);
				if (amount < 0)
				{
					return new WalletResult(WalletError.InvalidAmount, current);
				}
				// An exact-balance debit is allowed and leaves 0; only amounts above the balance
				// fail.
				if (amount > current)
				{
					return new WalletResult(WalletError.InsufficientFunds, current);
				}
				long after = current - amount;
				notification = Apply(currency, current, after, reason);
				result = new WalletResult(WalletError.None, after);
			}
			Raise(notification);
			return result;
		}


		/// <summary>
		/// The atomic internal move: debit one currency and credit another. It
		/// rejects negative amounts, treats a same-currency move as a no-op, and
		/// leaves the sender untouched on receiver overflow.
		/// </summary>
		internal WalletResult Transfer(WalletCurrency from, WalletCurrency to, long amount, string reason)
		{
			WalletChange notificationFrom, notificationTo;
			WalletResult result;
			lock (_gate)
			{
				long source = Read(from);
				// Both balances are read before any check so an unknown currency on either side
				// throws before anything changes.
				long destination = Read(to);
				if (amount < 0)
				{
					return new WalletResult(WalletError.InvalidAmount, source);
				}
				// A same-currency move would double count.
				if (from == to)
				{
					// A same-currency move succeeds without writing; it runs after the negative
					// check, so a negative self-transfer is still rejected.
					return new WalletResult(WalletError.None, source);
				}
				if (amount > source)
				{
					return new WalletResult(WalletError.InsufficientFunds, source);
				}
				// The receiver overflow is checked before either leg is applied, so the sender is
				// never debited without the matching credit.
				if (destination > long.MaxValue - amount)
				{
					return new WalletResult(WalletError.Overflow, source);
				}
				notificationFrom = Apply(from, source, source - amount, reason);
				notificationTo = Apply(to, destination, destination + amount, reason);
				// The result reports the sender's new balance, not the receiver's.
				result = new WalletResult(WalletError.None, source - amount);
			}
			// Two events are raised in order, debit leg then credit leg; a handler on the first
			// sees the receiver not yet credited in the event stream, though the balance is
			// already committed.
			Raise(notificationFrom);
			Raise(notificationTo);
			return result;
		}


		/// <summary>Sets the display divisor.</summary>
		/// <param name="goldScale">New display divisor; must be &gt;= 1.</param>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="goldScale"/> &lt; 1.</exception>
		internal void SetGoldScale(long goldScale)
		{
			if (goldScale < 1)
			{
				throw new ArgumentOutOfRangeException("goldScale", "gold_scale is at least 1.");
			}
			lock (_gate)
			{
				_goldScale = goldScale;
			}
		}


		/// <summary>
		/// Test and replay reset: the balances are restored with no change notifications,
		/// the history is cleared and the sequence restarts at 0.
		/// </summary>
		/// <param name="gold">Raw-currency opening balance; defaults to <see cref="NewPlayerGold"/>.</param>
		/// <param name="diamond">Paid-currency opening balance; defaults to zero.</param>
		/// <param name="safeGold">Safe raw-currency opening balance; defaults to zero.</param>
		/// <exception cref="ArgumentOutOfRangeException">A negative opening balance.</exception>
		/// <remarks>
		/// The display divisor is left untouched.
		/// </remarks>
		internal void Reset(long gold = NewPlayerGold, long diamond = 0, long safeGold = 0)
		{
			if (gold < 0 || diamond < 0 || safeGold < 0)
			{
				throw new ArgumentOutOfRangeException("gold", "A wallet balance cannot be negative.");
			}
			lock (_gate)
			{
				_gold = gold;
				_diamond = diamond;
				_safeGold = safeGold;
				// Reset sends no Changed events, so subscribers must re-read balances after it.
				_ledger.Clear();
				_sequence = 0;
			}
		}

		/// <summary>Captures the three balances and the display scale for durable state.</summary>
		/// <returns>An immutable snapshot that the host can serialise without reading fields piecemeal.</returns>
		public WalletSnapshot Snapshot()
		{
			lock (_gate)
			{
				return new WalletSnapshot(this._gold, this._diamond, this._safeGold, this._goldScale);
			}
		}

		/// <summary>
		/// Restores all balances and the display scale in one step, clearing the history.
		/// </summary>
		/// <param name="snapshot">A previously taken snapshot.</param>
		internal void Restore(WalletSnapshot snapshot)
		{
			// The snapshot's values are not re-checked here; TryParse is the path that enforces
			// non-negative balances and a scale of at least 1.
			if (snapshot == null)
			{
				throw new ArgumentNullException("snapshot");
			}
			lock (_gate)
			{
				this._gold = snapshot.Gold;
				this._diamond = snapshot.Diamond;
				this._safeGold = snapshot.SafeGold;
				this._goldScale = snapshot.GoldScale;
				this._ledger.Clear();
				// Like Reset, restore clears history and restarts the sequence without notifying
				// subscribers.
				this._sequence = 0;
			}
		}


		/// <summary>Read helper used under the ledger's gate.</summary>
		/// <param name="currency">Balance to read.</param>
		/// <returns>The committed balance for <paramref name="currency"/>.</returns>
		/// <exception cref="ArgumentOutOfRangeException">Unknown <paramref name="currency"/> value.</exception>
		private long Read(WalletCurrency currency)
		{
			switch (currency)
			{
				case WalletCurrency.Gold:
					return _gold;
				case WalletCurrency.Diamond:
					return _diamond;
				case WalletCurrency.SafeGold:
					return _safeGold;
				default:
					throw new ArgumentOutOfRangeException("currency");
			}
		}


		/// <summary>
		/// The single commit edge: stores the new balance, records the transaction (a zero-delta set records nothing),
		/// and returns the change for the caller to deliver after leaving the lock (Raise); null for a zero delta.
		/// </summary>
		private WalletChange Apply(WalletCurrency currency, long old, long now, string reason)
		{
			switch (currency)
			{
				case WalletCurrency.Gold:
					_gold = now;
					break;
				case WalletCurrency.Diamond:
					_diamond = now;
					break;
				case WalletCurrency.SafeGold:
					_safeGold = now;
					break;
				default:
					throw new ArgumentOutOfRangeException("currency");
			}
			if (now != old)
			{
				// No-op balance writes are deliberately not transactions.
				_sequence++;
				// Delta is now - old, so BalanceAfter minus Delta always gives the previous
				// balance; the sequence advances only on a real change.
				_ledger.Add(new WalletTransaction(_sequence, currency, now - old, now, reason));
				TrimLedger();
			}
			return now == old ? null : new WalletChange(currency, old, now, reason);
		}

		/// <summary>Drops the oldest committed entries beyond <see cref="LedgerCapacity"/> (history only).</summary>
		private void TrimLedger()
		{
			if (_ledger.Count > _ledgerCapacity)
			{
				// Removes from the front, so the newest entries survive; e.g. 10001 entries at
				// capacity 10000 drops only the oldest.
				_ledger.RemoveRange(0, _ledger.Count - _ledgerCapacity);
			}
		}


		/// <summary>Delivers a committed change to subscribers; called outside the ledger lock.</summary>
		/// <param name="change">Committed change from <see cref="Apply"/>; null is a no-op.</param>
		private void Raise(WalletChange change)
		{
			if (change == null)
			{
				return;
			}
			// Subscriber code never runs under the ledger lock: two ledgers reading each
			// other's balances from handlers could otherwise deadlock.
			System.Action<WalletChange> handlers = Changed;
			if (handlers != null)
			{
				handlers(change);
			}
		}


		/// <summary>
		/// Raised after each committed balance change; never raised from inside the lock.
		/// </summary>
		public event Action<WalletChange> Changed;
	}
}
