/*
 * Operator tab: SetProps stores the operator id and owning window and loads the tab sprite. A
 * click calls back into UIRedeemWindow.SelectOperator, and the window drives the highlight through
 * Select.
 */
using Clone.Core.App.Redeem;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// One operator tab of the redeem window; clicking it selects that operator in the owning window.
    [PortOf("UIRedeemToggle.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIRedeemToggle : MonoBehaviour, IClickHandler
    {
        private LuaHost mHost;

        private GameObject mIcon;
        private GameObject mHighlight;

        private UIRedeemWindow mWin;
        private int? mOpId;

        private void EnsureInit()
        {
            if (mHost != null) return;

            mHost = LuaHost.Of(this);
            mIcon = mHost.Go("icon");
            mHighlight = mHost.Go("hightLightImg");
        }

        // ----- public API -----

        public void SetProps(int opId, UIRedeemWindow win)
        {
            EnsureInit();
            mOpId = opId;

            RedeemIcon.LoadAtlasIcon(mIcon, RedeemRules.ToggleSpriteName(opId));

            // A null window keeps the one set before, so a later SetProps call can change only the
            // operator.
            if (win != null) mWin = win;
        }

        // ----- IClickHandler -----

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "OnClick") OnClick();
        }

        public void OnClick()
        {
            // Clicks are ignored until SetProps has supplied both an operator and a window.
            if (mWin != null && mOpId.HasValue)
            {
                mWin.SelectOperator(mOpId.Value);
            }
        }

        public int? GetOperatorId() => mOpId;

        public bool Selected {
            get
            {
                EnsureInit();
                // Selection state is read from the highlight object and is not stored separately.
                return mHighlight != null && mHighlight.activeSelf;
            }
        }

        public void Select(bool b)
        {
            EnsureInit();
            if (mHighlight != null) mHighlight.SetActive(b);

            // Unselected tabs tint the icon to mid grey, 0.5 on each colour channel.
            RedeemIcon.SetColor(mIcon, b ? Color.white : new Color(0.5f, 0.5f, 0.5f));
        }
    }
}
