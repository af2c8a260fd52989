/*
 * One cell of the avatar picker grid. The window assigns it a row index through
 * OnUpdateViewsHolder, and the cell shows the matching preset icon and a tick when that index is
 * the window's selection. A click hands the index back to the window's OnIconImgClick. Index -1
 * marks the upload cell, which shows a fixed picture and a free-use or diamond price badge instead
 * of a preset icon.
 */
namespace Clone.Runtime.Windows;

using Clone.Runtime.Lobby;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>One icon cell in the avatar picker — icon picture, "selected" tick, and the
/// free/diamond price badge on the upload cell.</summary>
[PortOf("ChangeUserIconItem.lua")]
[RequireComponent(typeof(LuaHost))]
public class ChangeUserIconItem : MonoBehaviour, IClickHandler
{
    /// <summary>
    /// Row index of the upload cell; preset cells use 0 and up.
    /// </summary>
    public const int ChooseImageIndex = -1;

    private GameObject mGoCheck;
    private GameObject mUnCheckImage;
    private GameObject mDiamondPriceGp;
    private GameObject mVipFreeGp;

    private RawImage mRawImg;
    private DiamondTextComponent mDiamondPriceText;
    private RTLTextMeshPro mVipFreeText;

    private ChangeUserIconWindow mWindow;
    private int mIconIndex;
    private bool mInit;

    public int IconIndex => mIconIndex;

    /// <summary>
    /// Looks up the child objects by name through LuaHost, once per cell.
    /// </summary>
    private void Init()
    {
        if (mInit) return;
        mInit = true;

        var host = LuaHost.Of(this);
        mGoCheck        = host.Go("goCheck");
        mRawImg         = host.Obj<RawImage>("rawImg");
        mUnCheckImage   = host.Go("unCheckImage");
        mDiamondPriceGp = host.Go("diamondPriceGp");
        mDiamondPriceText = host.Port<DiamondTextComponent>("diamondPriceText");
        mVipFreeGp      = host.Go("vipFreeGp");
        mVipFreeText    = host.Obj<RTLTextMeshPro>("vipFreeText");
    }

    /// <summary>
    /// Renames the object so that its click arrives as "BtnImg", which OnButtonClick matches.
    /// </summary>
    private void Start() => gameObject.name = "BtnImg";

    public void OnButtonClick(string clicked, LuaHost target)
    {
        if (clicked == "BtnImg") { BtnImg(); return; }

        Toast.NotInCloneYet(clicked);
    }

    /// <summary>Forwards to the window. The window records the selection but only
    /// commits it (UserProfileData.SendUpdateUserProfile) on BtnConfirm.</summary>
    public void BtnImg()
    {
        // Uses the window from the last list fill, and falls back to looking it up by name.
        var win = mWindow != null ? mWindow : ChangeUserIconWindow.Find();
        if (win is null) return;

        win.OnIconImgClick(mIconIndex);
    }

    public void OnUpdateViewsHolder(ChangeUserIconWindow window, int itemIndex)
    {
        mWindow = window;
        SetIconIndex(itemIndex);
    }

    private void SetIconIndex(int icon)
    {
        Init();
        mIconIndex = icon;
        RefreshState();

        mUnCheckImage?.SetActive(icon != ChooseImageIndex);

        if (icon == ChooseImageIndex)
        {
            SetImageTexture(WindowRegistry.FindUserIcon("img_avatar_bottom"));
            SetFreeNumOrDiamondInfo(true);
            return;
        }

        // A preset row index is mapped to an image id through the window's preset order; without a
        // window the index is used as the id.
        int icon1 = mWindow != null ? mWindow.ChangeIndexToImgID(icon) : icon;

        SetImageTexture(WindowRegistry.FindUserIcon("img_icon_" + icon1));
        SetFreeNumOrDiamondInfo(false);
    }

    private void SetImageTexture(Texture2D texture)
    {
        if (texture == null || mRawImg == null) return;
        mRawImg.texture = texture;
    }

    public void RefreshState()
    {
        Init();

        var win = mWindow != null ? mWindow : ChangeUserIconWindow.Find();
        // A null selection never matches, so no tick shows until something is selected.
        mGoCheck?.SetActive(win != null && win.GetSelectIndex() == mIconIndex);
    }

    private void SetFreeNumOrDiamondInfo(bool isChooseImage)
    {
        // Both badges are hidden first, so a reused preset cell never keeps a badge.
        mDiamondPriceGp?.SetActive(false);
        mVipFreeGp?.SetActive(false);

        if (!isChooseImage || CloneApp.Session == null)
            return;

        // Free updates show no badge at all.
        if (UserProfileData.CanUpdateSelfIconUrlFree)
            return;

        int freeNum = UserProfileData.VipAvatarFreeUseNum;
        // A negative free-use count shows its negation, so -2 is displayed as 2 free uses.
        if (freeNum < 0)
        {
            if (mVipFreeText != null)
                mVipFreeText.text = Lang.Tr("免费：{1}次", -freeNum);
            mVipFreeGp?.SetActive(true);
            return;
        }

        long? price = UserProfileData.AvatarSelfPrice;
        // With no known price the diamond badge stays hidden.
        if (price == null)
            return;

        mDiamondPriceText?.SetNum(price.Value, false);
        mDiamondPriceGp?.SetActive(true);
    }
}
