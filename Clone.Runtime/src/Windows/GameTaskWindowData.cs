using System;
using Clone.Core.Net.Messages;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// The phonecard activity state: the last notice, the event its holders subscribe to,
    /// and the server clock the activity countdowns run on.
    /// </summary>
    public static class GameTaskWindowData
    {
        public static event Action<PhonecardActivityNoticeDef> PhoneCardActivityNotice;

        /// <summary>The port's GameTaskWindowData.OnRecvPhonecardActivityNotice: store the
        /// notice.</summary>
        public static void OnRecvPhonecardActivityNotice(PhonecardActivityNoticeDef msg)
        {
            // Only stores the notice; subscribers hear of it only through
            // RaisePhoneCardActivityNotice.
            ActivityData = msg;
        }

        /// <summary>
        /// No-op when nothing is subscribed.
        /// </summary>
        public static void RaisePhoneCardActivityNotice(PhonecardActivityNoticeDef msg)
            => PhoneCardActivityNotice?.Invoke(msg);

        /// <summary>GameTaskWindowData.GetServerNow(): the server clock the activity window's
        /// countdowns run on.</summary>
        public static double ServerNow() => CloneApp.Clock.Now;

        /// <summary>GameTaskWindowData.ActivityData: the last phonecard notice.
        /// Defaults to an empty message so reading it before one is delivered
        /// yields a null end_time.</summary>
        public static PhonecardActivityNoticeDef ActivityData { get; private set; } =
            new PhonecardActivityNoticeDef();
    }
}
