/*
 * Wraps a Unity Slider so that gold amounts snap to steps. SetMinMax stores the step and the cap
 * and sets the slider's range from GoldGiveSliderRule.Bounds. Every value change is snapped by
 * GoldGiveSliderRule.Match before it reaches the registered callback. Releasing the pointer writes
 * the snapped value back into the slider. SetValue, SafeSetValue and SetMax all assign
 * slider.value, so they trigger the same change listener.
 */
using System;
using Clone.Core.App.GoldGive;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>金币赠送数字滑块控件（UIGoldGiveSlider.lua）。</summary>
    [PortOf("UIGoldGiveSlider.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIGoldGiveSlider : MonoBehaviour
    {
        private Slider slider;
        private double mSingleGiveNum;
        private double mMaxGiveNum;
        private Action<double> mOnValueChanged;

        public Slider Slider { get { EnsureInit(); return slider; } }

        private bool mInit;
        private void EnsureInit()
        {
            if (mInit) return;
            mInit = true;
            // Without a LuaHost, the slider stays null; Awake then logs a warning and registers no
            // listeners.
            slider = LuaHost.Of(this)?.Obj<Slider>("slider");
        }

        private void Awake()
        {
            EnsureInit();
            if (slider == null)
            {
                Debug.LogWarning("[Clone windows] 106: UIGoldGiveSlider has no slider param");
                return;
            }

            EventTriggerUtil.Add(slider.gameObject, EventTriggerType.PointerUp, _ => PointerUp());
            slider.onValueChanged.AddListener(v => OnSliderValueChanged(v));
        }

        private void OnDestroy()
        {
            // 反注册事件
            EventTrigger trg = slider != null ? slider.GetComponent<EventTrigger>() : null;
            // This clears every entry on that EventTrigger, including the PointerUp entry added in
            // Awake.
            if (trg != null) trg.triggers.Clear();
        }

        public void SetOnValueChanged(Action<double> fun) => mOnValueChanged = fun;

        public void SetMinMax(double min, double max)
        {
            EnsureInit();
            mSingleGiveNum = min;
            mMaxGiveNum = max;
            GoldGiveSliderRule.Bounds(min, max, out _, out double sliderMax);

            // When the step exceeds the cap, nothing can be given, so the range collapses to 0..0.
            if (min > max)
            {
                slider.maxValue = 0;
                slider.minValue = 0;
            }
            else
            {
                slider.minValue = (float)mSingleGiveNum;
                slider.maxValue = (float)sliderMax;
            }
            // When min and max are equal, for example a step of 100 with a slider max of 100, or
            // the collapsed 0..0, min drops to -1 so the slider keeps a non-empty range.
            if (slider.maxValue == slider.minValue) slider.minValue = -1;
        }

        public void SetMax()
        {
            EnsureInit();
            slider.value = slider.maxValue;
        }

        public void SetValue(double value)
        {
            EnsureInit();
            slider.value = (float)value;
        }

        public double GetValue()
        {
            EnsureInit();
            // The slider's float value is returned widened to double.
            return slider.value;
        }

        public void SafeSetValue(double value)
        {
            EnsureInit();
            // With a max of 500, a value of 1000 is ignored; values below the minimum still pass
            // and the Slider clamps them.
            if (value <= slider.maxValue) SetValue(value);
        }

        /// <summary>
        /// Writing the snapped value fires onValueChanged again if it differs from the dragged
        /// value, so the callback receives the snapped amount.
        /// </summary>
        private void PointerUp() => slider.value = (float)MatchSliderSchedule(GetValue());

        public void OnSliderValueChanged(float v)
        {
            double number = MatchSliderSchedule(v);
            mOnValueChanged?.Invoke(number);
        }

        private double MatchSliderSchedule(double v) => GoldGiveSliderRule.Match(v, mSingleGiveNum, slider.minValue, slider.maxValue);
    }
}
