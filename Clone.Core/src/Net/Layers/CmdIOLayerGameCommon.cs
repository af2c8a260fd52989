/*
 * Declares two handler layers. The shared game layer turns each listed message type into a named
 * command, queued or run at once. The session layer instead handles the login result and the kick
 * message directly through callbacks, creating no commands. A layer's list is built only on the
 * first GetHandleList call, so the entries and the callbacks they capture are fixed from then on.
 */
using System;
using Clone.Core.Net.CmdIO;
using Clone.Core.Net.Messages;
namespace Clone.Core.Net.Layers
{
    /// <summary>NetIOLayer_GameCommon (CmdIOLayer_GameCommon.lua).</summary>
    public sealed class CmdIOLayerGameCommon : CmdIOLayer
    {
        /// <summary>
        /// With no factory given, the base class falls back to MsgCmdFactory.Instance.
        /// </summary>
        public CmdIOLayerGameCommon(CmdQueue cmds, ICmdFactory factory = null) : base(cmds, factory) { }

        /// <summary>
        /// In a HandleTable, a later registration for the same message ID replaces an earlier one.
        /// The order in which layers are registered therefore decides which command name wins.
        /// </summary>
        protected override void OnFillHandleList(HandlePacker p)
        {
            p.Cmd<CommonGameStartMsgDef>("CommonGameStartMsgDefCmd");
            p.Cmd<CountDownMsgDef>("CountDownMsgDefCmd");
            p.Cmd<RobotInfoServerMsgDef>("RobotInfoServerMsgDefCmd");
            p.Cmd<SynAccountResDef>("SynAccountResDefCmd", true);
            p.Cmd<PhonecardTaskAwardServerMsgDef>("PhonecardTaskAwardServerMsgDefCmd");
            p.Cmd<PhonecardActivityNoticeDef>("PhonecardActivityNoticeDefCmd");
            // SitDownResDef maps to "SitDownCmd" here, but to "ZeusSlotSitDownCmd" in the Zeus
            // slot layer.
            p.Cmd<SitDownResDef>("SitDownCmd");
            p.Cmd<LoginAgainTableResDef>("LoginAgainTableResDefCmd");
            p.Cmd<BigGameEndPlayerInfoNotice>("BigGameEndPlayerInfoNoticeCmd");
            p.Cmd<PhonecardTaskStartServerMsgDef>("PhonecardTaskStartServerMsgDefCmd");
            p.Cmd<PhonecardTaskCompleteServerMsgDef>("PhonecardTaskCompleteServerMsgDefCmd");
            p.Cmd<PhonecardTaskProgressServerMsgDef>("PhonecardTaskProgressServerMsgDefCmd");
            // The game info, prop info, face chat and chat messages run at once; the others before
            // and after them are queued.
            p.Cmd<GameInfoNoticeDef>("GameInfoNoticeDefCmd", true);
            p.Cmd<RadiusUserPropInfoResDef>("RadiusUserPropInfoResDefCmd", true);
            p.Cmd<FaceChatConfResDef>("FaceChatConfResDefCmd", true);
            p.Cmd<GameChatInfoDef>("GameChatInfoDefCmd", true);
            p.Cmd<CustomizeChatMsgDef>("CustomizeChatMsgDefCmd", true);
            p.Cmd<UserTaskUpdateMsgDef>("UserTaskUpdateMsgDefCmd");
            p.Cmd<UserTaskGetAwardResDef>("UserTaskGetAwardResDefCmd", true);
            p.Cmd<DropPropNoticeDef>("DropPropNoticeDefCmd");
        }
    }

    /// <summary>
    /// GameSession-level reactions (CLogicSrv.lua): login result and kick, handled directly.
    /// </summary>
    public sealed class CmdIOLayerGameSession : CmdIOLayer
    {
        private readonly Action<LoginResDef> _onLogin;
        private readonly Action<CommonClientResDef> _onKick;

        /// <summary>
        /// The login callback is optional, but the kick callback is required and throws at
        /// construction when null.
        /// </summary>
        public CmdIOLayerGameSession(CmdQueue cmds, Action<LoginResDef> onLogin, Action<CommonClientResDef> onKick)
            : base(cmds, null)
        {
            _onLogin = onLogin;
            _onKick = onKick ?? throw new ArgumentNullException(nameof(onKick));
        }

        protected override void OnFillHandleList(HandlePacker p)
        {
            // When no login callback is given, no pair is listed for LoginResDef, so this layer
            // leaves that message ID unhandled. The cast assumes the message was built from this
            // pair's LoginResDef factory.
            if (_onLogin != null) p.Handle<LoginResDef>(m => _onLogin((LoginResDef)m));
            p.Handle<CommonClientResDef>(m => _onKick((CommonClientResDef)m));
        }
    }
}
