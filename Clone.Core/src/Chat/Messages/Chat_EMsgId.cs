namespace Clone.Core.Chat.Messages
{
    /// <summary>
    /// The ids the chat client tests a received message against. Ints rather than an enum, since
    /// msg_id is an int; each is the MsgID of its message class, so the two cannot drift apart.
    /// </summary>
    public static class Chat_EMsgId
    {
        public const int SCHeartBeatPong = Chat_SC_HeartBeat_Pong.MsgID;
        public const int SCExchangeSecretKey = Chat_SC_ExchangeSecretKey_Msg.MsgID;
    }
}
