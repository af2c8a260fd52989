using System;
using Clone.Core.App.Bank;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace Clone.Runtime.Windows;

/// <summary>
/// Amount slider of the deposit/withdraw popup.
/// </summary>
[PortOf("DepositAndWithdrawSlider.lua")]
[RequireComponent(typeof(LuaHost))]
public class DepositAndWithdrawSlider : MonoBehaviour
{
    private Slider slider;

    /// <summary>Slider gear derived from the max.</summary>
    private long mSliderGear;

    /// <summary>The max set by the window; 0 before first set.</summary>
    private long mJQMax;

    private bool mIsBtn;
    private double mCurrentJQ;
    private Action<double> mOnValueChanged;
    private Action<bool> mBtnsActive;

    private bool mInit;
    public Slider Slider
    {
        get
        {
            EnsureInit();
            return slider;
        }
    }

    private void EnsureInit()
    {
        if (mInit) return;
        mInit = true;
        // Null when the host or the param is missing; SetSliderMax, SetMax, GetValue and PointerUp
        // then throw.
        slider = LuaHost.Of(this)?.Obj<Slider>("slider");
    }

    private void Awake()
    {
        EnsureInit();
        if (slider == null)
        {
            Debug.LogWarning("[Clone windows] 020: DepositAndWithdrawSlider has no slider param");
            return;
        }

        EventTriggerUtil.Add(slider.gameObject, EventTriggerType.PointerUp, _ => PointerUp());
        // The bottom bar and the send buttons are hidden while dragging.
        EventTriggerUtil.Add(slider.gameObject, EventTriggerType.BeginDrag, _ => OnBeginDrag());
        EventTriggerUtil.Add(slider.gameObject, EventTriggerType.EndDrag, _ => OnEndDrag());
        // Added only once, in Awake; the PointerUp, BeginDrag and EndDrag triggers go into the
        // slider's EventTrigger, which OnDestroy clears.
        slider.onValueChanged.AddListener(v => OnSliderValueChanged(v));
        mIsBtn = false;
    }

    /// <summary>The window feeds this closure to toggle its bottom and send buttons.</summary>
    public void SetBtnsActive(Action<bool> fun) => mBtnsActive = fun;

    private void OnBeginDrag() => mBtnsActive?.Invoke(false);

    private void OnEndDrag() => mBtnsActive?.Invoke(true);

    public void SetSliderInteract(bool isEnable)
    {
        EnsureInit();
        if (slider != null)
        {
            slider.interactable = isEnable;
        }
    }

    /// <summary>Releases the triggers so a stale callback can't fire into the destroyed component.</summary>
    private void OnDestroy()
    {
        var et = slider != null ? slider.GetComponent<EventTrigger>() : null;
        if (et != null) et.triggers.Clear();
    }

    /// <summary>The window wires the text update to this closure.</summary>
    public void SetOnValueChanged(Action<double> fun) => mOnValueChanged = fun;

    /// <summary>Sets the gear and the max; the slider's max is the max matched to the gear schedule.</summary>
    public void SetSliderMax(long max)
    {
        EnsureInit();
        mSliderGear = DepositAndWithdrawRule.SliderGear(max);
        mJQMax = max;
        // The slider max is the schedule-matched value, which can differ from mJQMax; GetMax
        // returns the raw max.
        slider.maxValue = (float) DepositAndWithdrawRule.MatchSliderSchedule(max, mSliderGear);
        slider.minValue = 0;
    }

    /// <summary>The Max button: moves to the max when it is positive, tips when empty.</summary>
    public void SetMax()
    {
        EnsureInit();
        if (slider.maxValue > 0)
        {
            slider.value = slider.maxValue;
        }
        else
        {
            WindowApi.ShowTips(Lang.Tr("当前金币不足"), 2f);
        }
    }

    public long GetMax() => mJQMax;

    /// <summary>Keeps the exact value for the button path besides the slider's float.</summary>
    public void SetValue(double value)
    {
        EnsureInit();
        mCurrentJQ = value;
        // The float cast can round large amounts, which is why mCurrentJQ also keeps the double.
        slider.value = (float) value;
    }

    /// <summary>The preset/max buttons set the exact value first; the change closure then reports it.</summary>
    public void SetIsBtn() => mIsBtn = true;

    public void CancelIsBtn() => mIsBtn = false;

    public double GetValue()
    {
        EnsureInit();
        return slider.value;
    }

    /// <summary>Sets the value only when it does not exceed the slider's max.</summary>
    public void SafeSetValue(double value)
    {
        // Has no EnsureInit of its own, so it relies on the slider already being set up.
        if (value <= slider.maxValue)
        {
            SetValue(value);
        }
    }

    private void PointerUp()
    {
        if (slider.maxValue == 0)
        {
            WindowApi.ShowTips(Lang.Tr("当前金币不足"), 2f);
            return;
        }
        // Snaps a drag release to the gear schedule; when it reaches the raw max it is pinned to
        // the slider's top.
        var v = DepositAndWithdrawRule.MatchSliderSchedule(GetValue(), mSliderGear);
        if (v >= mJQMax)
        {
            slider.value = slider.maxValue;
        }
        else
        {
            slider.value = (float) v;
        }
    }

    public void OnSliderValueChanged(float v)
    {
        // While mIsBtn is set, the stored exact value is reported instead of the float; it stays
        // set until CancelIsBtn.
        if (mIsBtn)
        {
            mOnValueChanged?.Invoke(mCurrentJQ);
        }
        else
        {
            mOnValueChanged?.Invoke(DepositAndWithdrawRule.SliderText(v, mSliderGear, mJQMax));
        }
    }
}
