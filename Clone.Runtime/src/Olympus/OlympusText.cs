using System.Collections.Generic;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// The game-text table of SlotGame.lua (Get_Slot_Text) plus the fixed
    /// max-bet confirm and VIP speed-lock strings.  An unknown id gives "".
    /// </summary>
    public static class OlympusText
    {
        private static readonly Dictionary<int, string> SlotGameText = new Dictionary<int, string>
        {
            { 5, "قم بأيقاف اللعب أولا قبل تنفيذ الامر" },
            { 6, "انقر مطولاً على [spin] \nللاوتوماتيك" },
            { 7, "انقر على [spin] \nلبدأ اللعب " },
            { 8, "أنتهت اللعبة- اللعب بسرعة" },
            { 9, "حظ سعيد " },
            { 10, "فلوس كتير فى طريقها ليك" },
            { 11, "طريقك مليان بالجوايز" },
        };

        /// <summary>
        /// Unknown ids return an empty string, never null.
        /// </summary>
        public static string Slot(int id)
        {
            string text;
            return SlotGameText.TryGetValue(id, out text) ? text : "";
        }

        public const string MaxBetConfirm =
            "هل تريد بالفعل أستخدام أكبر رهان ؟";

        /// <summary>
        /// {1} and {2} are placeholders filled by the caller.
        /// </summary>
        public const string VipSpeedLocked =
            "أرتقي لمستوى في آى بي{1} لالغاء قفل{2}سرعة مضاعفة";
    }
}
