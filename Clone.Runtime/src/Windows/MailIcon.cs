using Clone.Core.App.Mail;
using Newtonsoft.Json.Linq;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>MailIcon.lua</c> — the emoji badge next to a mailbox entry, loaded
    /// by name from the prefab's own <c>Param</c> table. The pick rule is
    /// <c>Clone.Core.App.Mail.MailIconPick</c>.
    /// </summary>
    [PortOf("MailIcon.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class MailIcon : MonoBehaviour
    {
        Sprite Param(string name) => LuaHost.Of(this).Get(name)?.obj as Sprite;

        public void LoadMailIcon(JObject data)
        {
            var image = LuaHost.Of(this).Obj<Image>("image");
            if (image == null) return;

            long.TryParse((string)data["sendUserId"], NumberStyles.Integer,
                CultureInfo.InvariantCulture, out long uid);
            var pick = MailSenders.IconFor(uid, (int)data["awardStatus"],
                (string)data["awardIds"]);
            // The sprite is looked up by the pick kind's enum name, so each kind needs a Param
            // entry of that exact name.
            var sprite = Param(pick.Kind.ToString());

            // A positive scale replaces the badge's scale; without one the existing transform
            // scale is kept.
            if (pick.Scale > 0f && sprite != null)
            {
                image.sprite = sprite;
                image.SetNativeSize();
                transform.localScale = new Vector3(pick.Scale, pick.Scale, 1f);
                return;
            }
            if (sprite != null) image.sprite = sprite;
            // Native size is applied even when no sprite is found, sizing whatever sprite the
            // image already had.
            image.SetNativeSize();
        }
    }
}
