/*
 * Builds a sorted picker list of formula indicators and looks entries up by typed text. Load reads
 * the first indicator group from the settings file, wraps each entry in a FormulaDefinition, sorts
 * by code, and replaces Data through UpdateModel. Items can match text as a prefix, while the
 * model's Match looks for an exact code first and then a name.
 */
using Base;
using Base.DataSet.Formula;
using System;
using System.Collections.Generic;

namespace ZalmeLin.Chart.Pages.Formulas
{
    public class FormulaSelectorItem
    {
        FormulaModelInfo _model;

        internal FormulaSelectorItem(FormulaModelInfo info)
        {
            _model = info;
        }

        public bool Match(string s)
        {
            // This is a prefix test: it compares at most s.Length characters, case-sensitively.
            // "MA" matches code "MACD", "MACD" does not match code "MA", and an empty string
            // matches every item.
            int sl = s.Length;
            return String.Compare(Code, 0, s, 0, sl) == 0 || String.Compare(Name, 0, s, 0, sl) == 0;
        }

        public string Code { get { return _model.Definition.Formula.Code; } }
        public string Name { get { return _model.Definition.Formula.Name; } }
        public FormulaModelInfo Model { get { return _model; } }
    }

    public class FormulaSelectorModel
    {
        public IList<FormulaSelectorItem> Data { get; set; }

        public FormulaSelectorModel()
        {
            Data = new List<FormulaSelectorItem>();
            Load();
        }

        public void Load()
        {
            var fmls = Context.Settings.formulaFile.Indicator[0];
            var fdfs = new FormulaDefinition[fmls.Count];
            for (int i = 0; i < fdfs.Length; i++)
            {
                fdfs[i] = new FormulaDefinition() { Formula = fmls[i] };
            }
            // The sort uses culture-sensitive string comparison on the code.
            Array.Sort(fdfs, (a, b) => { return a.Formula.Code.CompareTo(b.Formula.Code); });

            var lst = new List<FormulaModelInfo>();
            for (int i = 0; i < fdfs.Length; i++)
            {
                lst.Add(new FormulaModelInfo(Context.AppContext.IsFixedSize, fdfs[i]));
            }

            UpdateModel(lst);
        }

        /// <summary>
        /// Clears Data before refilling, so earlier items are dropped rather than duplicated.
        /// </summary>
        internal void UpdateModel(List<FormulaModelInfo> lst)
        {
            Data.Clear();
            for (int i = 0; i < lst.Count; i++)
                Data.Add(new FormulaSelectorItem(lst[i]));
        }

        public FormulaSelectorItem Match(string text)
        {
            // Checks all codes, ignoring case, before any name, so a code match wins over a name
            // match. The first hit wins, and null is returned when nothing matches.
            var found = false;
            FormulaSelectorItem fsiOut = null;
            for (int i = 0; !found && i < Data.Count; i++)
            {
                var fsi = Data[i];
                if (fsi.Code.Equals(text, StringComparison.OrdinalIgnoreCase))
                {
                    fsiOut = fsi;
                    found = true;
                }
            }
            for (int i = 0; !found && i < Data.Count; i++)
            {
                var fsi = Data[i];
                if (fsi.Name.Equals(text, StringComparison.OrdinalIgnoreCase))
                {
                    fsiOut = fsi;
                    found = true;
                }
            }
            return fsiOut;
        }

    }
}
