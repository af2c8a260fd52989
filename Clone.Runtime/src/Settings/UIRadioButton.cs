using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Settings
{
    /// <summary>
    /// Port of UIRadioButton.lua.
    ///
    /// Buttons register in a group keyed by GroupId (0 when none is set);
    /// selecting one selects it and deselects the others of its group.
    /// </summary>
    [PortOf("UIRadioButton.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIRadioButton : MonoBehaviour
    {
        /// <summary>sGroups keyed by GroupId.</summary>
        private static readonly Dictionary<int, List<UIRadioButton>> sGroups =
            new Dictionary<int, List<UIRadioButton>>();

        private LuaHost mHost;
        private Button mBtn;
        private bool mAwake;

        /// <summary>LuaHost.Int("groupId") — no host means group 0.</summary>
        public int GroupId => mHost != null ? mHost.Int("groupId") : 0;

        private void Awake()
        {
            // Awake can be reached early through NoticeGroup, so this guard keeps it from
            // registering the button twice.
            if (mAwake)
            {
                return;
            }
            mAwake = true;
            mHost = GetComponent<LuaHost>();
            mBtn = GetComponent<Button>();
            // Only buttons with a Button component join a group; without one, Select affects this
            // button alone.
            if (mBtn != null)
            {
                mBtn.onClick.AddListener(NoticeGroup);
                if (!sGroups.TryGetValue(GroupId, out List<UIRadioButton> group))
                {
                    // GroupId is read live from the host on each call. Changing groupId after
                    // Awake would make OnDestroy look in the wrong group.
                    sGroups[GroupId] = group = new List<UIRadioButton>();
                }
                group.Add(this);
            }
            // Every button starts deselected; a button becomes selected only through Select or a
            // click.
            OnSelect(false);
        }

        private void OnDestroy()
        {
            if (mBtn != null && sGroups.TryGetValue(GroupId, out List<UIRadioButton> group))
            {
                // Removal is needed because groups are static; without it, destroyed buttons stay
                // in the list.
                group.Remove(this);
            }
        }

        /// <summary>UIRadioButton.lua Select — goes through NoticeGroup.</summary>
        public void Select()
        {
            NoticeGroup();
        }

        /// <summary>UIRadioButton.lua OnSelect — flips the on/off object lists.</summary>
        public void OnSelect(bool b)
        {
            foreach (GameObject go in mHost.GoArray("onSelectObjs"))
            {
                if (go != null)
                {
                    go.SetActive(b);
                }
            }
            foreach (GameObject go in mHost.GoArray("onDeSelectObjs"))
            {
                if (go != null)
                {
                    go.SetActive(!b);
                }
            }
        }

        /// <summary>UIRadioButton.lua NoticeGroup — without a group only this button is selected.</summary>
        private void NoticeGroup()
        {
            Awake();      // keeps OnClick usable before Awake has run
            if (!sGroups.TryGetValue(GroupId, out List<UIRadioButton> group))
            {
                OnSelect(true);
                return;
            }
            foreach (UIRadioButton radio in group)
            {
                // Unity's == null also skips buttons whose objects have been destroyed but are
                // still listed.
                if (radio != null)
                {
                    radio.OnSelect(radio == this);
                }
            }
        }
    }
}
