/*
 * Builds the Zeus slot handler list from the shared BGame set first, then adds its own slot
 * messages as queued commands.
 */
using Clone.Core.Net.CmdIO;
using Clone.Core.Net.Messages;
namespace Clone.Core.Net.Layers
{
    /// <summary>NetIOLayer_ZEUSSLOT (CmdIOLayer_ZEUSSLOT.lua = Include(GameBGame) + own).</summary>
    public sealed class CmdIOLayerZeusSlot : CmdIOLayer
    {
        public CmdIOLayerZeusSlot(CmdQueue cmds, ICmdFactory factory = null) : base(cmds, factory) { }

        protected override void OnFillHandleList(HandlePacker p)
        {
            // The shared entries go in first, so later entries from this layer come after them in
            // the list.
            CmdIOLayerGameBGame.Fill(p);
            p.Cmd<LoginAgainTableResDef>("LoginAgainTableResDefCmd");
            // Player info arrives as ClientPlayerInfoDef but is dispatched under the command name
            // "ZeusPlayerInfoCmd".
            p.Cmd<ClientPlayerInfoDef>("ZeusPlayerInfoCmd");
            p.Cmd<ZeusBaseInfoNoticeDef>("ZeusBaseInfoNoticeCmd");
            p.Cmd<ZeusGameInfoNoticeDef>("ZeusGameInfoNoticeCmd");
            p.Cmd<ZeusGameItemInfoDef>("ZeusGameItemInfoCmd");
            p.Cmd<SlotClientRankInfoDef>("RankInfoNoticeCmd");
            p.Cmd<SlotRankScoreInfoDef>("RankScoreMsgCmd");
            // Here sit-down replies become "ZeusSlotSitDownCmd" instead of the "SitDownCmd" used
            // by the common game layer.
            p.Cmd<SitDownResDef>("ZeusSlotSitDownCmd");
            p.Cmd<RankActivityNoticeDef>("RankActivityNoticeMsgCmd");
        }
    }
}
