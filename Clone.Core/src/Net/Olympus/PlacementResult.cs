/*
 * Describes the outcome of asking for a center server. It is one of three: placed with a host and
 * port, no answer with a reason, or refused with a return code and message. Instances come only
 * from the three factory methods.
 */
using System.Globalization;

namespace Clone.Core.Net.Olympus
{
    public sealed class PlacementResult
    {
        /// <summary>
        /// Stays at int.MinValue for NoAnswer, so ToString shows that value as the ret.
        /// </summary>
        public int Ret { get; private set; } = int.MinValue;

        public string Message { get; private set; } = "";

        public string CenterHost { get; private set; } = "";

        private PlacementResult()
        {
        }

        public PlacementOutcome Outcome { get; private set; }

        public int CenterPort { get; private set; }

        public static PlacementResult Placed(string host, int port)
        {
            return new PlacementResult
            {
                Outcome = PlacementOutcome.Placed,
                Ret = 0,
                CenterHost = host ?? "",
                CenterPort = port,
            };
        }

        public static PlacementResult NoAnswer(string why)
        {
            return new PlacementResult { Outcome = PlacementOutcome.NoAnswer, Message = why ?? "" };
        }

        public static PlacementResult Refused(int ret, string message)
        {
            return new PlacementResult { Outcome = PlacementOutcome.Refused, Ret = ret, Message = message ?? "" };
        }

        /// <summary>
        /// Refused(5, "full") prints "Refused ret 5 (full)", and Placed("h", 80) prints "Placed
        /// h:80". An empty message drops the parentheses.
        /// </summary>
        public override string ToString()
        {
            return Outcome + (Outcome == PlacementOutcome.Placed
                ? " " + CenterHost + ":" + CenterPort.ToString(CultureInfo.InvariantCulture)
                : " ret " + Ret.ToString(CultureInfo.InvariantCulture)
                + (Message.Length > 0 ? " (" + Message + ")" : ""));
        }
    }
}
