using System;
using Clone.Core.Net.CmdIO;
using Clone.Core.Net.Olympus;
using Clone.Core.Olympus;

namespace Clone.Runtime.Olympus
{
	/// `IZeusPlug` over the mock server and its adapter: no connection,
	/// no handshake; `SendStart` runs the round through the mock and the
	/// adapter's queue. Instant pushes pass through from the inner plug.
	public sealed class ZeusMockPlug : IZeusPlug
	{
		public ZeusMockPlug(ZeusPlug inner)
		{
			Inner = inner;
		}

		public ZeusPlug Inner { get; }

		/// The mock server behind the plug.
		public ZeusMockServer Server => Inner.Server;

		/// The adapter, for reading its round counters.
		public ZeusMockCmdServer Adapter => Inner.Adapter;

		/// <summary>
		/// Always reports not live, even when the inner plug is open.
		/// </summary>
		public bool IsLive => false;
		public bool IsOpen => Inner.IO.IsOpen;

		public void Open() => Inner.Open();

		public void OpenAfterPlacement(PlacementResult placement)
		{
			// Opens only for a placement that succeeded; a null or other outcome leaves the plug
			// closed.
			if (placement != null && placement.Outcome == PlacementOutcome.Placed) Inner.Open();
		}

		public void Close() => Inner.Close();
		public void Resume() => Inner.Resume();
		public bool SendSitDown() => Inner.SendSitDown();
		public bool SendExit() => Inner.SendExit();
		public bool SendSyncPlayVip() => Inner.SendSyncPlayVip();
		public bool SendSynAccount(string orderNum) => Inner.SendSynAccount(orderNum);
		public PlugNetError TakeNetError() => Inner.TakeNetError();
		/// <summary>
		/// Handlers are attached directly to the inner plug, so removal must go through this same
		/// plug or the inner one.
		/// </summary>
		public event Action<ICmd> Instant
		{
			add => Inner.Instant += value;
			remove => Inner.Instant -= value;
		}
		public bool SendStart(int iType, ZeusBetState bet, out bool refused) =>
			Inner.SendStart(iType, bet, out refused);
		public int Pump() => Inner.Pump();
		public bool TryNext(out ZeusCmdView view) => Inner.TryNext(out view);
		public void DeliverRound(ZeusRoundInfo round) => Inner.DeliverRound(round);
		public double ExtraLatencySeconds { get => Inner.ExtraLatencySeconds; set => Inner.ExtraLatencySeconds = value; }
		public int GameTypeMismatches => Inner.Adapter.GameTypeMismatches;
		public string LastGameTypeMismatch => Inner.Adapter.LastGameTypeMismatch;
	}
}
