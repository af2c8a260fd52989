using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// The auto-spin option popup. Port of <c>Y3_Base_AutoSpinMenu.lua</c>.
    ///
    /// Five trigger buttons pick a spin mode (two unlimited modes and three
    /// counts from the table); picking one closes the popup and passes the
    /// choice up through the <c>SPIN</c> event into <c>ZeusGame</c>.
    ///
    /// Bound by name: <c>m_btnTriggers</c>, <c>m_objPress</c>, <c>m_bg</c>.
    /// </summary>
    [PortOf("Y3_Base_AutoSpinMenu.lua")]
    public class Y3_Base_AutoSpinMenu : MonoBehaviour
    {
        List<GameObject> m_btnTriggers;
        GameObject m_objPress;
        GameObject m_bg;

        int m_iUpCount;

        int[] mTimes = new int[0];

        ZeusGame Game => ZeusGame.Current;

        void Awake()
        {
            m_iUpCount = 0;
            var w = LuaHost.Of(this);
            m_btnTriggers = w.GoArray("m_btnTriggers");
            m_objPress = w.Go("m_objPress");
            m_bg = w.Go("m_bg");

            if (Game?.Table != null)
                mTimes = Game.Table.AutoSpinTimes;

            // SetCount(2,2)/(3,1)/(4,0): the three labelled triggers get
            // their counts written into their first TMP child.
            SetCountText(2, 2);
            SetCountText(3, 1);
            SetCountText(4, 0);

            // Each trigger gets a press and a click handler; the click carries
            // the row.
            for (var i = 0; i < m_btnTriggers.Count; i++)
            {
                var go = m_btnTriggers[i];
                if (go == null) continue;
                var trigger = go.GetComponent<UnityEngine.EventSystems.EventTrigger>();
                if (trigger == null) trigger = go.AddComponent<UnityEngine.EventSystems.EventTrigger>();

                var down = new UnityEngine.EventSystems.EventTrigger.Entry
                {
                    eventID = UnityEngine.EventSystems.EventTriggerType.PointerDown,
                };
                down.callback.AddListener(_ => PointDown(null));
                var click = new UnityEngine.EventSystems.EventTrigger.Entry
                {
                    eventID = UnityEngine.EventSystems.EventTriggerType.PointerClick,
                };
                var row = i;
                click.callback.AddListener(_ => PointClick(row));
                trigger.triggers.Add(down);
                trigger.triggers.Add(click);
            }
        }

        void SetCountText(int row, int timesIndex)
        {
            if (row >= m_btnTriggers.Count || m_btnTriggers[row] == null) return;
            var text = m_btnTriggers[row].GetComponentInChildren<TMP_Text>(true);
            if (text != null && timesIndex < mTimes.Length)
                text.text = mTimes[timesIndex].ToString();
        }

        void LateUpdate()
        {
            // the second mouse release after opening dismisses the popup.
            if (Input.GetMouseButtonUp(0))
            {
                m_iUpCount += 1;
                if (m_iUpCount > 1)
                    CloseThis();
            }
        }

        public void CloseThis()
        {
            m_iUpCount = 0;
            gameObject.SetActive(false);
        }

        void OnEnable()
        {
            if (m_bg != null) m_bg.SetActive(true);
        }

        void OnDisable()
        {
            if (m_objPress != null) m_objPress.SetActive(false);
            if (m_bg != null) m_bg.SetActive(false);
        }

        void PointDown(UnityEngine.EventSystems.BaseEventData data)
        {
        }

        public void PointClick(int row)
        {
            if (!gameObject.activeInHierarchy || Game == null) return;

            var target = row < m_btnTriggers.Count ? m_btnTriggers[row] : null;
            if (m_objPress != null && target != null)
            {
                m_objPress.SetActive(true);
                m_objPress.transform.position = target.transform.position;
            }
            Sound.Play("slot_base_btn_info");

            CloseThis();

            // refuses below the total bet without playing.
            var need = Game.Info.Bet.TotalBet;
            if (Game.JQ < need)
            {
                Clone.Runtime.Slot.NeedMoreGoldFlow.NeedMoreGold(false, need, null);
                return;
            }

            // rows 0/1 are unlimited variants that also enable turbo
            // (slot_speed_button:OnSpeedUpSpin(1)); 2/3/4 are table counts.
            int pick;
            if (row == 0) { Slot_SpeedButton.OnSpeedUpSpin(1); pick = -2; }
            else if (row == 1) { Slot_SpeedButton.OnSpeedUpSpin(1); pick = -1; }
            else if (row == 2) pick = Times(2);
            else if (row == 3) pick = Times(1);
            else if (row == 4) pick = Times(0);
            else pick = 0;

            LastPick = pick;
            Game.Invoke(ZeusEvt.SPIN, pick);

            Slot_SpeedButton.OnSpinEvent();
        }

        int Times(int i)
        {
            return i < mTimes.Length ? mTimes[i] : 0;
        }

        /// <summary>Tests surface: the last SPIN pick (0, -1, -2 or a table count).</summary>
        public static int LastPick { get; private set; }

        /// <summary>Tests surface: row → auto-spin times (2,3,4 → table entries 2,1,0).</summary>
        public int RowTimes(int row)
        {
            switch (row)
            {
                case 4: return Times(0);
                case 3: return Times(1);
                case 2: return Times(2);
                case 1: return -1;
                case 0: return -2;
                default: return 0;
            }
        }
    }
}
