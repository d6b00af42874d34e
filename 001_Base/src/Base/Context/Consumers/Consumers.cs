using System;
using Base.DataSet.Formula;
using Base.DataSet.Historic;
using Base.Drawing.Context;

namespace Base.Context.Consumers
{
    /// <summary>
    /// Receives the history data set of the frame as it is created and updated.
    /// </summary>
    internal interface IHistoricConsumer
    {
        void HistoricDataSetCreated(HistoricModelInfo model);

        void HistoricDataSetUpdated(Base.DataSet.OperationInfo result);
    }

    /// <summary>
    /// Receives the view changes of the frame: dimensions, zoom, horizontal scroll, transform.
    /// </summary>
    internal interface IEnvironmentConsumer
    {
        void MasterDimensionsChanged();

        void ZoomLevelChanged();

        void LogicFrameScrolledHorizontal(IBoardContext bc);

        void TransformTypeChanged();
    }

    /// <summary>
    /// Receives the end of a workspace (study) load.
    /// </summary>
    internal interface IStudyConsumer
    {
        void StudyLoaded(object sender, EventArgs e);
    }

    /// <summary>
    /// Receives the life of the formula data sets.
    /// </summary>
    internal interface IFormulaConsumer
    {
        void FormulaDataSetCreated(FormulaModelInfo model);

        void FormulaDataSetUpdated(object id, EventArgs e);

        void FormulaDataSetDestroyed(object id);
    }

    /// <summary>
    /// Marks a panel that serves calculations; its callers use no members.
    /// </summary>
    internal interface IMathService
    {
    }

    /// <summary>
    /// Marks a panel that provides data to outside parts; its callers use no members.
    /// </summary>
    internal interface IExternalProvider
    {
    }
}
