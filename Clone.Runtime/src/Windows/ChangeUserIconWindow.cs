namespace Clone.Runtime.Windows;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.Account;
using TMPro;
using UnityEngine;

/// <summary>The avatar picker: a grid of preset icons plus, for a live login, a cell for
/// uploading an own photo.</summary>
[PortOf("ChangeUserIconWindow.lua")]
[RequireComponent(typeof(LuaHost))]
public class ChangeUserIconWindow : MonoBehaviour, IWindowEvents, IClickHandler
{
    public const string WindowName = "ChangeUserIconWindow";

    /// <summary>
    /// Display order of preset icons; the cell index maps to an image ID through this list.
    /// </summary>
    public static readonly int[] PresetIconIndex =
    {
        0, 2, 4, 8, 10, 23, 25,
        1, 3, 5,  11, 21, 24, 26,
        9, 28, 29, 30, 27,
        7, 6, 12, 22,
        13, 14, 15, 16, 20, 17, 18, 19, 31, 32, 33, 34,
    };

    public const int RowNum = 4;

    public const float SelectLockSeconds = 1f;

    public const float GroupPaddingTop = 11f;
    public const float GroupPaddingRight = 6f;

    private readonly List<int> mIconIndex = new List<int>(PresetIconIndex);

    private CloneListView mOsa;
    private int? mSelectIndex;
    private int? mOldSelectIndex;
    private bool mLockBtnSelect;
    /// <summary>
    /// -1 forces the first OnShow to fill the list.
    /// </summary>
    private int mOldCount = -1;

    private CloneListView Osa
    {
        get
        {
            if (mOsa == null)
                mOsa = LuaHost.Of(this).Go("osa")?.GetComponent<CloneListView>();
            return mOsa;
        }
    }

    public static ChangeUserIconWindow Find() =>
        WindowSystem.Current?.Find(WindowName)?.GetComponent<ChangeUserIconWindow>();

    public int? GetSelectIndex() => mSelectIndex;

    /// <summary>Repaints every visible cell's tick.</summary>
    private void RefreshIcons()
    {
        if (Osa == null) return;

        foreach (var go in Osa.Items)
            go?.GetComponent<ChangeUserIconItem>()?.RefreshState();
    }

    public void BeforeShow() { }

    public void OnShow()
    {
        // The list is rebuilt only when the cell count changed; otherwise it keeps its
        // position and just repaints the ticks.
        mLockBtnSelect = false;
        // A non-numeric avatar URL, such as an uploaded photo, leaves no cell selected.
        mSelectIndex = null;

        if (int.TryParse(UserProfileData.AvatarUrl, NumberStyles.Integer,
                         CultureInfo.InvariantCulture, out int iconUrl))
            mSelectIndex = ChangeImgIDToIndex(iconUrl);

        mOldSelectIndex = mSelectIndex;

        // Cell count includes the upload tile, which takes list slot 0.
        int count = mIconIndex.Count + GetAddCount();

        if (mOldCount != count && Osa != null)
        {
            int add = GetAddCount();

            // Slots are shifted by the add count, so with the upload tile slot 0 gets index -1,
            // the upload cell.
            Osa.Fill(count, (go, i) =>
                go.GetComponent<ChangeUserIconItem>()?.OnUpdateViewsHolder(this, i - add));

            LayoutCellGroups(Osa);

            mOldCount = count;
        }

        RefreshIcons();
    }

