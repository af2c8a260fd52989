/*
 * Drives the VIP ring's fill, icon level and level-up scale as plain state that a caller reads
 * after each Tick. Init paints the state at once. Push uses PlayVipExpRules.Move to choose a move
 * and either paints the state or queues fill tweens. Tick advances the queued fills and the scale
 * ease. A level-up runs as a chain: the fill goes to 1, then UpLevel raises LevelUp, switches the
 * effect on and restarts the scale, and the fill drops to 0 before easing to the new amount.
 */
using System;
using System.Collections.Generic;

namespace Clone.Core.App.Engagement
{
    /// <summary>The PlayVip ring state from UICommonTopVIPHead. It owns only
    /// the fill, icon level and scale animation.</summary>
    public sealed class PlayVipRing
    {
        public const double FillSeconds = 1.0;
        public const double LevelUpFillSeconds = 0.0;
        public const double AfterLevelUpFillSeconds = 0.5;

        /// <summary>Level-up scale 0.8 -> 0.24, eased with the
        /// OutBack 1.70158 overshoot.</summary>
        public const double UpLevelStartScale = 0.8;
        public const double UpLevelEndScale = 0.24;
        public const double UpLevelScaleSeconds = 1.0;
        /// <summary>
        /// Worked through OutBack, k = 0.5 gives about 1.0877, so the scale dips to about 0.8 -
        /// 0.56 * 1.0877 ≈ 0.191 before it settles at 0.24.
        /// </summary>
        public const double Overshoot = 1.70158;

        private readonly List<FillTween> mFills = new List<FillTween>();
        private long[] mPlays = new long[0];
        private bool mScaling;
        private bool mScaleFresh;
        private double mScaleElapsed;

        /// <summary>The OutBack ease.</summary>
        public static double OutBack(double k)
        {
            double u = k - 1.0;
            return u * u * ((Overshoot + 1.0) * u + Overshoot) + 1.0;
        }

        /// <summary>The displayed fill in 0..1.</summary>
        public double Fill { get; private set; }

        /// <summary>The VIP/star level painted by the icon.</summary>
        public int IconLevel { get; private set; }

        /// <summary>The icon-node scale animated after a level-up; null leaves it alone.</summary>
        public double? IconScale { get; private set; }

        /// <summary>The up.spine effect switch.</summary>
        public bool EffOn { get; private set; }

        /// <summary>The level an up-plays effect is played for.</summary>
        public event Action<int> LevelUp;

        public bool Running
        {
            get { return mFills.Count > 0 || mScaling; }
        }

        /// <summary>
        /// plays is indexed by level, so a level at or beyond its end counts as max and the ring
        /// shows full.
        /// </summary>
        private bool HasNext(int level)
        {
            return level >= 0 && level < mPlays.Length;
        }

        /// <param name="level">Current VIP level or star level.</param>
        /// <param name="exp">Current star exp; ignored for VIP.</param>
        /// <param name="plays">Thresholds to the next level; empty for max.</param>
        public void Init(int level, long exp, long[] plays)
        {
            mPlays = plays ?? new long[0];
            mFills.Clear();
            // Init cancels a running scale but leaves IconScale at whatever value it last had.
            mScaling = false;
            IconLevel = level;
            Fill = HasNext(level) ? PlayVipExpRules.FillAmount(level, exp, mPlays) : 1.0;
            EffOn = false;
        }

