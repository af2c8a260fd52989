/*
 * Shows account experience on a slider and in two text fields. Init stores the server level table,
 * and SetExp turns a total experience value into progress toward the next threshold in that table.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>Mirrors Windows/Main/LuaExpBar.lua (the lobby account exp bar).
    /// Binders: goEff / nowTxt / maxTxt / slider.</summary>
    [PortOf("LuaExpBar.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class LuaExpBar : MonoBehaviour
    {
        /// <summary>
        /// Cumulative thresholds: entry i-1 is the total experience needed to leave level i-2.
        /// </summary>
        List<double> mExpTable;

        /// <summary>exps: the server level table (spGlobalMgr.levelExp).</summary>
        public void Init(List<double> exps)
        {
            mExpTable = exps;
            LuaHost.Of(this).Go("goEff")?.SetActive(false);
        }

        public void SetExp(double exp)
        {
            CalcLevelCurExpNextExp(exp, out int level, out double expCur, out double expNext);
            LuaHost host = LuaHost.Of(this);
            // Math.Min caps the bar at full, for example with no table, where expNext stays 1.
            double value = Math.Min(1.0d, expCur / expNext);
            host.Obj<TMP_Text>("nowTxt").text = ((long)Math.Floor(expCur)).ToString();
            host.Obj<TMP_Text>("maxTxt").text = "/" + ((long)expNext);
            var slider = host.Obj<Slider>("slider");
            if (slider != null)
                slider.value = (float)value;
        }

        /// <summary>
        /// Example with the table [0,100,300] and exp 150. At i=2, expNext is 100 and level 0, and
        /// 150 is not below it. At i=3, expNext is 300 and level 1, and 150 is below it, so the
        /// loop stops. Result: level 1, expCur 150, and the bar at 0.5. With exp 400, the last step
        /// sets level 2 and clamps exp to 300, so the bar is full.
        /// </summary>
        void CalcLevelCurExpNextExp(double exp, out int level, out double expCur, out double expNext)
        {
            expNext = 1.0d;
            level = 0;
            if (mExpTable != null)
            {
                for (int i = 2; i <= mExpTable.Count; i++)
                {
                    expNext = mExpTable[i - 1];
                    level = i - 2;

                    if (exp < expNext)
                        break;

                    if (i == mExpTable.Count)
                    {
                        level = i - 1;
                        exp = mExpTable[i - 1];
                    }
                }
            }
            expCur = exp;
        }
    }
}
