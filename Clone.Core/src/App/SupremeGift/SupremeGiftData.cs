using System;
using System.Collections.Generic;

namespace Clone.Core.App.SupremeGift
{
	/// <summary>One supreme-gift level as the server refresh sends it.</summary>
	public sealed class SupremeGiftLevelInput
	{
		/// <summary>
		/// The cumulative recharge (raw currency) needed to reach this gear.
		/// </summary>
		public long PayProgress;

		/// <summary>
		/// The daily base rebate a player on this gear earns.
		/// </summary>
		public long DailyBaseRebate;

		/// <summary>
		/// The one-time level-up bonus.
		/// </summary>
		public long LevelRebate;
	}


	/// <summary>The refresh input the supreme-gift data is built from. The daily ratios arrive ×100
	/// and are de-scaled when applied.</summary>
	public sealed class SupremeGiftRefreshInput
	{
		/// <summary>Cumulative recharge.</summary>
		public long CzProgress;

		/// <summary>Midnight reference the frame carries.</summary>
		public long ResetTime;

		/// <summary>True when today's wheel draw has already been taken.</summary>
		public bool TodayAwardGained;

		/// <summary>Claim bitmask: bit j marks gear j+1 claimed.</summary>
		public long GainStep;

		/// <summary>The daily ratios, ×100.</summary>
		public long[] DailyRatios = new long[0];

		/// <summary>
		/// Per-level config, in level order.
		/// </summary>
		public List<SupremeGiftLevelInput> LevelConfig = new List<SupremeGiftLevelInput>();

		/// <summary>Per-gear free-award estimate.</summary>
		public long[] EstFreeAwards = new long[0];
	}


	/// <summary>
	/// One supreme-gift level as the refresh presents it, with its free-award estimate.
	/// </summary>
	public sealed class SupremeGiftLevel
	{
		/// <summary>The 1-indexed gear number.</summary>
		public int Level;

		/// <summary>The daily base rebate this level pays.</summary>
		public long DailyBaseRebate;

		/// <summary>The free-award estimate for this gear.</summary>
		public long EstFreeAward;

		/// <summary>The one-time level-up bonus.</summary>
		public long LevelRebate;

		/// <summary>Cumulative recharge threshold to reach this gear (raw currency).</summary>
		public long Progress;

		/// <summary>True once this gear's level-up bonus is claimed.</summary>
		public bool Gain;

		/// <summary>
		/// The display bucket this level falls in (see <see cref="SupremeGiftData.GetLevelGear"/>).
		/// </summary>
		public int DisplayGear;
	}


	/// <summary>
	/// The supreme-gift sidebar's state holder: levels, recharge progress, unclaimed
	/// bonuses, the daily wheel and the sound cues.
	/// </summary>
	public sealed class SupremeGiftData
	{
		/// <summary>
		/// Wheel music key for display gear 1.
		/// </summary>
		public const string TurnLower = "dlfl_zd01";

		/// <summary>
		/// Wheel music key for display gear 2.
		/// </summary>
		public const string TurnIntermediate = "dlfl_zd02";

		/// <summary>
		/// Wheel music key for display gear 3.
		/// </summary>
		public const string TurnSenior = "dlfl_zd03";

		/// <summary>
		/// Award music key for a bet at or below the middle daily ratio.
		/// </summary>
		public const string AwardLower = "dlfl_bj01";

		/// <summary>
		/// Award music key for a bet above the middle daily ratio.
		/// </summary>
		public const string AwardSenior = "dlfl_bj02";

		/// <summary>The first level number of each display gear.</summary>
		public static readonly int[] LevelGearIndex = new int[] { 1, 4, 7 };

		private readonly List<SupremeGiftLevel> mLevels = new List<SupremeGiftLevel>();
		private readonly List<long> mDailyRatios = new List<long>();
		private readonly List<long> mAscDailyRatios = new List<long>();
		private readonly List<int> mUnCollected = new List<int>();
		private long mResetTime;
		private long mCurCZProgress;
		private long mNeedCZProcess;
		private int mCurLevel;
		private int mNextLevel;
		private bool mTodayAwardGained;

		/// <summary>Back to the fresh state.</summary>
		public void Reset()
		{
			// Reset leaves progress, next level, needed recharge and the sorted ratios untouched;
			// Set overwrites all of them right after.
			mLevels.Clear();
			mDailyRatios.Clear();
			mUnCollected.Clear();
			mResetTime = 0;
			mCurLevel = 0;
			mTodayAwardGained = false;
		}


