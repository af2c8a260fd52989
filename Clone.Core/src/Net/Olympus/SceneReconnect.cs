using System;
using Clone.Core.App.Backend;
using Clone.Core.Net.Layers;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Olympus
{
    /// <summary>
    /// Reading the room placement answer (`room/getCenterRoomInfo.do`) and deciding what the connection
    /// does next: dial the game server it names, ask again, or leave.
    /// </summary>
    public static class SceneReconnect
    {
        /// <summary>
        /// Seconds to wait before an alert; no method in this class reads it.
        /// </summary>
        public const double AlertDelaySeconds = 3d;

        /// <summary>
        /// Turn the placement answer into the outcome for this connection.
        /// <para>A silent refusal carries no text, except the -1044 one, which keeps the text that came back.</para>
        /// </summary>
        public static PlacementResult Read(ServerReply reply, string noAnswerText = null)
        {
            if (reply is null)
                return PlacementResult.NoAnswer(noAnswerText ?? "room/getCenterRoomInfo.do: network failed");
            // int.MinValue marks a reply that came back but could not be read, so it is kept apart
            // from a real refusal code.
            if (reply.Ret == int.MinValue)
                return PlacementResult.NoAnswer("room/getCenterRoomInfo.do: no readable answer");
            if (!reply.Success)
                return PlacementResult.Refused(reply.Ret, reply.Silent && reply.Ret != -1044 ? "" : reply.Msg);
            string host = reply.Text("serverIp");
            long? port = reply.Long("serverPort");
            // A success without a usable host, or with a port outside 1..65535, is treated as a
            // refusal with code 0 and no text, so it is never dialled.
            if (string.IsNullOrEmpty(host) || port is null || port < 1 || port > 65535)
                return PlacementResult.Refused(0, "");
            // The cast is exact here because the port was checked to lie in 1..65535.
            return PlacementResult.Placed(host, (int)port);
        }

        /// <summary>What the placement call's outcome means for the connection.</summary>
        public static ReconnectStep Decide(PlacementResult placement)
        {
            if (placement is null)
                throw new ArgumentNullException(nameof(placement));
            switch (placement.Outcome)
            {
                case PlacementOutcome.Placed:
                    return ReconnectStep.Dial;
                case PlacementOutcome.NoAnswer:
                    return ReconnectStep.AlertAgain;
                default:
                    // These three codes send the player back to login; every other refusal,
                    // including the code 0 of a bad address, goes back to the lobby.
                    return placement.Ret is -1003 or -1009 or -1044
                        ? ReconnectStep.ExitToLogin
                        : ReconnectStep.ExitToLobby;
            }
        }

        /// <summary>The same decision; a placed or unanswered placement is handed to the plug.</summary>
        public static ReconnectStep Apply(IZeusPlug plug, PlacementResult placement)
        {
            if (plug is null)
                throw new ArgumentNullException(nameof(plug));
            ReconnectStep step = Decide(placement);
            // Only these two steps reach the plug, because OpenAfterPlacement throws on a refused
            // placement.
            if (step is ReconnectStep.Dial or ReconnectStep.AlertAgain)
                plug.OpenAfterPlacement(placement);
            return step;
        }
    }
}
