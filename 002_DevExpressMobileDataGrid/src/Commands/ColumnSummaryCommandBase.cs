/*
 * Keeps summary entries in a list chosen by the subclass and matches them to the command column by
 * field name. A real type updates or appends an entry, and None removes all of the column's
 * entries. The command is checked when the column's current type equals its own, so None is
 * checked for a column with no entry.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mobile.DataGrid.Localization;
using DevExpress.Mobile.DataGrid.Internal;
using DevExpress.Utils.Commands;

namespace DevExpress.Mobile.DataGrid.Commands {
    public abstract class ColumnSummaryCommandBase : GridColumnCommand {
        protected abstract SummaryType SummaryType { get; }
        protected abstract IList<GridColumnSummary> Summaries { get; }
        protected ColumnSummaryCommandBase(GridControl control) : base(control) { }
        protected internal override void ExecuteCore(ICommandUIState state) {
            if(SummaryType == SummaryType.None) {
                RemoveSummary();
                return;
            }
            AppendOrChangeSummary();
        }
        protected override void UpdateUIStateCore(ICommandUIState state) {
            state.Enabled = true;
            state.Visible = true;
            state.Checked = ObtainColumnSummaryType() == SummaryType;
        }
        protected GridColumnSummary RemoveSummary() {
            if(!IsColumnValid)
                return null;
            // Walks backwards so that a removal does not shift entries still to be visited. It
            // removes every entry for the field, not just the first.
            for(int i = Summaries.Count - 1; i >= 0; i--) {
                RemoveSummary(Summaries[i]);
            }
            return null;
        }
        protected virtual void RemoveSummary(GridColumnSummary summary) {
            if(summary.FieldName == Column.FieldName)
                Summaries.Remove(summary);
        }
        protected virtual void AppendOrChangeSummary() {
            if(!IsColumnValid)
                return;
            // Changes the last matching entry and stops. With [A:Sum, B:Count] and column B, a Sum
            // command changes index 1; with column C, a third entry is appended.
            for(int i = Summaries.Count - 1; i >= 0; i--) {
                var summary = Summaries[i];
                if(summary.FieldName == Column.FieldName) {
                    Summaries[i].Type = SummaryType;
                    return;
                }
            }
            var fs = new GridColumnSummary(Column.FieldName);
            fs.Type = SummaryType;
            Summaries.Add(fs);
        }
        SummaryType ObtainColumnSummaryType() {
            if(!IsColumnValid)
                return SummaryType.None;
            // Scans forward, so when several entries share the field, the first one decides the
            // checked state.
            foreach(var summary in Summaries) {
                if(summary.FieldName == Column.FieldName)
                    return summary.Type;
            }
            return SummaryType.None;
        }
    }
}
