using System;
using Clone.Core.App.Backend;

namespace Clone.Core.Chat.Wire
{
    /// <summary>
    /// Base of every chat message and of the records nested in them. On the wire a message is one
    /// line of JSON, <c>{"msg_id":id,"msg_sn":sn,"msg_sign":sign,"data":{fields}}</c> and a '\n';
    /// the id comes first so it can be read before the line is deciphered.
    /// </summary>
    public abstract class ChatMessage
    {
        /// <summary>The sender's running number, checked by the receiver to be one more each time.</summary>
        public long msg_sn;

        /// <summary>MD5 of the id, the number, the field JSON and the sender's key; empty before the key exchange.</summary>
        public string msg_sign = "";

        public abstract int msg_id { get; }
        public abstract string GetMsgName();
        public abstract ChatField[] Fields { get; }

        protected internal abstract void WriteFields(JsonObject o);
        protected internal abstract void ReadFields(JsonObject j);
        protected internal abstract void VerifyLengths();

        public JsonObject EncodeToJson()
        {
            var o = new JsonObject();
            WriteFields(o);
            return o;
        }

        public void DecodeFromJson(JsonObject j)
        {
            ReadFields(j);
        }

        /// <summary>Cuts every text and list to the length its field table allows.</summary>
        public void VerifyFieldLength()
        {
            VerifyLengths();
        }

        /// <summary>Signs the message as it will be sent, so the fields are cut first.</summary>
        public void BuildMsgSign(string key)
        {
            VerifyFieldLength();
            msg_sign = SignOf(key);
        }

        /// <summary>True when the signature matches the one this key gives (the receiving end's check).</summary>
        public bool VerifyMsgSign(string key)
        {
            return !string.IsNullOrEmpty(msg_sign) && msg_sign == SignOf(key);
        }

        string SignOf(string key)
        {
            return ChatWire.Md5Hex(msg_id + ":" + msg_sn + ":" + Json.Serialize(EncodeToJson()) + ":" + key);
        }

        public string EncodeToString()
        {
            VerifyFieldLength();
            var o = new JsonObject()
                .Add("msg_id", msg_id)
                .Add("msg_sn", msg_sn)
                .Add("msg_sign", msg_sign)
                .Add("data", EncodeToJson());
            return Json.Serialize(o) + "\n";
        }

        /// <summary>False for text that is not this message's JSON line.</summary>
        public bool DecodeFromString(string text)
        {
            try
            {
                var o = ChatJsonReader.Parse(text) as JsonObject;
                if (o == null || !o.TryGet("msg_id", out object id) || ChatCodec.ToInt(id) != msg_id) return false;
                if (o.TryGet("msg_sn", out object sn) && sn != null) msg_sn = ChatCodec.ToLong(sn);
                if (o.TryGet("msg_sign", out object sign) && sign != null) msg_sign = ChatCodec.ToStr(sign);
                if (o.TryGet("data", out object data) && data != null) DecodeFromJson(ChatCodec.AsObject(data, "data"));
                return true;
            }
            catch (Exception ex) when (ex is ChatFormatException || ex is FormatException || ex is OverflowException)
            {
                return false;
            }
        }
    }
}
