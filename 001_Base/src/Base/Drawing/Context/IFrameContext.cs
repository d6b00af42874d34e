/*
 * Abstract frame that board contexts query for layout and data: margins, the visible index window
 * Left..Right, the DataTransformer, the record proxy and per-record iteration. IBoardContext needs
 * Margin, Transformer and Proxy to be set before it computes. It also checks IsResetPending and
 * the proxy's download flag before a Height change recomputes. HistoricContext reads IsMin and
 * Close to centre ranges around the last close.
 */
using System;
using Base.Drawing.Calculus;

namespace Base.Drawing.Context
{
    abstract class IFrameContext
    {
        #region Abstract

        public abstract bool IsResetPending { get; protected set; }
        public abstract int CurrentItem { get; set; }
        public abstract int RecordCount { get; }
        internal abstract DataTransformer Transformer { get; set; }

        #region Discretion Data

        public abstract BaseDataProxy Proxy { get; protected set; }
        internal abstract ThicknessData Margin { get; set; }

        #endregion

        #region Interval

        public abstract int Left { get; }
        public abstract int Right { get; }
        public abstract double NetWidth { get; }
        public abstract double Width { get; }

        public abstract bool IsLastDataVisible { get; }

        #endregion


        // info IBoardContext API
        public abstract void SetMasterDimensions(double width, double height);
        public abstract void DestroyFormula(object id);
        public abstract void StartUpdatingFormulaDataSet(object id);
        public abstract IBoardContext GetSlave(object id);
        public abstract IBoardContext GetFormula(object id);
        public abstract double Fx(int x);
        public abstract int InverseFx(double fx);
        public abstract double HalfXWidth();

        public abstract bool IsMin { get; }
        public abstract double Close { get; }

        #endregion Abstract

        public abstract void ForEachRecord(int left, int right, Action<IComparable> action);
    }
}
