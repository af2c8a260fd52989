using Clone.Core.App.Backend;
using Clone.Core.Chat.Messages;
using Clone.Core.Chat.Wire;
using Xunit;

namespace Clone.Tests.Chat
{
    public class ChatWireTests
    {
        /// <summary>
        /// This one key serves for both signing and the cipher. The wrong-key check uses Md5Hex of
        /// another word instead.
        /// </summary>
        const string Key = "0cc175b9c0f1b6a831c399e269772661";

        /// <summary>Signs, encodes and (above id 255) enciphers as the client sends; reads back as it receives.</summary>
        static T RoundTrip<T>(T msg) where T : ChatMessage, new()
        {
            msg.msg_sn = 9;
            msg.BuildMsgSign(Key);
            string line = ChatWire.CaesarEncrypt(msg.EncodeToString(), Key);
            // The message id can be read from the enciphered line without deciphering it.
            Assert.Equal(msg.msg_id, ChatWire.ExportMsgId(line));
            var back = new T();
            // Trailing newlines are trimmed from the deciphered line before decoding.
            Assert.True(back.DecodeFromString(ChatWire.CaesarDecrypt(line, Key).TrimEnd('\n')));
            // The JSON forms are compared, so every field, nested ones included, must come back
            // equal.
            Assert.Equal(Json.Serialize(msg.EncodeToJson()), Json.Serialize(back.EncodeToJson()));
            Assert.Equal(9, back.msg_sn);
            Assert.True(back.VerifyMsgSign(Key));
            Assert.False(back.VerifyMsgSign(ChatWire.Md5Hex("other")));
            return back;
        }

        [Fact]
        public void MessagesWithTextAndNestedFieldsComeBackEqualAndSigned()
        {
            var notice = RoundTrip(new Chat_SC_Channel_Notice { channel_id = 7, content = "公告 \"今晚\" 🎉\tend" });
            Assert.Equal("公告 \"今晚\" 🎉\tend", notice.content);

            var chat = new Chat_SC_NoticeChat_Msg();
            chat.data.chat_content = "Hello 世界 😀";
            chat.data.chat_channel = Chat_EChatChannel.World;
            chat.data.speaker.user_id = 1001;
            chat.data.speaker.nick_name = "玩家😀";
            chat.data.speaker.JQ = 1L << 40;
            chat.data.receiver.user_id = 1002;
            var back = RoundTrip(chat);
            Assert.Equal("玩家😀", back.data.speaker.nick_name);
            Assert.Equal(1L << 40, back.data.speaker.JQ);

            // A changed field no longer matches its signature.
            string tampered = chat.EncodeToString().Replace("1001", "1003");
            var forged = new Chat_SC_NoticeChat_Msg();
            Assert.True(forged.DecodeFromString(tampered));
            Assert.False(forged.VerifyMsgSign(Key));
        }

        [Fact]
        public void TooLongTextIsCutToItsFieldLimitWithoutSplittingACharacter()
        {
            // This is 255 letters and two emoji of two UTF-16 units each. The cut keeps one emoji
            // whole rather than leaving half a surrogate pair.
            var cmd = new Chat_SendChatCmd { chat_content = new string('a', 255) + "😀😀" };
            cmd.VerifyFieldLength();
            Assert.Equal(new string('a', 255) + "😀", cmd.chat_content);
        }
    }
}