		/// <summary>
		/// Applies a refresh. Bit j of GainStep marks gear j+1 claimed; each level joins
		/// its free-award estimate by index. CurLevel becomes the highest gear whose
		/// threshold the cumulative recharge reached.
		/// </summary>
		public void Set(SupremeGiftRefreshInput data)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}
			Reset();
			mCurCZProgress = data.CzProgress;
			mResetTime = data.ResetTime;
			mTodayAwardGained = data.TodayAwardGained;
			foreach (long ratio in data.DailyRatios)
			{
				// Integer division truncates the ×100 ratio: 250 becomes 2, and 99 becomes 0.
				mDailyRatios.Add(ratio / 100);
			}
			BuildAscDailyRatios();
			for (int i = 1; i <= data.LevelConfig.Count; i++)
			{
				SupremeGiftLevelInput entry = data.LevelConfig[i - 1];
				// CurLevel is the last level whose threshold the recharge meets, not the first
				// unmet one minus one; out-of-order thresholds can raise it past a gear not
				// reached.
				if (mCurCZProgress >= entry.PayProgress)
				{
					mCurLevel = i;
				}
				bool claimed = false;
				// Claim bits are read only for gears reached so far; bits for later gears are
				// ignored and those gears never enter the unclaimed list.
				if (mCurLevel >= i)
				{
					// Gear i reads bit i-1: GainStep 5 (binary 101) marks gears 1 and 3 claimed.
					long bit = (data.GainStep >> (i - 1)) & 1;
					if (bit != 0)
					{
						claimed = true;
					}
					else
					{
						mUnCollected.Add(i);
					}
				}
				SupremeGiftLevel level = new SupremeGiftLevel
				{
					Level = i,
					DailyBaseRebate = entry.DailyBaseRebate,
					EstFreeAward = i - 1 < data.EstFreeAwards.Length ? data.EstFreeAwards[i - 1] : 0,
					LevelRebate = entry.LevelRebate,
					Progress = entry.PayProgress,
					Gain = claimed,
				};
				// With first levels {1, 4, 7}: levels 1-3 are gear 1, 4-6 gear 2, 7 and up gear 3.
				for (int g = 1; g <= LevelGearIndex.Length; g++)
				{
					if (level.Level >= LevelGearIndex[g - 1])
					{
						level.DisplayGear = g;
					}
				}
				mLevels.Add(level);
			}
			mNextLevel = mCurLevel + 1;
			// At the last gear the next level stays at the last gear, so GetNextLevel never points
			// past the list.
			if (mCurLevel == mLevels.Count)
			{
				mNextLevel = mCurLevel;
			}
			// At max, or with no levels, nothing is owed; otherwise e.g. next threshold 5000 with
			// progress 3200 owes 1800.
			mNeedCZProcess = JudgeIsMax() || mNextLevel < 1 || mNextLevel > mLevels.Count
				? 0 : mLevels[mNextLevel - 1].Progress - mCurCZProgress;
		}


		/// <summary>All levels in config order.</summary>
		public IReadOnlyList<SupremeGiftLevel> GetAllLevelConfig()
		{
			return mLevels;
		}

		/// <summary>The daily ratios, de-scaled.</summary>
		public IReadOnlyList<long> GetDailyRatios()
		{
			return mDailyRatios;
		}

		/// <summary>The shipped midnight reference.</summary>
		public long GetResetTime()
		{
			return mResetTime;
		}

		/// <summary>The gear count the recharge reached.</summary>
		public int GetCurLevel()
		{
			return mCurLevel;
		}

		/// <summary>CurLevel+1, or CurLevel at the ceiling.</summary>
		public int GetNextLevel()
		{
			return mNextLevel;
		}

		/// <summary>The recharge still owed to the next gear.</summary>
		public long GetNeedCZ()
		{
			return mNeedCZProcess;
		}

		/// <summary>The cumulative recharge.</summary>
		public long GetCurCZProgress()
		{
			return mCurCZProgress;
		}

		/// <summary>Level 0 reads as level 1, out of range reads null.</summary>
		public SupremeGiftLevel GetLevelConfig(int level)
		{
			if (level == 0)
			{
				// Level 0 (no gear reached) is served as gear 1 so the page always has a config to
				// show.
				level = 1;
			}
			if (level < 1 || level > mLevels.Count)
			{
				return null;
			}
			return mLevels[level - 1];
		}

		/// <summary>True when CurLevel is the last level.</summary>
		public bool JudgeIsMax()
		{
			return mCurLevel == mLevels.Count;
		}

		/// <summary>Any level-up bonus still unclaimed.</summary>
		public bool HasUnCollectedLevel()
		{
			return mUnCollected.Count != 0;
		}

		/// <summary>The daily wheel is available: has a gear AND has not drawn today.</summary>
		public bool CheckDailyTurnTable()
		{
			return mCurLevel != 0 && !mTodayAwardGained;
		}

		/// <summary>Either a level bonus or the daily wheel is waiting.</summary>
		public bool CheckHasAward()
		{
			return (mUnCollected.Count != 0 || CheckDailyTurnTable());
		}

		/// <summary>Marks today's wheel draw as taken.</summary>
		public void SetTodayTurnAward()
		{
			mTodayAwardGained = true;
		}

		/// <summary>Marks a level's bonus claimed.</summary>
		public void GainLevelAward(int level)
		{
			// No range check: a level outside 1..count throws.
			mLevels[level - 1].Gain = true;
		}

		/// <summary>
		/// Drops a claimed level from the unclaimed list; false when it was not listed.
		/// </summary>
		public bool ReduceUnCollectedLevel(int level)
		{
			int index = mUnCollected.IndexOf(level);
			if (index < 0)
			{
				return false;
			}
			mUnCollected.RemoveAt(index);
			return true;
		}

		/// <summary>
		/// The level the page should be showing: gear 1 with no gear reached; otherwise the first
		/// unclaimed gear, else the current gear while the daily wheel is available, else the next gear.
		/// </summary>
		public int GetUnCollectedLevel()
		{
			if (mCurLevel == 0)
			{
				return 1;
			}
			if (mUnCollected.Count > 0)
			{
				return mUnCollected[0];
			}
			if (CheckDailyTurnTable())
			{
				return mCurLevel;
			}
			return mNextLevel;
		}

		/// <summary>The progress bar's range between the prior and next gear thresholds and the progress
		/// made within it; at the last gear the range is measured from the gear before it.</summary>
		public void GetCurCZGear(out long range, out long made)
		{
			long prior = 0;
			if (mCurLevel != 0)
			{
				// At the last gear the bar spans from the gear before it, so it shows full rather
				// than an empty 0-width range; with a single level and max reached this index is
				// -1 and throws.
				prior = JudgeIsMax() ? mLevels[mCurLevel - 2].Progress : mLevels[mCurLevel - 1].Progress;
			}
			// Assumes at least one level; with none, mNextLevel is 1 and this throws.
			long next = mLevels[mNextLevel - 1].Progress;
			range = next - prior;
			made = mCurCZProgress - prior;
		}

		/// <summary>
		/// The display gear a level number falls in: the highest gear whose first level
		/// (<see cref="LevelGearIndex"/>) the level reaches; 1 by default.
		/// </summary>
		public static int GetLevelGear(int level)
		{
			int gear = 1;
			for (int i = 1; i <= LevelGearIndex.Length; i++)
			{
				if (level >= LevelGearIndex[i - 1])
				{
					gear = i;
				}
			}
			return gear;
		}

		/// <summary>The 1-based positions of every daily ratio equal to the given multiple
		/// (the multiple arrives ×100 and is de-scaled first).</summary>
		public List<int> GetMultipleValueGrade(long multiple)
		{
			List<int> grades = new List<int>();
			// The multiple is de-scaled the same way as the stored ratios so both sides truncate
			// alike: 350 compares as 3.
			multiple /= 100;
			for (int i = 1; i <= mDailyRatios.Count; i++)
			{
				if (mDailyRatios[i - 1] == multiple)
				{
					grades.Add(i);
				}
			}
			return grades;
		}

		/// <summary>
		/// Picks the wheel music by the level's display gear (1 → zd01, 2 → zd02, 3 → zd03),
		/// and the award music by the bet: at or below the middle of the sorted distinct daily
		/// ratios picks the lower cue, above it the senior one.
		/// </summary>
		public void GetAwardMusic(int level, long bet, out string turnMusic, out string awardMusic)
		{
			int gear = GetLevelGear(level);
			turnMusic = null;
			if (gear == 1)
			{
				turnMusic = TurnLower;
			}
			else if (gear == 2)
			{
				turnMusic = TurnIntermediate;
			}
			else if (gear == 3)
			{
				turnMusic = TurnSenior;
			}
			// The threshold is the lower middle of the distinct sorted ratios: {1, 2, 5, 10} gives
			// 2 and {1, 2, 5} gives 2; with no ratios any bet at or below 0 is "lower".
			long threshold = mAscDailyRatios.Count == 0 ? 0 : mAscDailyRatios[(mAscDailyRatios.Count + 1) / 2 - 1];
			awardMusic = bet <= threshold ? AwardLower : AwardSenior;
		}

		/// <summary>
		/// Rebuilds the sorted, distinct copy of the de-scaled daily ratios used as the
		/// award music's comparison basis.
		/// </summary>
		private void BuildAscDailyRatios()
		{
			mAscDailyRatios.Clear();
			foreach (long ratio in mDailyRatios)
			{
				// Duplicates are dropped before sorting so repeated ratios do not shift the
				// middle.
				if (!mAscDailyRatios.Contains(ratio))
				{
					mAscDailyRatios.Add(ratio);
				}
			}
			mAscDailyRatios.Sort();
		}
	}
}
