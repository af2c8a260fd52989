namespace Clone.Core.Chat.Wire
{
    /// <summary>
    /// One field of a chat message as its table lists it: the one-letter wire key, the C# name, the
    /// kind, the type name, the array count, the longest text allowed and the flag (3 marks text that
    /// travels as Base64).
    /// </summary>
    public sealed class ChatField
    {
        public readonly string Key;
        public readonly string Name;
        public readonly ChatFieldKind Kind;
        public readonly string Type;
        public readonly int Count;
        public readonly int MaxLen;
        public readonly int Flag;

        public ChatField(string key, string name, ChatFieldKind kind, string type, int count = 1, int maxLen = 0, int flag = 0)
        {
            Key = key;
            Name = name;
            Kind = kind;
            Type = type;
            Count = count;
            MaxLen = maxLen;
            Flag = flag;
        }
    }
}
