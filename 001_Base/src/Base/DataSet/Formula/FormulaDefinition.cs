/*
 * Formula model data: FormulaDefinition pairs a compiler output with a formula item, and
 * FormulaModelInfo carries that definition, a historic provider and sync ids that start at -1.
 */
namespace Base.DataSet.Formula
{
    public class FormulaDefinition
    {
        public CompilerOutput output;

        public FormulaAdjustMode AdjustMode
        {
            get
            {
                // The compiler's raw adjust mode is cast straight to the enum.
                return (FormulaAdjustMode)output.AdjustMode;
            }
        }
        public FormulaItem Formula;
    }

    public class FormulaModelInfo : DataSetModelInfo
    {
        public FormulaDefinition Definition { get; private set; }
        internal class SyncInfo
        {
            public int FrameId = -1;
            public int BoardId = -1;
        }

        internal Historic.HistoricDataSet Providers { get; set; }

        public FormulaAdjustMode AdjustMode { get { return Definition.AdjustMode; } }

        internal SyncInfo Sync = new SyncInfo();

        public FormulaModelInfo(bool isFixedSize, FormulaDefinition definition) : base(isFixedSize)
        {
            Definition = definition;
        }
    }
}
