using System;
using System.Collections.Generic;

namespace Clone.Core.Billionaire
{
    /// <summary>
    /// Boards drawn from the config's tables. A main board is five reels of four cells, each reel
    /// cut into blocks by a column shape and each block one symbol; scatters land one per reel, the
    /// random-wild feature adds plain wilds, free boards add multiplier wilds, and respin boards are
    /// fillers with coins, diamonds and cash boxes.
    /// </summary>
    public sealed class BillionaireRandomBoards : IBillionaireBoardSource
    {
        private const int Reels = 5;
        private const int ReelCells = 4;
        private const int RespinCells = BillionaireRespin.BoardSide * BillionaireRespin.BoardSide;

        private readonly BillionaireMockRng _rng;
        private readonly BillionaireMockConfig _config;

        public BillionaireRandomBoards(BillionaireMockRng rng, BillionaireMockConfig config)
        {
            _rng = rng ?? throw new ArgumentNullException("rng");
            _config = config ?? throw new ArgumentNullException("config");
        }

        /// <summary>
        /// The kind every main board is drawn as; null draws the kind from the trigger rates.
        /// </summary>
        public BillionaireMainKind? ForcedKind { get; set; }

        public BillionaireMainDraw NextMain()
        {
            BillionaireMainKind kind = ForcedKind ?? DrawKind();
            int[] cells = DrawReels();
            // Only a free trigger shows the full scatter count, so the trigger rate alone decides
            // how often a main board opens the free game.
            PlaceScatters(cells, kind == BillionaireMainKind.FreeTrigger
                ? BillionaireMockConfig.TempMaxScatter : BillionaireMockConfig.TempMaxScatter - 1,
                kind == BillionaireMainKind.FreeTrigger);

            bool randomWild = _rng.Chance(_config.TempRandomWildRate);
            if (randomWild) PlaceRandomWilds(cells);
            return new BillionaireMainDraw
            {
                Cells = cells,
                RandomWild = randomWild,
                RespinTrigger = kind == BillionaireMainKind.RespinTrigger,
            };
        }

        public int[] NextFree()
        {
            int[] cells = DrawReels();
            // Free boards may show the full count, which retriggers the free game.
            PlaceScatters(cells, BillionaireMockConfig.TempMaxScatter, false);
            int wilds = _rng.Pick(BillionaireMockConfig.TempMultiplierWildsPerFreeBoard);
            foreach (int cell in FreeCells(cells, wilds))
            {
                int multiplier = BillionaireMockConfig.TempWildMultipliers[_rng.Pick(BillionaireMockConfig.TempWildMultiplierWeights)];
                cells[cell] = BillionaireIds.WildBase + multiplier;
            }
            return cells;
        }

        public BillionaireRespinDraw NextRespin(int step, int pos, int size)
        {
            var cells = new int[RespinCells];
            var used = new bool[RespinCells];
            int fillers = BillionaireMockConfig.LastFiller - BillionaireMockConfig.FirstFiller + 1;
            for (int i = 0; i < RespinCells; i++) cells[i] = BillionaireMockConfig.FirstFiller + _rng.NextInt(fillers);

            int coins = _rng.Pick(BillionaireMockConfig.TempCoinsPerStep);
            for (int n = 0; n < coins; n++)
                Put(cells, used, -1, BillionaireIds.CoinBase
                    + BillionaireMockConfig.TempCoinValueTenths[_rng.Pick(BillionaireMockConfig.TempCoinValueWeights)], null);

            // The bigger the collector, the fewer diamonds: row size - 2 of the table.
            double[][] byLevel = BillionaireMockConfig.TempDiamondsPerStepByLevel;
            int diamonds = _rng.Pick(byLevel[Math.Min(Math.Max(size - 2, 0), byLevel.Length - 1)]);
            for (int n = 0; n < diamonds; n++)
                Put(cells, used, -1, BillionaireIds.DiamondBase
                    + BillionaireMockConfig.TempDiamondValueTenths[_rng.Pick(BillionaireMockConfig.TempDiamondValueWeights)], null);

            var draw = new BillionaireRespinDraw { Cells = cells };
            bool[] collector = BillionaireRespin.CollectorCells(pos, size);
            int boxes = _rng.Pick(BillionaireMockConfig.TempBoxesPerStep);
            for (int n = 0; n < boxes; n++)
            {
                bool inside = _rng.Chance(BillionaireMockConfig.TempBoxInsideCollectorShare);
                int cell = Put(cells, used, inside ? 1 : 0, BillionaireIds.Box, collector);
                // Only a box the collector covers opens, so only it carries items.
                if (cell >= 0 && collector[cell]) draw.BoxItems.Add((int[])BillionaireMockConfig.TempBoxItems.Clone());
            }
            return draw;
        }