    /// <summary>Places the cells in rows of up to four, right-aligned in the viewport, and
    /// sizes the content to fit them.</summary>
    private static void LayoutCellGroups(CloneListView lv)
    {
        if (lv == null || lv.Count == 0 || lv.content == null) return;

        var c0   = (RectTransform)lv.Items[0].transform;
        float cw  = c0.sizeDelta.x;
        float ch  = c0.sizeDelta.y;
        float gSp = lv.groupSpacing >= 0f ? lv.groupSpacing : lv.spacing;
        int  mcpg = lv.maxCellsPerGroup > 0 ? lv.maxCellsPerGroup : 4;
        // Rows never hold more than four cells, whatever the list allows.
        if (mcpg > 4) mcpg = 4;

        // Viewport width minus the right padding and the row's width.
        float vw = lv.viewport != null
            ? lv.viewport.rect.width
            : ((RectTransform)lv.transform).rect.width;
        float groupsW = mcpg * cw + (mcpg - 1) * gSp;
        // The fixed 6 matches GroupPaddingRight.
        float x0      = vw - lv.padRight - 6f - groupsW;
        float stepY   = GroupPaddingTop + ch;

        for (int i = 0; i < lv.Count; i++)
        {
            int grp = i / mcpg, ord = i % mcpg;
            ((RectTransform)lv.Items[i].transform).anchoredPosition =
                new Vector2(x0 + ord * (cw + gSp), -(lv.padTop + grp * (stepY + lv.spacing) + GroupPaddingTop));
        }

        // Row count rounded up, e.g. 36 cells at 4 per row gives 9.
        int groups = (lv.Count + mcpg - 1) / mcpg;
        lv.content.sizeDelta = new Vector2(lv.content.sizeDelta.x,
            lv.padTop + lv.padBottom + groups * stepY + (groups - 1) * lv.spacing);
    }

    public void BeforeHide() { }

    public void OnHide() { }

    /// <summary>One extra cell, the "upload your own photo" tile, while
    /// <see cref="UploadCellVisible"/>.</summary>
    public int GetAddCount() => UploadCellVisible ? 1 : 0;

    // Hidden after the server rejects an upload; reset when the player session changes.
    private static bool       sUploadHidden;
    private static SessionInfo sUploadSession;

    /// <summary>
    /// Whether the "upload your own photo" cell shows: a live login that can pick a file and
    /// has not had the cell hidden in this session.
    /// </summary>
    public static bool UploadCellVisible
    {
        get
        {
            // A new session object clears the hidden flag; this getter runs the reset.
            if (!ReferenceEquals(sUploadSession, CloneApp.Session))
            {
                sUploadSession = CloneApp.Session;
                sUploadHidden = false;
            }
            return CloneApp.IsLive && ChangeUserIconUpload.CanPick && !sUploadHidden;
        }
    }

    public int ChangeIndexToImgID(int selectIndex) => GetIconIndex(selectIndex);

    private int GetIconIndex(int index)
    {
        // Out-of-range indices map to image 0.
        if (index < 0 || index >= mIconIndex.Count)
            return 0;
        return mIconIndex[index];
    }

    private int GetImgIndexByImgID(int imgID)
    {
        for (int i = 0; i < mIconIndex.Count; ++i)
        {
            if (GetIconIndex(i) == imgID)
                return i;
        }
        // An ID not in the preset list comes back as is, used as a cell index.
        return imgID;
    }

    private int ChangeImgIDToIndex(int imgID)
    {
        int imgIndex = GetImgIndexByImgID(imgID);
        return imgIndex;
    }

    public void OnButtonClick(string clicked, LuaHost target)
    {
        if (clicked == "BtnConfirm") { BtnConfirm(); return; }

        Toast.NotInCloneYet(clicked);
    }

    private void BtnConfirm()
    {
        // Commits only a changed, non-null selection; closing always happens.
        if (mSelectIndex != mOldSelectIndex && mSelectIndex != null)
        {
            UserProfileData.SendUpdateUserProfile(
                iconUrl: ChangeIndexToImgID(mSelectIndex.Value).ToString(CultureInfo.InvariantCulture));
        }

        GetComponent<WindowHost>()?.Hide();
    }

    /// <summary>The upload cell: free, VIP-free, or paid in diamonds after a confirm.</summary>
    public void BtnSelect()
    {
        if (UserProfileData.CanUpdateSelfIconUrlFree)
        {
            ChangeHeadIcon();
            return;
        }

        if (UserProfileData.CheckAvatarIsVipFree())
        {
            ChangeHeadIcon();
            return;
        }

        long? price = UserProfileData.AvatarSelfPrice;
        if (price == null)
            return;

        // Too few diamonds routes to the shop alert instead of the confirm.
        if (UserProfileData.Diamond < price.Value)
        {
            UnEnoughDiamond();
        }
        else
        {
            WindowApi.ShowAlert(Lang.Tr("是否要花费{1}钻石更换？", price.Value),
                                null, ChangeHeadIcon, () => { });
        }
    }

