using System;
using Clone.Core.Chat.Wire;
using Clone.Core.Olympus;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RTLTMPro;
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// RoomRule's cap line, added in code: the cap text doesn't exist in the
    /// prefab, so it is copied from the page's own Text and Star objects.
    /// The line comes off the GameLogin cache's roomInfoConfigs.
    /// </summary>
    public static class RulePanelCaps
    {
        public const string PagePath = "RootNode/Scroll View/Viewport/Content/PageNode3";
        public const string TextName = "CapsText";
        public const string StarName = "CapsStar";

        /// <summary>
        /// Box top sits at -157. The text is centred 13 below it, at -170, which is half of the
        /// 26-high box.
        /// </summary>
        private const float BoxTop = -157f;   // -170 + 13
        private const float BoxHeight = 26f;
        private const float StarBelowTop = 12.16f;
        private const float FontMax = 20f;
        private const float FontMin = 12f;

        public static OlympusCaps Read(SessionInfo session)
        {
            // A missing session, missing key, or non-array value gives no caps.
            var rows = session?.GameLogin?["roomInfoConfigs"] as JArray;
            if (rows == null)
            {
                return OlympusCaps.None;
            }
            try
            {
                return OlympusCaps.FromRoomRows(
                    ChatJsonReader.Parse(rows.ToString(Formatting.None)));
            }
            catch (ChatFormatException)
            {
                // Malformed rows are treated as no caps rather than raising an error.
                return OlympusCaps.None;
            }
        }

        /// <summary>The finished line, or null.</summary>
        public static string Line(SessionInfo session)
        {
            return session != null ? Read(session).Line(session.GoldScale) : null;
        }

        /// <summary>
        /// Refresh the cap line of an opened/reopened RuleWindow: shown when
        /// there is a line, hidden when there is none.
        /// The objects are created once under PageNode3 from its own Text and
        /// Star objects, so a reopen reuses them.
        /// </summary>
        public static void Refresh(Transform panel)
        {
            if (panel == null)
            {
                return;
            }
            Transform page = panel.Find(PagePath);
            if (page == null)
            {
                return;
            }
            string line = Line(CloneApp.Session);
            Transform textNode = page.Find(TextName);
            Transform starNode = page.Find(StarName);
            // Objects created on an earlier open are hidden but kept, so they can be reused on the
            // next open.
            if (line == null)
            {
                if (textNode != null) { textNode.gameObject.SetActive(false); }
                if (starNode != null) { starNode.gameObject.SetActive(false); }
                return;
            }
            if (textNode == null) { textNode = CopyOf(page, "Text", TextName); }
            if (starNode == null) { starNode = CopyOf(page, "Star", StarName); }
            // If the page has no Text or Star template, nothing is shown.
            if (textNode == null || starNode == null)
            {
                return;
            }
            // Assumes the templates are UI objects with a RectTransform; the cast throws
            // otherwise.
            var text = (RectTransform)textNode;
            text.anchoredPosition = new Vector2(text.anchoredPosition.x, BoxTop - 13f);
            text.sizeDelta = new Vector2(text.sizeDelta.x, BoxHeight);
            var star = (RectTransform)starNode;
            star.anchoredPosition = new Vector2(
                star.anchoredPosition.x, BoxTop - StarBelowTop);
            // the line auto-sizes between the 12pt min and the 20pt max
            var rs = textNode.GetComponent<RTLTextMeshPro>();
            if (rs != null)
            {
                rs.enableAutoSizing = true;
                rs.fontSizeMin = FontMin;
                rs.fontSizeMax = FontMax;
                rs.text = line;
            }
            textNode.gameObject.SetActive(true);
            starNode.gameObject.SetActive(true);
        }

        /// <summary>
        /// A copy of the last child of the page whose name is `template`,
        /// named for the cap line and placed last.
        /// </summary>
        private static Transform CopyOf(Transform page, string template, string newName)
        {
            Transform source = null;
            for (int i = 0; i < page.childCount; i++)
            {
                Transform child = page.GetChild(i);
                if (child.name == template)
                {
                    // The loop keeps going, so the last match wins over earlier ones.
                    source = child;
                }
            }
            if (source == null)
            {
                return null;
            }
            GameObject copy = UnityEngine.Object.Instantiate(
                source.gameObject, page, false);
            copy.name = newName;
            // Placed last so the copy draws above its siblings.
            copy.transform.SetAsLastSibling();
            return copy.transform;
        }
    }
}