        private BillionaireMainKind DrawKind()
        {
            if (_rng.Chance(_config.TempFreeTriggerRate)) return BillionaireMainKind.FreeTrigger;
            if (_rng.Chance(_config.TempRespinTriggerRate)) return BillionaireMainKind.RespinTrigger;
            return BillionaireMainKind.Plain;
        }

        /// <summary>Each reel is cut by a drawn shape and every block takes one symbol of the reel's weights.</summary>
        private int[] DrawReels()
        {
            var cells = new int[Reels * ReelCells];
            for (int reel = 0; reel < Reels; reel++)
            {
                int[] shape = BillionaireMockConfig.TempColumnShapes[_rng.Pick(BillionaireMockConfig.TempColumnShapeWeights)];
                int row = 0;
                foreach (int block in shape)
                {
                    int symbol = BillionaireIds.FirstLineSymbol + _rng.Pick(BillionaireMockConfig.TempSymbolWeights[reel]);
                    for (int k = 0; k < block; k++, row++) cells[reel * ReelCells + row] = symbol;
                }
            }
            return cells;
        }

        /// <summary>
        /// At most one scatter per reel, each reel by its own rate, at most max in all; exact tops the
        /// count up to max on reels that drew none.
        /// </summary>
        private void PlaceScatters(int[] cells, int max, bool exact)
        {
            var reels = new List<int>();
            var others = new List<int>();
            foreach (int reel in _rng.Permutation(Reels))
            {
                if (_rng.Chance(BillionaireMockConfig.TempScatterColumnRate[reel])) reels.Add(reel);
                else others.Add(reel);
            }
            if (exact) reels.AddRange(others);
            for (int i = 0; i < reels.Count && i < max; i++)
                cells[reels[i] * ReelCells + _rng.NextInt(ReelCells)] = BillionaireIds.Scatter;
        }

        /// <summary>
        /// Plain wilds over cells other than scatters, redrawn until they join a winning group or the
        /// retry guard runs out.
        /// </summary>
        private void PlaceRandomWilds(int[] cells)
        {
            int count = 1 + _rng.Pick(BillionaireMockConfig.TempFlaggedWildCellWeights);
            int[] tried = cells;
            for (int attempt = 0; attempt < BillionaireMockConfig.TempRandomWildRetryGuard; attempt++)
            {
                tried = (int[])cells.Clone();
                foreach (int cell in FreeCells(tried, count)) tried[cell] = BillionaireIds.WildBase;
                if (BillionaireWinRule.Groups(tried, BillionaireMockConfig.TempBetLadder[0]).Count > 0) break;
            }
            Array.Copy(tried, cells, cells.Length);
        }

        /// <summary>Up to count distinct cells holding neither a scatter nor a wild.</summary>
        private IEnumerable<int> FreeCells(int[] cells, int count)
        {
            int taken = 0;
            foreach (int cell in _rng.Permutation(cells.Length))
            {
                if (taken >= count) yield break;
                if (cells[cell] == BillionaireIds.Scatter || BillionaireIds.IsWild(cells[cell])) continue;
                taken++;
                yield return cell;
            }
        }

        private int Put(int[] cells, bool[] used, int inside, int id, bool[] collector)
        {
            // inside: 1 wants a collector cell, 0 a cell outside it, -1 any cell (and needs no
            // collector); a side with no room left falls back to any free cell.
            var candidates = new List<int>();
            for (int pass = 0; pass < 2 && candidates.Count == 0; pass++)
                for (int i = 0; i < cells.Length; i++)
                    if (!used[i] && (pass == 1 || inside < 0 || collector[i] == (inside == 1))) candidates.Add(i);
            if (candidates.Count == 0) return -1;
            int cell = candidates[_rng.NextInt(candidates.Count)];
            cells[cell] = id;
            used[cell] = true;
            return cell;
        }
    }
}