    /// <summary>
    /// Opens the file chooser and uploads the picked picture; a second press within
    /// <see cref="SelectLockSeconds"/> is ignored.
    /// </summary>
    private void ChangeHeadIcon()
    {
        if (mLockBtnSelect)
            return;

        mLockBtnSelect = true;
        // The lock is released after SelectLockSeconds, whatever the upload outcome.
        StartCoroutine(Unlock());   // a double-clicked Yes must not fire twice

        // AFTER the lock, so a second press inside the window still hits it.
        if (!CloneApp.IsLive || !ChangeUserIconUpload.CanPick)
        {
            Toast.NotInCloneYet("avatar upload (WindowsUtil.GetWindowsFile + UploadSystem)");
            return;
        }
        StartCoroutine(UploadPhoto());
    }

    /// <summary>
    /// Picks, encodes and posts the picture one frame after the press, then sets the
    /// uploaded image as the icon.
    /// </summary>
    private IEnumerator UploadPhoto()
    {
        // Waits one frame so the native dialog opens outside the press handling.
        yield return null;

        string path = ChangeUserIconUpload.PickFile();
        if (string.IsNullOrEmpty(path))
        {
            Debug.LogWarning("[Clone avatar] no picture picked (lua/ChangeUserIconWindow.lua:184 Util.LogError)");
            yield break;
        }

        byte[] jpeg = ChangeUserIconUpload.EncodeJpeg(path);
        if (jpeg == null)
        {
            WindowApi.ShowTips(Lang.Tr("上传失败"), 2f);
            yield break;
        }

        AvatarUploadResult result = null;
        yield return ChangeUserIconUpload.Post(jpeg, r => result = r);

        // Unity's null check: a destroyed picker compares equal to null.
        if (this == null) yield break;                   // the picker was dismissed mid-upload
        if (result != null && result.Outcome.Silent) yield break;

        if (result == null || !result.Ok)
        {
            bool transport = result == null || result.TransportFailed;

            // A server rejection that hides the cell rebuilds the list; mOldCount -1 forces the
            // refill.
            if (!transport && result.Outcome.HideUploadCell)
            {
                sUploadHidden = true;
                mOldCount = -1;
                OnShow();
            }

            // An empty server message falls back to the generic failure tip.
            if (transport || result.Outcome.HideUploadCell || result.Outcome.Message.Length == 0)
            {
                WindowApi.ShowTips(Lang.Tr("上传失败"), 2f);
            }
            else
            {
                WindowApi.ShowAlert(result.Outcome.Message, null, null, null);
            }

            yield break;
        }

        double now = CloneApp.Clock.Now;

        // The icon URL is built from the returned file URL and the current clock time.
        UserProfileData.SendUpdateUserProfile(
            iconUrl: AvatarUpload.IconUrl(result.FileUrl, now));

        GetComponent<WindowHost>()?.Hide();
    }

    private IEnumerator Unlock()
    {
        yield return new WaitForSeconds(SelectLockSeconds);
        mLockBtnSelect = false;
    }

    /// <summary>Reached through the ChangeUserIconItem forward.</summary>
    public void OnIconImgClick(int iconIndex)
    {
        if (iconIndex == ChangeUserIconItem.ChooseImageIndex)
        {
            BtnSelect();
            return;
        }

        // Only records the choice; BtnConfirm commits it.
        mSelectIndex = iconIndex;
        RefreshIcons();
    }

    /// <summary>Not enough diamonds: the alert's OK opens the shop.</summary>
    private void UnEnoughDiamond()
    {
        WindowApi.ShowAlert(Lang.Tr("您的钻石不足"), null,
                            Lobby.WindowLaunchers.Shop, null);
    }
}
