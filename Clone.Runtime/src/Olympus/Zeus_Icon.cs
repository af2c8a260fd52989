/*
 * Shows one reel symbol. SetInfo picks the sprite and orb colour from the symbol id and
 * multiplier, then shows an "Nx" label sized for that colour or hides it. A bonus or scatter Spine
 * object can take the symbol's place; this hides the icon's own GameObject until the matching
 * Clear call shows it again. A separate multiplier effect can also take over the label. The
 * SetPosByReference methods move those attached objects to the icon's or label's world position,
 * so callers reposition them after the icon moves.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Clone.Core.Olympus;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// Symbol icon. Port of Zeus_Icon.lua.
    /// </summary>
    [PortOf("Zeus_Icon.lua")]
    public class Zeus_Icon : MonoBehaviour
    {
        private Image m_imgIcon;
        private Text m_textImgText;
        private Transform m_tranReference;

        private ZeusOrbColor m_eBonusType;
        /// <summary>
        /// int.MinValue marks that SetInfo has not run yet.
        /// </summary>
        public int ShownSymbol { get; private set; } = int.MinValue;
        /// <summary>
        /// Multiplier shown on the label, or 1 when there is none; GetImgTextNum returns it.
        /// </summary>
        private int m_iImgTextNum = 1;
        public int ShownMultiplier { get; private set; }
        private bool m_bImgBonus;
        private bool m_bImgScatter;

        private SkeletonGraphic m_spiImgBonus;
        private SkeletonGraphic m_spiImgScatter;
        private Zeus_Eff_MultipleNum m_mulTipleNum;

        private bool mInited;

        public void Init()
        {
            if (mInited) return;
            mInited = true;
            m_eBonusType = ZeusOrbColor.None;
            m_imgIcon = GetComponent<Image>();
            // Passing true includes inactive children, which is needed because the label is hidden
            // with SetActive(false).
            m_textImgText = GetComponentInChildren<Text>(true);
            m_tranReference = transform.Find("ScaleNode/Reference");
        }

        public void SetInfo(int iconId, int bonusMultiple)
        {
            Init();
            // SetImg must run before SetImgText: it sets m_eBonusType, which SetTextScaleAndPos
            // reads to size the label.
            SetImg(iconId, bonusMultiple);
            SetImgText(bonusMultiple);
            ShownSymbol = iconId;
            ShownMultiplier = bonusMultiple;
        }

        private void SetImg(int iconId, int bonusMultiple)
        {
            if (m_imgIcon == null) return;
            // The colour comes from the multiplier alone, while the sprite name depends on both id
            // and multiplier.
            m_eBonusType = ZeusSymbols.OrbColorOf(bonusMultiple);
            var spr = ZeusSlotBattleMgr.Sprite(ZeusSymbols.IconSpriteName(iconId, bonusMultiple));
            // A missing sprite is logged but still assigned, leaving the image with a null sprite.
            if (spr == null) UnityEngine.Debug.LogError("[Clone zeus] Error: IconId-" + iconId);
            m_imgIcon.sprite = spr;
            m_imgIcon.SetNativeSize();
        }

        private void SetImgText(int bonusMultiple)
        {
            // For multiplier 5 the label reads "5x"; zero or negative hides it and resets the
            // stored value to 1.
            if (bonusMultiple > 0)
            {
                m_iImgTextNum = bonusMultiple;
                if (m_textImgText != null)
                {
                    m_textImgText.text = bonusMultiple + "x";
                    SetTextScaleAndPos();
                    m_textImgText.gameObject.SetActive(true);
                }
            }
            else
            {
                m_iImgTextNum = 1;
                if (m_textImgText != null) m_textImgText.gameObject.SetActive(false);
            }
        }

        public int GetImgTextNum() => m_iImgTextNum;

        public bool GetImgBonusEd() => m_bImgBonus;
        public SkeletonGraphic GetImgBonus() => m_spiImgBonus;
        public Zeus_Eff_MultipleNum GetImgBonusText() => m_mulTipleNum;
        public bool GetImgScatterEd() => m_bImgScatter;

        public void AddImgBonus(SkeletonGraphic spi)
        {
            m_bImgBonus = true;
            m_spiImgBonus = spi;
            // The icon hides itself so only the Spine bonus object is visible in its place.
            gameObject.SetActive(false);
        }

        public void AddImgBonusText(Zeus_Eff_MultipleNum num)
        {
            m_mulTipleNum = num;
            // Copies the label text, scale and world position onto the effect, then hides the
            // icon's own label so only one shows.
            num.SetMultipleNum(GetImgTextNum() + "x");
            if (m_textImgText != null) num.transform.localScale = m_textImgText.transform.localScale;
            SetPosByReference2();
            if (m_textImgText != null) m_textImgText.gameObject.SetActive(false);
        }

        public void ClearImgBonus()
        {
            // Returns at once when no bonus was added, so calling it again does nothing.
            if (!m_bImgBonus) return;
            m_bImgBonus = false;
            if (m_spiImgBonus != null)
            {
                gameObject.SetActive(true);
                m_spiImgBonus.gameObject.SetActive(false);
                m_spiImgBonus = null;
            }
            if (m_mulTipleNum != null)
            {
                // The label comes back only if the multiplier effect was active when cleared.
                if (m_textImgText != null) m_textImgText.gameObject.SetActive(m_mulTipleNum.gameObject.activeSelf);
                m_mulTipleNum.gameObject.SetActive(false);
                m_mulTipleNum = null;
            }
        }

        public void AddImgScatter(SkeletonGraphic spi)
        {
            m_bImgScatter = true;
            m_spiImgScatter = spi;
            gameObject.SetActive(false);
        }

        public void ClearImgScatter()
        {
            if (!m_bImgScatter) return;
            m_bImgScatter = false;
            if (m_spiImgScatter != null)
            {
                gameObject.SetActive(true);
                m_spiImgScatter.gameObject.SetActive(false);
                m_spiImgScatter = null;
            }
        }

        public void SetPosByReference1()
        {
            // Places any attached Spine objects at the icon's world position.
            if (m_spiImgBonus != null) m_spiImgBonus.transform.position = transform.position;
            if (m_spiImgScatter != null) m_spiImgScatter.transform.position = transform.position;
        }

        public void SetPosByReference2()
        {
            if (m_mulTipleNum != null && m_textImgText != null)
                m_mulTipleNum.transform.position = m_textImgText.transform.position;
        }

        private void SetTextScaleAndPos()
        {
            var trans = m_textImgText.transform;
            // Green, Blue and Purple/Red get decreasing scales; any other colour, such as None,
            // leaves the label and reference transforms as they were.
            switch (m_eBonusType)
            {
                case ZeusOrbColor.Green:
                    trans.localScale = new Vector3(0.9f, 0.9f, 1f);
                    trans.localPosition = new Vector3(-5, 18, 0);
                    if (m_tranReference != null) m_tranReference.localPosition = new Vector3(-5, 2.8f, 0);
                    break;
                case ZeusOrbColor.Blue:
                    trans.localScale = new Vector3(0.86f, 0.86f, 1f);
                    trans.localPosition = new Vector3(-5, 18, 0);
                    if (m_tranReference != null) m_tranReference.localPosition = new Vector3(-5, 2.5f, 0);
                    break;
                case ZeusOrbColor.Purple:
                case ZeusOrbColor.Red:
                    trans.localScale = new Vector3(0.76f, 0.76f, 1f);
                    trans.localPosition = new Vector3(-5, 16, 0);
                    if (m_tranReference != null) m_tranReference.localPosition = new Vector3(-5, 1f, 0);
                    break;
            }
        }
    }
}
