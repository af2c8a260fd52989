using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Login;

/// <summary>
/// Port of LogoItem.lua. The clone always shows the PC logo.
/// </summary>
[PortOf("LogoItem.lua")]
[RequireComponent(typeof(LuaHost))]
public class LogoItem : MonoBehaviour
{
    private const bool IsWindowsOrMobile = true;

    private void Start()
    {
        var host = GetComponent<LuaHost>();
        var logoImg = host.Obj<Image>("logoImg");
        if (logoImg == null)
        {
            return;
        }

        // A missing pcLogo sprite sets the image's sprite to null.
        logoImg.sprite = host.Obj<Sprite>("pcLogo");
    }
}
