using System;
using System.Collections.Generic;

namespace Clone.Core.Billionaire
{
    /// <summary>
    /// A spin written out board by board: the main board, then the free boards or the respin
    /// boards it leads to, in dealing order.
    /// </summary>
    public sealed class BillionaireScriptedSpin
    {
        public string Label { get; set; }

        public BillionaireMainDraw Main { get; set; }

        public List<int[]> FreeBoards { get; } = new List<int[]>();

        public List<BillionaireRespinDraw> Respins { get; } = new List<BillionaireRespinDraw>();
    }

    /// <summary>
    /// Deals a scripted spin's boards in order; a spin that asks for more boards than the script
    /// holds fails loudly.
    /// </summary>
    public sealed class BillionaireScriptedBoards : IBillionaireBoardSource
    {
        private readonly BillionaireScriptedSpin _script;
        private int _free;
        private int _respin;

        public BillionaireScriptedBoards(BillionaireScriptedSpin script)
        {
            _script = script ?? throw new ArgumentNullException("script");
        }

        public BillionaireMainDraw NextMain()
        {
            if (_script.Main == null) throw new InvalidOperationException("script " + _script.Label + " has no main board");
            return _script.Main;
        }

        public int[] NextFree()
        {
            if (_free >= _script.FreeBoards.Count)
                throw new InvalidOperationException("script " + _script.Label + " ran out of free boards after " + _free);
            return _script.FreeBoards[_free++];
        }

        public BillionaireRespinDraw NextRespin(int step, int pos, int size)
        {
            if (_respin >= _script.Respins.Count)
                throw new InvalidOperationException("script " + _script.Label + " ran out of respin boards at step " + step);
            return _script.Respins[_respin++];
        }
    }
}
