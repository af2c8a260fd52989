/*
 * Builds and redraws a daily rewards panel on a Unity canvas. EnsureBuilt creates the static frame
 * once: rim, background, title, close button and a stretched Dynamic container. Refresh clears
 * that container and redraws every section from the current state, which is either a fixed state
 * given to ShowState or the shared DailyRewardsData model. OnShow subscribes Refresh to the
 * model's Changed event, clears any fixed state and requests one pull; OnHide and OnDestroy remove
 * the subscription. Buttons route through Claim, which asks DailyRewardsData to claim, stores a
 * banner line for the info card, redraws and may open an award window.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.Engagement;
using Clone.Core.App.Numbers;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// The daily rewards window.
    ///
    /// Pure presentation: it rebuilds its display from the current
    /// <see cref="DailyRewardsState"/>. Every sprite here is resolved by name.
    /// </summary>
    [RequireComponent(typeof(WindowHost))]
    public class DailyRewardsWindow : MonoBehaviour, IWindowEvents
    {
        /// <summary>
        /// Name handed to the window system by Open, and checked against the registry before
        /// showing.
        /// </summary>
        public const string WindowName = "DailyRewardsWindow";

        /// <summary>
        /// fontOutline is used for the title and buttons when set; otherwise those fall back to
        /// font, which every other label uses.
        /// </summary>
        public TMP_FontAsset font;
        public TMP_FontAsset fontOutline;

        /// <summary>
        /// Panel size in layout units. Within it, the left column spans x 20 to 606 and the right
        /// column spans x 626 to 1078.
        /// </summary>
        const float PanelW = 1098f;
        const float PanelH = 623f;
        /// <summary>
        /// Info card lines longer than this many characters get a taller slot, 36 units instead of
        /// 22.
        /// </summary>
        const int InfoLineWrapChars = 74;

        /// <summary>
        /// mDynamic is the only node Refresh clears; everything else under mPanel is built once.
        /// </summary>
        RectTransform mPanel;
        RectTransform mDynamic;
        /// <summary>
        /// mBuilt makes EnsureBuilt run once. mSubscribed keeps the Changed handler from being
        /// added twice or removed when it is absent.
        /// </summary>
        bool mBuilt;
        bool mSubscribed;

        // A fixed state and banner set by ShowState; OnShow clears the state.
        DailyRewardsState mFixed;
        /// <summary>
        /// The banner survives refreshes until a claim or ShowState replaces it; ShowState with a
        /// null banner keeps the old one.
        /// </summary>
        string mBanner = "";
        Color mBannerColor = DailyRewardsUi.Gold;

        // ---- presentation entry points ---------------------------------

        /// <summary>
        /// Renders a state and an optional banner WITHOUT a server. For
        /// testing the presentation; the real window goes through
        /// OnShow/DailyRewardsData.
        /// </summary>
        public void ShowState(DailyRewardsState state, string banner = null)
        {
            // While a fixed state is set, Claim returns at once, so buttons drawn from it do
            // nothing.
            mFixed = state;
            if (banner != null) mBanner = banner;
            EnsureBuilt();
            Refresh();
        }

        public void BeforeShow()
        {
        }

        public void OnShow()
        {
            // Building first gives the Refresh below a container to draw into.
            EnsureBuilt();

            // OnShow runs on every reopen; the flag stops Refresh from being added to Changed more
            // than once.
            if (!mSubscribed)
            {
                mSubscribed = true;
                DailyRewardsData.Model.Changed += Refresh;
            }

            // OnShow is the ONLY pull. A model change (e.g. the pull's own
            // completion) must never start another one, or open -> changed ->
            // pull -> changed -> ... would never end.
            mFixed = null;
            DailyRewardsData.Pull();
            // Draws whatever the model holds right now. With no state yet, Refresh shows the
            // loading line until Changed fires.
            Refresh();
        }

        public void BeforeHide()
        {
        }

        public void OnHide()
        {
            // Once hidden, the window stops redrawing on model changes; the next OnShow subscribes
            // again.
            Unsubscribe();
        }

        void OnDestroy()
        {
            // Covers destruction while still shown, so the model's Changed event keeps no handler
            // pointing at a destroyed component.
            Unsubscribe();
        }

        void Unsubscribe()
        {
            // Returns early when not subscribed, so OnHide followed by OnDestroy removes the
            // handler only once.
            if (!mSubscribed) return;
            mSubscribed = false;
            DailyRewardsData.Model.Changed -= Refresh;
        }

        DailyRewardsState State
        {
            // A fixed state from ShowState takes precedence over the model; OnShow clears it to
            // return to live data.
            get { return mFixed != null ? mFixed : DailyRewardsData.Model.State; }
        }

        long Scale
        {
            // Without a session the scale is 1, and raw amounts go through GetDisplayJQ with that
            // scale.
            get { return CloneApp.Session == null ? 1 : CloneApp.Session.GoldScale; }
        }

        /// <summary>A gold amount exactly as every gold label shows it.</summary>
        string G(long raw)
        {
            // Also passed as a formatter into the DailyRewardsText helpers, so their amounts match
            // the labels drawn here.
            return NumberUtil.GetCommaString(NumberUtil.GetDisplayJQ(raw, Scale));
        }

        // ---- construction ----------------------------------------------

        void EnsureBuilt()
        {
            // Later calls return at once, so the static frame is created only on the first call.
            if (mBuilt) return;
            mBuilt = true;

            // Stretches this window's RectTransform to fill its parent, with no inset and unit
            // scale.
            var root = (RectTransform)transform;
            root.anchorMin = Vector2.zero;
            root.anchorMax = Vector2.one;
            root.offsetMin = Vector2.zero;
            root.offsetMax = Vector2.zero;
            root.localScale = Vector3.one;

            // The panel's anchors and pivot are centred, so it stays in the middle whatever the
            // parent size.
            mPanel = DailyRewardsUi.Node(root, "Panel", 0, 0, PanelW, PanelH);
            mPanel.anchorMin = mPanel.anchorMax = mPanel.pivot = new Vector2(0.5f, 0.5f);
            mPanel.anchoredPosition = Vector2.zero;

            // A gold rim, then the dark panel at its centre. The rim is 4px
            // wider each side so the border reads at any size.
            DailyRewardsUi.Pic(mPanel, "Edge", "xsrw_bg_list",
                -4, -4, PanelW + 8, PanelH + 8, DailyRewardsUi.Gold, true, false);
            DailyRewardsUi.Pic(mPanel, "Bg", "xsrw_bg_list",
                0, 0, PanelW, PanelH, new Color(0.05f, 0.15f, 0.19f, 1f), true, true);

            // The title uses the outline font when one is assigned.
            DailyRewardsUi.Label(mPanel, "Title", "المكافآت اليومية",
                0f, 8f, PanelW, 46f, 34f, DailyRewardsUi.Gold,
                TextAlignmentOptions.Center, fontOutline != null ? fontOutline : font);

            // Close hides through the WindowHost that RequireComponent puts on this object; the
            // null check skips hiding when no host is found.
            DailyRewardsUi.Btn(mPanel, "BtnClose", "btn_ty_close_03", null,
                1038f, 12f, 40f, 40f, 20f, font,
                () =>
            {
                var host = GetComponent<WindowHost>();
                if (host != null) host.Hide();
            });

            // Everything below is rebuilt by Refresh from the state.
            mDynamic = DailyRewardsUi.Stretch(mPanel, "Dynamic");
        }

        void Refresh()
        {
            // Returns without drawing until EnsureBuilt has created mDynamic.
            if (!mBuilt || mDynamic == null) return;
            // Every section is rebuilt from scratch on each call, so no child from a previous
            // state survives.
            DailyRewardsUi.Clear(mDynamic);

            var s = State;
            // A null state shows the loading line and a disabled state shows the unavailable line;
            // in both cases no section is drawn.
            if (s == null || !s.Enabled)
            {
                DailyRewardsUi.Label(mDynamic, "Off",
                    s == null ? "جاري التحميل..." : "المكافآت اليومية غير متاحة حاليا",
                    0f, 280f, PanelW, 40f, 26f, DailyRewardsUi.Cream,
                    TextAlignmentOptions.Center, font, true);
                return;
            }

            // Each section reads the same state and draws into mDynamic at fixed coordinates, so
            // their order only affects drawing order.
            Header(s);
            Ladder(s);
            Chests(s);
            ClaimArea(s);
            Tasks(s);
            Points(s);
            Info(s);
        }

        void Header(DailyRewardsState s)
        {
            // Position is clamped to 0..28 and the day count floored at 1 before formatting, so an
            // empty ladder still reports a total of 1.
            var pos = Mathf.Clamp(s.Position, 0, 28);
            DailyRewardsUi.Label(mDynamic, "Season",
                DailyRewardsText.SeasonHeader(s.Season, pos, Math.Max(1, s.Ladder.Count)),
                20f, 58f, 586f, 28f, 19f, DailyRewardsUi.Cream,
                TextAlignmentOptions.Center, font);
        }

        void Ladder(DailyRewardsState s)
        {
            // Mirrored for Arabic: with right-anchored columns the visual
            // order is exactly the list order. Weeks wrap into a second row
            // of the same weekdays.
            var perRow = Math.Max(1, s.WeekDays);
            for (var i = 0; i < s.Ladder.Count; i++)
            {
                var d = s.Ladder[i];
                // Columns are counted from the right. With WeekDays 7, entry 9 sits in row 1 at
                // col 7-1-2 = 4, so x = 20 + 4*86 = 364 and y = 90 + 55 = 145. A WeekDays of 0 or
                // less is treated as 1.
                var col = perRow - 1 - (i % perRow);
                var x = 20 + col * 86;
                var y = 90 + (i / perRow) * 55;

                // Claimed, next and tomorrow each get their own tint; any other state string gets
                // the dark default.
                var tint = d.State == "claimed" ? new Color(0.42f, 0.55f, 0.5f, 1f)
                    : d.State == "next" ? new Color(1f, 0.86f, 0.32f, 1f)
                    : d.State == "tomorrow" ? new Color(0.45f, 0.75f, 1f, 1f)
                    : new Color(0.24f, 0.36f, 0.4f, 1f);
                // Used for text on the next cell, whose tint is the bright yellow.
                var dark = new Color(0.25f, 0.12f, 0f);

                var cell = DailyRewardsUi.Node(mDynamic, "Day" + d.Day, x, y, 78, 50f);
                DailyRewardsUi.Pic(cell, "Bg", "xsrw_bg_jl", 0f, 0f, 78f, 50f, tint, true, false);
                DailyRewardsUi.Label(cell, "Day", string.Format("يوم {0}", d.Day),
                    36f, 1f, 39f, 16f, 12f, d.State == "next" ? dark : DailyRewardsUi.Cream,
                    TextAlignmentOptions.Right, font);

                var tag = DailyRewardsText.LadderTag(d.State);
                // LadderTag may return an empty string, in which case no tag label is drawn.
                if (tag.Length > 0)
                    DailyRewardsUi.Label(cell, "Tag", tag, 4f, 2f, 35f, 14f, 11f,
                        d.State == "claimed" ? DailyRewardsUi.Good
                        : d.State == "next" ? dark : DailyRewardsUi.Cream,
                        TextAlignmentOptions.Left, font);

                // Chest days show only the chest icon; continue skips the coin and the amount.
                if (d.Chest)
                {
                    // The chest icon is kept small and pinned near the base
                    // of the cell.
                    DailyRewardsUi.Pic(cell, "Chest",
                        d.State == "locked" ? "img_huiselibao" : "img_libao_7",
                        25f, 18f, 28f, 28f,
                        d.State == "claimed" ? DailyRewardsUi.Dim : Color.white,
                        sliced: false, raycast: false);
                    continue;
                }
                DailyRewardsUi.Pic(cell, "Coin", "props_0",
                    6f, 22f, 20f, 20f, d.State == "claimed" ? DailyRewardsUi.Dim : Color.white, false, false);
                DailyRewardsUi.Label(cell, "Amount", G(d.AwardRaw),
                    26f, 21f, 50f, 22f, 14f, d.State == "next" ? dark : Color.white,
                    TextAlignmentOptions.Left, font);
            }
        }

        void Chests(DailyRewardsState s)
        {
            // Stage chests, first from the right.
            DailyRewardsUi.Label(mDynamic, "ChestsTitle", "صناديق المراحل: يظهر المدى قبل الفتح",
                20f, 308f, 586f, 24f, 17f, DailyRewardsUi.Gold,
                TextAlignmentOptions.Center, font);

            // At most four stage chests are drawn; any further entries in the list are ignored.
            var shown = Math.Min(s.Chests.Count, 4);
            for (var i = 0; i < shown; i++)
            {
                var c = s.Chests[i];
                // Entry 0 goes in the rightmost slot. With four chests, x = 20 + 3*148.67 =
                // 466.01; with two, the first sits at 168.67.
                var x = 20 + (shown - 1 - i) * 148.67f;

                var card = DailyRewardsUi.Node(mDynamic, "Chest" + c.Day, x, 336, 140, 126f);
                // The opened state is checked first, then CanOpen; CanOpen also decides whether
                // the Open button appears.
                var tint = c.State == "opened" ? new Color(0.2f, 0.3f, 0.3f, 1f)
                    : c.CanOpen ? new Color(0.35f, 0.3f, 0.12f, 1f)
                    : new Color(0.12f, 0.26f, 0.3f, 1f);
                DailyRewardsUi.Pic(card, "Bg", "xsrw_bg_list", 0f, 0f, 140f, 126f, tint, true, false);
                DailyRewardsUi.Pic(card, "Icon", c.State == "locked" ? "img_huiselibao" : "img_libao_7",
                    92f, 6f, 40f, 40f,
                    c.State == "opened" ? DailyRewardsUi.Dim : Color.white,
                    sliced: false, raycast: false);

                DailyRewardsUi.Label(card, "Day", string.Format("اليوم {0}", c.Day),
                    4f, 14f, 86f, 24f, 16f, DailyRewardsUi.Cream, TextAlignmentOptions.Right, font);

                // Gold range - the player always sees what the chest can hold
                // BEFORE opening it.
                DailyRewardsUi.Pic(card, "Coin", "props_0", 114f, 50f, 18f, 18f, null, false, false);
                DailyRewardsUi.Label(card, "Range", G(c.MinRaw) + " - " + G(c.MaxRaw),
                    4f, 48f, 107f, 22f, 13f, DailyRewardsUi.Gold,
                    TextAlignmentOptions.Right, font);

                // The diamond range is shown only when DiamondsMax is positive; otherwise a
                // no-diamond label takes the row.
                if (c.DiamondsMax > 0)
                {
                    DailyRewardsUi.Pic(card, "Dia", "img_diamond", 114f, 71f, 18f, 18f, null, false, false);
                    DailyRewardsUi.Label(card, "DiaRange",
                        string.Format("{0} - {1}", c.DiamondsMin, c.DiamondsMax),
                        4f, 69f, 107f, 22f, 13f, new Color(0.6f, 0.9f, 1f),
                        TextAlignmentOptions.Right, font);
                }
                else
                {
                    DailyRewardsUi.Label(card, "NoDia", "بدون ماس",
                        4f, 69f, 132f, 22f, 12f, DailyRewardsUi.Dim,
                        TextAlignmentOptions.Right, font);
                }

                // Copied so that the Open lambda claims this card's day.
                var day = c.Day;
                // The bottom row shows one of four things: an Open button, the opened label, the
                // earned hint, or the locked label for any other state.
                if (c.CanOpen)
                {
                    DailyRewardsUi.Btn(card, "Open", "btn_ty_green_02", "فتح",
                        16f, 92f, 108f, 28f, 17f,
                        fontOutline != null ? fontOutline : font, () => Claim("chest", day));
                }
                else if (c.State == "opened")
                {
                    DailyRewardsUi.Label(card, "State", "تم الفتح", 0f, 94f, 140f, 24f, 15f,
                        DailyRewardsUi.Good, TextAlignmentOptions.Center, font);
                }
                else if (c.State == "earned")
                {
                    // Going fine but not there yet: say what to do, don't
                    // explain what went wrong.
                    DailyRewardsUi.Label(card, "State", "جاهز: أكمل مهمة لفتحه",
                        0f, 90f, 140f, 32f, 12f, DailyRewardsUi.Warn,
                        TextAlignmentOptions.Center, font, true);
                }
                else
                {
                    DailyRewardsUi.Label(card, "State", "مقفل", 0f, 94f, 140f, 24f, 15f,
                        DailyRewardsUi.Dim, TextAlignmentOptions.Center, font);
                }
            }
        }

        void ClaimArea(DailyRewardsState s)
        {
            // Notes stack down from 470. Each note kind advances y by its own label height, and
            // the claim button sits at the final y.
            var y = 470f;
            var dropNoted = false;

            // All claim notes, in their given order, not just the top one.
            var notes = DailyRewardsText.ClaimNotes(s);
            foreach (var n in notes)
            {
                switch (n.Kind)
                {
                    case DailyRewardsText.ClaimNoteKind.FinishTasksFirst:
                        DailyRewardsUi.Label(mDynamic, "Warn", n.Text, 20f, y, 586f, 40f, 15f,
                            DailyRewardsUi.Warn, TextAlignmentOptions.Center, fontOutline != null ? fontOutline : font, true);
                        y += 40f;
                        break;
                    case DailyRewardsText.ClaimNoteKind.SavedByTasks:
                        DailyRewardsUi.Label(mDynamic, "Saved", n.Text, 20f, y, 586f, 28f, 15f,
                            DailyRewardsUi.Good, TextAlignmentOptions.Center, font, true);
                        y += 28f;
                        break;
                    case DailyRewardsText.ClaimNoteKind.DropTo:
                        DailyRewardsUi.Label(mDynamic, "Drop", n.Text, 20f, y, 586f, 22f, 14f,
                            DailyRewardsUi.Warn, TextAlignmentOptions.Center, font);
                        y += 22f;
                        dropNoted = true;
                        break;
                }
            }
            // With the finish-tasks warning but no drop note, 22 extra units are reserved; with no
            // notes at all, only 8 are. Example: no notes and no warning gives y = 478, so the
            // button spans 478 to 542.
            if (s.WarnFinishTasksFirst && !dropNoted) y += 22f;
            else if (notes.Count == 0) y += 8f;

            // DailyDayClaim decides the button text, whether it can be pressed and whether the cap
            // limits today's pay. The button is greyed and made non-interactable when it cannot be
            // pressed.
            var dayClaim = DailyDayClaim.Of(s);
            DailyRewardsUi.Btn(mDynamic, "BtnClaim", "btn_ty_yellow_02",
                DailyRewardsText.DayButton(dayClaim),
                20f, y, 230f, 64f, 21f, fontOutline != null ? fontOutline : font,
                () => Claim("day", 0),
                dayClaim.Interactable ? (Color?)null : new Color(0.55f, 0.55f, 0.55f, 1f))
                .interactable = dayClaim.Interactable;

            // When the cap limits the claim, the pay line is drawn smaller and in the warning
            // colour.
            DailyRewardsUi.Label(mDynamic, "Today",
                DailyRewardsText.DayPayLine(dayClaim, s, G),
                262f, y + 4f, 344f, 56f, dayClaim.CapLimits ? 15f : 17f,
                dayClaim.CapLimits ? DailyRewardsUi.Warn : DailyRewardsUi.Cream,
                TextAlignmentOptions.Center, font, true);
        }

        void Tasks(DailyRewardsState s)
        {
            DailyRewardsUi.Label(mDynamic, "TasksTitle",
                string.Format("مهام اليوم   {0}/{1}", s.TasksDone, s.TasksTotal),
                626f, 58f, 452f, 28f, 20f, DailyRewardsUi.Cream, TextAlignmentOptions.Center, font);

            // Three stacked rows on the right. A task row is [fill sprite] +
            // [track sprite] + [award coin + number] + [claim/complete button].
            var shown = Math.Min(s.Tasks.Count, 3);
            // Only the first three tasks get rows, 72 units apart starting at y 90.
            for (var i = 0; i < shown; i++)
            {
                var t = s.Tasks[i];
                var y = 90 + i * 72;

                var row = DailyRewardsUi.Node(mDynamic, "Task" + t.TaskId, 626f, y, 452f, 66f);
                DailyRewardsUi.Pic(row, "Bg", "xsrw_bg_list", 0f, 0f, 452f, 66f,
                    new Color(0.12f, 0.27f, 0.31f, 1f), true, false);

                DailyRewardsUi.Label(row, "Content", t.Content, 128f, 2f, 312f, 24f, 15f,
                    DailyRewardsUi.Cream, TextAlignmentOptions.Right, font);
                // The number is THIS task's own, never a shared list number.
                DailyRewardsUi.Label(row, "Points", string.Format("+{0} نقطة", t.Points),
                    128f, 25f, 312f, 16f, 11f, new Color(0.7f, 0.9f, 1f), TextAlignmentOptions.Right, font);

                // Progress rail: a gilded fill sliding over a dark track.
                var fill = t.Target > 0 ? Mathf.Clamp01((float)t.Progress / t.Target) : 0f;
                DailyRewardsUi.Pic(row, "SliderBg", "xsrw_bg_jd", 210f, 46f, 230f, 12f, Color.white, true, false);
                // Fill is Progress/Target clamped to 0..1, or 0 when Target is 0 or less. Progress
                // 3 of 4 gives 0.75: width 172.5, starting at 440 - 172.5 = 267.5 and ending at
                // the track's right edge, 440. Fills of 2% or less are not drawn.
                if (fill > 0.02f)
                    DailyRewardsUi.Pic(row, "SliderFill", "xsrw_img_jd",
                        440f - 230f * fill, 46f, 230f * fill, 12f, Color.white, true, false);   // anchored right, grows leftwards
                // Progress text comes from DailyRewardsText, using the same gold formatting as the
                // labels here.
                DailyRewardsUi.Label(row, "Progress", DailyRewardsText.TaskProgress(t, G),
                    104f, 40f, 102f, 22f, 12f, Color.white, TextAlignmentOptions.Right, font);

                DailyRewardsUi.Pic(row, "Coin", "props_0", 6f, 6f, 20f, 20f, null, false, false);
                DailyRewardsUi.Label(row, "Award", G(t.AwardRaw),
                    28f, 5f, 96f, 22f, 14f, DailyRewardsUi.Gold, TextAlignmentOptions.Left, font);

                // Copied so that the Get lambda claims this row's task id.
                var id = t.TaskId;
                // State 1 means claimable. Otherwise 2 shows claimed, any negative value shows the
                // limit label, and anything else shows incomplete.
                if (t.State == 1)
                {
                    DailyRewardsUi.Btn(row, "Get", "btn_ty_green_02", "استلام",
                        6f, 32f, 94f, 28f, 16f, fontOutline != null ? fontOutline : font,
                        () => Claim("task", id));
                }
                else
                {
                    DailyRewardsUi.Label(row, "State",
                        t.State == 2 ? "تم الاستلام" : t.State < 0 ? "بلغت الحد" : "غير مكتمل",
                        6f, 33f, 94f, 26f, 14f,
                        t.State == 2 ? DailyRewardsUi.Good : DailyRewardsUi.Dim,
                        TextAlignmentOptions.Center, font);
                }
            }
        }

        void Points(DailyRewardsState s)
        {
            DailyRewardsUi.Label(mDynamic, "PointsTitle",
                string.Format("نقاط النشاط اليوم: {0}", s.PointsToday),
                626f, 310f, 452f, 26f, 18f, DailyRewardsUi.Gold, TextAlignmentOptions.Center, font);

            // One bar, full at the highest chest's points.
            var top = 1;
            // top starts at 1, so the division below never divides by zero, even with no point
            // chests.
            foreach (var c in s.PointChests) top = Math.Max(top, c.Points);

            DailyRewardsUi.Pic(mDynamic, "PBg", "xsrw_bg_jd", 626f, 338f, 452f, 14f, Color.white, true, false);
            // Example: 30 points today with a top chest of 60 gives fill 0.5, drawn from x = 626 +
            // 226 = 852 to the bar's right end at 1078.
            var fill = Mathf.Clamp01((float)s.PointsToday / top);
            if (fill > 0.02f)
                DailyRewardsUi.Pic(mDynamic, "PFill", "xsrw_img_jd",
                    626f + 452f * (1f - fill), 338f, 452f * fill, 14f, Color.white, true, false);

            // At most three point chests are drawn, right to left, 156 units apart; with three,
            // entry 0 sits at 626 + 2*156 = 938.
            var cnt = Math.Min(s.PointChests.Count, 3);
            var gap = 16f;
            for (var i = 0; i < cnt; i++)
            {
                var c = s.PointChests[i];
                var x = 626f + (cnt - 1 - i) * (140f + gap);
                var card = DailyRewardsUi.Node(mDynamic, "Point" + c.Points, x, 358f, 140f, 112f);
                // State 2 is claimed, 1 is claimable and 0 is not reached; only state 0 uses the
                // grey icon.
                var tint = c.State == 2 ? new Color(0.2f, 0.3f, 0.3f, 1f)
                    : c.State == 1 ? new Color(0.35f, 0.3f, 0.12f, 1f)
                    : new Color(0.12f, 0.26f, 0.3f, 1f);
                DailyRewardsUi.Pic(card, "Bg", "xsrw_bg_list", 0f, 0f, 140f, 112f, tint, true, false);
                DailyRewardsUi.Pic(card, "Icon", c.State == 0 ? "img_huiselibao" : "img_libao_7",
                    94f, 6f, 38f, 38f,
                    c.State == 2 ? DailyRewardsUi.Dim : Color.white,
                    sliced: false, raycast: false);

                DailyRewardsUi.Label(card, "Pts", string.Format("{0} نقطة", c.Points),
                    4f, 14f, 88f, 22f, 15f, DailyRewardsUi.Cream, TextAlignmentOptions.Right, font);
                DailyRewardsUi.Pic(card, "Coin", "props_0", 114f, 40f, 18f, 18f, null, false, false);
                DailyRewardsUi.Label(card, "Award", G(c.AwardRaw),
                    4f, 38f, 107f, 22f, 13f, DailyRewardsUi.Gold, TextAlignmentOptions.Right, font);
                if (c.Diamonds > 0)
                {
                    DailyRewardsUi.Pic(card, "Dia", "img_diamond", 114f, 60f, 18f, 18f, null, false, false);
                    DailyRewardsUi.Label(card, "DiaAward",
                        c.Diamonds.ToString(CultureInfo.InvariantCulture),
                        4f, 58f, 107f, 22f, 13f, new Color(0.6f, 0.9f, 1f),
                        TextAlignmentOptions.Right, font);
                }

                // Copied so that the Get lambda claims this card's point threshold.
                var pts = c.Points;
                if (c.State == 1)
                {
                    DailyRewardsUi.Btn(card, "Get", "btn_ty_green_02", "استلام",
                        16f, 80f, 108f, 26f, 16f, fontOutline != null ? fontOutline : font,
                        () => Claim("pointchest", pts));
                }
                else
                {
                    DailyRewardsUi.Label(card, "State", c.State == 2 ? "تم الاستلام" : "لم يصل بعد",
                        0f, 82f, 140f, 24f, 14f,
                        c.State == 2 ? DailyRewardsUi.Good : DailyRewardsUi.Dim,
                        TextAlignmentOptions.Center, font);
                }
            }
        }

        void Info(DailyRewardsState s)
        {
            var card = DailyRewardsUi.Node(mDynamic, "Info", 626f, 476f, 452f, 136f);
            DailyRewardsUi.Pic(card, "Bg", "xsrw_bg_list", 0f, 0f, 452f, 136f,
                new Color(0.08f, 0.2f, 0.24f, 1f), true, false);

            var lines = new List<KeyValuePair<string, Color>>();
            // The banner from the last claim or ShowState comes first, and only when it is
            // non-empty.
            if (!string.IsNullOrEmpty(mBanner)) lines.Add(new KeyValuePair<string, Color>(mBanner, mBannerColor));

            // The surprise odds from every entry, joined into one line by Odds.
            lines.Add(new KeyValuePair<string, Color>("مفاجأة مع كل استلام يومي: " + Odds(s), DailyRewardsUi.Cream));

            var grace = s.GraceAvailable ? "متاح" : "مستخدم";
            // Grace, missed days and unrecovered out of DropAfter share one line, separated by
            // bullets; it turns to the warning colour when any day was missed.
            lines.Add(new KeyValuePair<string, Color>(
                string.Format("يوم السماح هذا الأسبوع: {0}{1}أيام فائتة: {2}{1}غير مستردة: {3} من {4}",
                    grace, "   •   ", s.MissedDays, s.Unrecovered, s.DropAfter),
                s.MissedDays > 0 ? DailyRewardsUi.Warn : DailyRewardsUi.Cream));

            // The income cap line.
            lines.Add(new KeyValuePair<string, Color>(DailyRewardsText.CapLine(s, G),
                s.CapReached ? DailyRewardsUi.Warn : DailyRewardsUi.Cream));

            var y = 6f;
            foreach (var line in lines)
            {
                // Height is chosen by character count: a 75-character line gets 36 units and a
                // 74-character one gets 22. Each line then advances y by its height plus 2.
                var h = line.Key.Length > InfoLineWrapChars ? 36f : 22f;
                DailyRewardsUi.Label(card, "Line", line.Key, 10f, y, 432f, h, 13f, line.Value,
                    TextAlignmentOptions.Center, font, true);
                y += h + 2f;
            }
        }

        // The odds behind one surprise, as one line.
        string Odds(DailyRewardsState s)
        {
            // An empty surprise list gives a single none text instead of an empty line.
            if (s.Surprise.Count == 0) return "لا يوجد";
            var parts = new List<string>();
            foreach (var o in s.Surprise)
            {
                // Percent is printed with up to two decimals in invariant culture, so 12.5 prints
                // as 12.5% and 10 as 10%.
                var p = o.Percent.ToString("0.##", CultureInfo.InvariantCulture) + "%";
                // Kind multiply shows the factor; every other kind is shown as a diamond range,
                // Min to Max.
                parts.Add(o.Kind == "multiply"
                    ? string.Format("{0} ×{1}", p, o.Factor)
                    : string.Format("{0} ماس {1}-{2}", p, o.Min, o.Max));
            }
            return string.Join("  •  ", parts.ToArray());
        }

        // ---- actions ---------------------------------------------------

        void Claim(string kind, int id)
        {
            // Presentation-only has nothing to claim, and a second claim must
            // not start while one is in flight.
            if (mFixed != null || DailyRewardsData.Busy) return;

            // Filled by DailyRewardsData.Claim through its out parameters.
            DailyClaimResult result;
            string refusal;
            // A false return with a null refusal means busy and is dropped silently. A refusal
            // text becomes the warning banner, a two-second tip and a redraw.
            if (!DailyRewardsData.Claim(kind, id, out result, out refusal))
            {
                // null = busy, nothing to say. Otherwise the reasons are rare
                // enough that a toast is louder than a button that does nothing.
                if (refusal == null) return;
                mBanner = refusal;
                mBannerColor = DailyRewardsUi.Warn;
                WindowApi.ShowTips(refusal, 2f);
                Refresh();
                return;
            }

            // On success, the banner is rebuilt from the result, warning-coloured when the payout
            // was capped, and the window redraws before any award window opens.
            mBanner = Describe(result);
            mBannerColor = result.WasCapped ? DailyRewardsUi.Warn : DailyRewardsUi.Good;
            Refresh();

            // Only results with ShowsAward open the award window. Item ids and counts come from
            // AwardItems, and the raw amount is passed alongside.
            if (result.ShowsAward)
            {
                long[] ids;
                long[] nums;
                result.AwardItems(out ids, out nums);
                GetAwardWindow.ShowAsync(
                    (win) => win.SetInfo(ids, nums, null, 0, null),
                    result.AwardRaw);
            }
        }

        /// <summary>
        /// The result line for a successful claim.
        /// </summary>
        public string Describe(DailyClaimResult r)
        {
            // Formats through DailyRewardsText with the same gold formatter as the labels.
            return DailyRewardsText.AfterClaim(r, G);
        }

        public static bool Open()
        {
            // Returns false without showing when there is no current window system or the name is
            // not registered.
            var ws = WindowSystem.Current;
            if (ws == null || !WindowRegistry.Has(WindowName)) return false;
            ws.Show(WindowName);
            return true;
        }
    }
}
