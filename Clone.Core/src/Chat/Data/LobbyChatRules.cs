/*
 * Platform-neutral helpers for the lobby chat panel. ItemText picks the one-line text for a
 * message by its type, and StripLines selects the newest displayable world messages. Neither keeps
 * state or changes its inputs.
 */
using System;
using System.Collections.Generic;
using Clone.Core.Chat.Messages;

namespace Clone.Core.Chat.Data {
    /// <summary>主页聊天面板的平台无关规则。</summary>
    public static class LobbyChatRules {
        /// <summary>一条聊天消息在面板列表里显示的文本；不支持的类型显示提示文本。
        /// <paramref name="translate"/> = host 的 Translate（或恒等函数，让调用方自己管翻译）。</summary>
        public static string ItemText(Chat_EChatMsgType msgType, string chatContent, Func<string, string> translate) {
            switch (msgType) {
                case Chat_EChatMsgType.Emoji:
                // Emoji text is returned as it is and is not passed through translate.
                case Chat_EChatMsgType.FeeEmoji:    return "(Emoji)";
                case Chat_EChatMsgType.Voice:       return translate("(语音消息)");
                case Chat_EChatMsgType.Word:        return chatContent;
                // If chatContent cannot be parsed, or it has no chatContentStr, an empty string is
                // shown.
                case Chat_EChatMsgType.FlauntShare: return ChatTxtPicShareParams.FromString(chatContent)?.chatContentStr ?? "";   // 只取 chatContentStr 显示
                case Chat_EChatMsgType.Redpack:     return translate("发送了钱袋");
                default:                            return translate("当前版本不支持查看此消息");
            }
        }

        /// <summary>从世界聊天缓存里取最新的 <paramref name="itemCount"/> 条，跳过 AwardBroadcast 类型的行。
        /// 返回「按老到新顺序」的副本，不改动传入的缓存。</summary>
        public static List<ChatMsgStruct> StripLines(IList<ChatMsgStruct> worldChatList, int itemCount) {
            var src = new List<ChatMsgStruct>();
            // Walks from the end, so the list is taken to be ordered old to new. It stops once
            // itemCount rows are kept, and an itemCount of 0 or less yields an empty list.
            for (int i = worldChatList.Count - 1; i >= 0 && src.Count < itemCount; --i) {
                var msg = worldChatList[i];
                if (msg.msgType != Chat_EChatMsgType.AwardBroadcast) src.Add(msg);
            }
            // Example: [A, B(award), C, D] with itemCount 2 collects D and then C, and reversing
            // gives C, D.
            src.Reverse();
            return src;
        }
    }
}