        public void Push(int lastLevel, int curLevel, long exp, long[] plays)
        {
            mPlays = plays ?? new long[0];

            switch (PlayVipExpRules.Move(lastLevel, curLevel))
            {
                case PlayVipRingMove.Fill:
                    if (HasNext(curLevel))
                    {
                        StartFill(PlayVipExpRules.FillAmount(curLevel, exp, mPlays), FillSeconds, null);
                    }
                    else
                    {
                        Fill = 1.0;
                    }
                    break;

                case PlayVipRingMove.LevelUp:
                    if (HasNext(curLevel))
                    {
                        int level = curLevel;
                        // With LevelUpFillSeconds at 0, the jump to full completes on the next
                        // Tick whatever dt is, and the callback then runs the rest of the level-up
                        // chain.
                        StartFill(1.0, LevelUpFillSeconds, delegate
                        {
                            UpLevel(level);
                            Fill = 0.0;
                            // This tween is added while Tick walks its snapshot, so it first
                            // advances on the following Tick.
                            StartFill(PlayVipExpRules.FillAmount(level, exp, mPlays), AfterLevelUpFillSeconds, null);
                        });
                    }
                    else
                    {
                        UpLevel(curLevel);
                        Fill = 1.0;
                    }
                    break;

                default:
                    // Any other move paints the level and fill directly.
                    IconLevel = curLevel;
                    Fill = PlayVipExpRules.FillAmount(curLevel, exp, mPlays);
                    break;
            }
        }

        private void StartFill(double to, double seconds, Action onComplete)
        {
            // Each tween starts from the fill shown at the moment it is queued, not from where an
            // earlier tween will end.
            mFills.Add(new FillTween { From = Fill, To = to, Duration = seconds, OnComplete = onComplete });
        }

        private void UpLevel(int level)
        {
            // The handler is copied before the null check, so an unsubscribe between the check and
            // the call cannot leave a null delegate.
            var handler = LevelUp;
            if (handler != null)
            {
                handler(level);
            }

            EffOn = false;

            // A scale still in progress is snapped to its end value before the new one restarts
            // from 0.8.
            if (mScaling)
            {
                mScaling = false;
                IconScale = UpLevelEndScale;
            }

            IconLevel = level;
            IconScale = UpLevelStartScale;
            EffOn = true;
            mScaling = true;
            mScaleFresh = true;
            mScaleElapsed = 0.0;
        }

        /// <summary>Advance the tweens by dt seconds; true while still running.</summary>
        public bool Tick(double dt)
        {
            if (!Running)
            {
                return false;
            }

            // Negative steps are clamped to zero, so elapsed time never runs backward.
            if (dt < 0.0)
            {
                dt = 0.0;
            }

            // The snapshot lets completion callbacks add or remove tweens without breaking the
            // loop. When several tweens run at once, the last one in the list sets Fill.
            foreach (var tween in mFills.ToArray())
            {
                // An OnComplete may have erased a later tween of the pair.
                if (!mFills.Contains(tween))
                {
                    continue;
                }

                tween.Elapsed += dt;
                if (tween.Elapsed >= tween.Duration)
                {
                    Fill = tween.To;
                    mFills.Remove(tween);
                    if (tween.OnComplete != null)
                    {
                        tween.OnComplete();
                    }
                }
                else
                {
                    // Linear interpolation: for From 0.2, To 0.8 and Duration 1, an Elapsed of
                    // 0.25 gives a fill of 0.35.
                    Fill = tween.From + (tween.To - tween.From) * (tween.Elapsed / tween.Duration);
                }
            }

            if (mScaling)
            {
                // The first Tick after UpLevel shows the start scale of 0.8 unchanged. Easing
                // begins on the next Tick.
                if (mScaleFresh)
                {
                    mScaleFresh = false;
                }
                else
                {
                    mScaleElapsed += dt;
                    if (mScaleElapsed >= UpLevelScaleSeconds)
                    {
                        IconScale = UpLevelEndScale;
                        mScaling = false;
                    }
                    else
                    {
                        IconScale = UpLevelStartScale +
                            (UpLevelEndScale - UpLevelStartScale) * OutBack(mScaleElapsed / UpLevelScaleSeconds);
                    }
                }
            }

            return true;
        }

        private sealed class FillTween
        {
            public double From;
            public double To;
            public double Duration;
            public double Elapsed;
            public Action OnComplete;
        }
    }
}
