using System;
using System.Collections.Generic;
using System.Globalization;

namespace Clone.Core.App.Wallet
{
	/// <summary>
	/// A serialisable view of one wallet's three currencies and display scale.
	/// </summary>
	public sealed class WalletSnapshot
	{
		/// <summary>The raw-currency amount the snapshot was taken from.</summary>
		public long Gold { get; }

		/// <summary>The paid-currency amount the snapshot was taken from.</summary>
		public long Diamond { get; }

		/// <summary>The safe raw-currency amount the snapshot was taken from.</summary>
		public long SafeGold { get; }

		/// <summary>The raw-to-display divisor.</summary>
		public long GoldScale { get; }

		/// <summary>Captures a wallet's balances for durable state.</summary>
		/// <param name="gold">Raw-currency amount.</param>
		/// <param name="diamond">Paid-currency amount.</param>
		/// <param name="safeGold">Safe raw-currency amount.</param>
		/// <param name="goldScale">Configured raw-to-display divisor.</param>
		public WalletSnapshot(
			long gold,
			long diamond,
			long safeGold,
			long goldScale)
		{
			this.Gold = gold;
			this.Diamond = diamond;
			this.SafeGold = safeGold;
			this.GoldScale = goldScale;
		}


		/// <summary>
		/// Emits the wallet's state text.
		/// </summary>
		/// <returns>Four semicolon-separated key=value rows with invariant-culture decimal values.</returns>
		public string Serialize()
		{
			// Invariant culture keeps the text stable across locales, e.g.
			// "gold=2000;diamond=0;safeGold=0;goldScale=1".
			return string.Format(
				CultureInfo.InvariantCulture,
				"gold={0};diamond={1};safeGold={2};goldScale={3}",
				Gold,
				Diamond,
				SafeGold,
				GoldScale);
		}


		/// <summary>
		/// Validates and decodes the text written by <see cref="Serialize"/>.
		/// </summary>
		/// <param name="text">Text emitted by the wallet-state writer.</param>
		/// <returns>A valid snapshot, or null for missing, malformed, or
		/// out-of-range values.</returns>
		public static WalletSnapshot TryParse(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}
			Dictionary<string, long> values = new Dictionary<string, long>();
			string[] rows = text.Split(';');
			foreach (string row in rows)
			{
				// A row with no '=' or an empty key (equals <= 0) rejects the whole text; a
				// trailing ';' leaves an empty row and also fails.
				int equals = row.IndexOf('=');
				long value;
				if (equals <= 0 || !long.TryParse(row.Substring(equals + 1), System.Globalization.NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
				{
					return null;
				}
				// A repeated key is not an error: the last value wins.
				values[row.Substring(0, equals)] = value;
			}
			long gold, diamond, safeGold, goldScale;
			if (!values.TryGetValue("gold", out gold) || !values.TryGetValue("diamond", out diamond)
				|| !values.TryGetValue("safeGold", out safeGold) || !values.TryGetValue("goldScale", out goldScale))
			{
				return null;
			}
			// These ranges match the wallet constructor, so a parsed snapshot can always seed a
			// wallet; unknown extra keys are ignored.
			if (gold < 0 || diamond < 0 || safeGold < 0 || goldScale < 1)
			{
				return null;
			}
			return new WalletSnapshot(gold, diamond, safeGold, goldScale);
		}
	}
}
