/*
 * Holds a shared set of message-to-command registrations that other layers pull into their own
 * list. For example, the Zeus slot layer calls it before adding its own entries.
 */
using Clone.Core.Net.CmdIO;
using Clone.Core.Net.Messages;
namespace Clone.Core.Net.Layers
{
    /// <summary>NetIOLayer_GameBGame (CmdIOLayer_GameBGame.lua).</summary>
    public static class CmdIOLayerGameBGame
    {
        /// <summary>
        /// Each call adds entries to the packer's list. Entries marked true go through AddInstant
        /// when their message arrives; the rest go through the regular FIFO.
        /// </summary>
        public static void Fill(HandlePacker p)
        {
            // Account and VIP sync and the period-task notices run at once, while task updates and
            // prop drops wait in the queue.
            p.Cmd<SynAccountResDef>("SynAccountResDefCmd", true);
            p.Cmd<UserTaskUpdateMsgDef>("UserTaskUpdateMsgDefCmd");
            p.Cmd<UserTaskGetAwardResDef>("UserTaskGetAwardResDefCmd", true);
            p.Cmd<DropPropNoticeDef>("DropPropNoticeDefCmd");
            p.Cmd<PeriodTaskGetNoticeDef>("PeriodTaskGetNoticeDefCmd", true);
            p.Cmd<PeriodTaskOverNoticeDef>("PeriodTaskOverNoticeDefCmd", true);
            p.Cmd<PeriodTaskActivityCompleteNoticeDef>("PeriodTaskActivityCompleteNoticeDefCmd", true);
            p.Cmd<PeriodTaskActivityProgressNoticeDef>("PeriodTaskActivityProgressNoticeDefCmd", true);
            p.Cmd<SyncPlayVipResDef>("SyncPlayVipResDefCmd", true);
            p.Cmd<PlayVipDataNoticeDef>("PlayVipDataNoticeDefCmd", true);
            p.Cmd<InviteActivityNeedReportNoticeDef>("InviteActivityNeedReportNoticeDefCmd", true);
        }
    }
}
