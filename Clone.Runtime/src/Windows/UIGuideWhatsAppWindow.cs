/*
 * Shows a WhatsApp guide image fetched with CdnImage and, on the jump button, calls
 * GuidePopData.WhatsAppJump. Start records in LastLoad why the image did or did not appear:
 * "no-config" when the feature is off, "no-image" when the texture or RawImage is missing, and
 * "loaded" when the image was placed at native size.
 */
using Clone.Runtime.Lobby;
using UnityEngine;

namespace Clone.Runtime.Windows{
[PortOf("UIGuideWhatsAppWindow.lua")]
[RequireComponent(typeof(LuaHost))]
public class UIGuideWhatsAppWindow : MonoBehaviour, IWindowEvents, IClickHandler
{
  public const string WindowName = "UIGuideWhatsAppWindow";
  public string LastLoad { get; private set; } = "";

  public void BeforeShow() { }
  public void OnShow() { }
  public void BeforeHide() { }
  public void OnHide() { }

  private void Start()
  {
    UnityEngine.GameObject loaderGo = LuaHost.Of(this).Go("imgLoader");
    UnityEngine.UI.RawImage loader = loaderGo != null ? loaderGo.GetComponent<UnityEngine.UI.RawImage>() : null;
    // LoadResult checks the config and makes a first load; the texture is loaded again below so it
    // can be assigned.
    this.LastLoad = UIGuideWhatsAppWindow.LoadResult(GuidePopData.WhatsAppIsOpen, GuidePopData.WhatsAppImgUrl);
    if (this.LastLoad != "loaded") return;
    UnityEngine.Texture2D tex = CdnImage.Load(GuidePopData.WhatsAppImgUrl);
    if (loader == null || tex == null) { this.LastLoad = "no-image"; return; }
    loader.texture = tex;
    loader.SetNativeSize();
    this.LastLoad = "loaded";
  }

  /// <summary>
  /// Returns "no-config" when configIsOpen is false, without loading the URL. Otherwise the result
  /// depends only on whether CdnImage.Load returns a texture.
  /// </summary>
  public static string LoadResult(bool configIsOpen, string url) =>
    !configIsOpen ? "no-config" : (CdnImage.Load(url) == null ? "no-image" : "loaded");

  public void OnButtonClick(string clicked, LuaHost target)
  {
    if (clicked == "OnJumpClick") this.OnJumpClick();
    else Toast.NotInCloneYet(clicked);
  }
  private void OnJumpClick()
  {
    GuidePopData.WhatsAppJump();
    Toast.NotInCloneYet("110 WhatsApp link (opens a web page, never opened)");
  }
}
}
