/*
 * Builds a chart view from a row container that holds master, formula-panel and foot managers,
 * plus a header, all sharing one FrameContext built around a private ChartStudy. The constructor
 * only assembles these parts; Loaded must be called to initialize the context and subscribe to
 * context, formula, global-command and study events. Context events are fanned out to the
 * managers, and formula events are routed by adjust mode: Inherited and Comparative go to the
 * master, Screen goes to the formula panels. Commands update the study or the context, and the
 * study's busy and loaded notifications drive the opacity and hit-test flags.
 */
using System;
using System.Runtime.CompilerServices;
using Base.App.Commands;
using Base.Board;
using Base.Context;
using Base.Context.Consumers;
using Base.Drawing.Calculus.Zoom;
using Base.Drawing.Context;
using Base.Drawing.Enumerations;
using Base.Board.Tools;
using Base.DataSet;
using Base.DataSet.Formula;
using Base.DataSet.Historic;
using Base.Util;
using OxyPlot;
using ZalmeLin.Chart.Bridge;
using ZalmeLin.Chart.Drawing;
using ZalmeLin.Chart.Drawing.Managers;
using ZalmeLin.Chart.Drawing.Panels;
using ZalmeLin.Chart.Main;
using ZalmeLin.Chart.Pages;
using ZalmeLin.Chart.Pages.Chart;
using ZalmeLin.Chart.Pages.Models;
using ZalmeLin.Chart.Pages.Tools;
using ZalmeLin.Chart.Workspace;
using ZalmeLin.Legacy.Containers.Splitters;
using ZalmeLin.Models;

namespace ZalmeLin.Controls
{
	
	public class ChartControlModel : IEnvironmentConsumer, IStudyConsumer
	{
	
		/// <summary>
		/// Exposes the foot manager's container as a BaseModel.
		/// </summary>
		public BaseModel footModel
		{
			get
			{
				return adminFoot.footContainer;
			}
		}
		
		public bool IsMin
		{
			get
			{
				return this.FrameCtx.IsMin;
			}
		}


		/// <summary>
		/// These formula members pass straight through to FrameCtx.Formulas.
		/// </summary>
		public bool hasFormula(FormulaModelInfo info)
		{
			return this.FrameCtx.Formulas.hasFormula(info);
		}

		
		public bool IsSlave(FormulaModelInfo info)
		{
			return this.FrameCtx.Formulas.IsSlave(info);
		}

	
		public void DestroySlaves()
		{
			this.FrameCtx.Formulas.DestroySlaves();
		}

		public void CreateAutoFormulaDataSet(FormulaModelInfo model)
		{
			this.FrameCtx.Formulas.CreateAutoFormulaDataSet(model);
		}

		
		public BaseModel MasterModel
		{
			get
			{
				return this.adminMaster.master;
			}
		}

		
		public BaseModel HeaderModel
		{
			get
			{
				return this.header;
			}
		}
		
		/// <summary>
		/// The index is used as given, with no range check; valid values run from 0 to FormulaCount
		/// - 1.
		/// </summary>
		public BaseModel FormulaModel(int i)
		{
			return this.adminFormulas.items[i].LeftItem;
		}
		
		/// <summary>
		/// Example: with FormulaCount 1 nothing happens; with 2 or more, the formula of the second
		/// row (index 1) is destroyed if that row's left item is a FormulaPanel.
		/// </summary>
		public void RemoveSecondView()
		{
			if (this.FormulaCount > 1)
			{
				FormulaPanel formulaPanel = this.adminFormulas.items[1].LeftItem as FormulaPanel;
				if (formulaPanel != null)
				{
					this.FrameCtx.DestroyFormula(formulaPanel.FormulaId);
				}
			}
		}
		
		/// <summary>
		/// Add and remove go straight to the master panel's event, so subscribers are held there.
		/// </summary>
		public event EventHandler<int> OnFavoriteClick
		{
			add
			{
				this.adminMaster.master.OnFavoriteClick += value;
			}
			remove
			{
				this.adminMaster.master.OnFavoriteClick -= value;
			}
		}
		
		public int FormulaCount
		{
			get
			{
				return this.adminFormulas.items.Count;
			}
		}
		
		/// <summary>
		/// The study field is initialized before this body runs, so FrameContext receives a live
		/// study. The root container and FrameCtx are created before the managers that attach to
		/// them. isLoaded is true from here on, so each handler acts as soon as it is subscribed.
		/// </summary>
		public ChartControlModel()
		{
			this.rootContainer = new RowContainerModel();
			this.FrameCtx = new FrameContext(Globals.Margin, this.study);
			this.adminMaster = new MasterManager(this.rootContainer, this.FrameCtx);
			this.adminFormulas = new FormulaPanelManager(this.rootContainer, this.FrameCtx);
			this.adminFoot = new FootManager(this.rootContainer, this.FrameCtx);
			this.header = new HeaderManager(this.FrameCtx);
			this.isLoaded = true;
		}

		
		/// <summary>
		/// The context is initialized before any handler is attached; nothing is subscribed until
		/// this runs.
		/// </summary>
		public void Loaded()
		{
			DatamodelsManager.Current.HstManager.InitializeContext(this.FrameCtx);
			this.RegisterChartHandlers();
			this.RegisterStudyHandlers();
		}
		
		/// <summary>
		/// BusyStateChanged is assigned, not added, so it replaces any earlier handler on that
		/// delegate.
		/// </summary>
		public void RegisterStudyHandlers()
		{
			GlobalRelayer.Command += this.Ctx_OnCommand;
			this.study.BusyStateChanged = new EventHandler<BoolEventArgs>(this.Ctx_BusyStateChanged);
			this.study.ChartStudyLoaded += new EventHandler(this.Ctx_StudyLoaded);
		}

		
		/// <summary>
		/// The context registers its own handlers before this model subscribes to its events.
		/// </summary>
		public void RegisterChartHandlers()
		{
			this.FrameCtx.RegisterHandlers();

			this.FrameCtx.LogicFrameScrolledVertical += this.context_LogicFrameScrolledVertical;
			this.FrameCtx.LogicFrameScrolledHorizontal += this.context_LogicFrameScrolledHorizontal;
			this.FrameCtx.MasterDimensionsChanged += this.context_MasterDimensionsChanged;
			this.FrameCtx.ZoomLevelChanged += this.context_ZoomLevelChanged;
			this.FrameCtx.TransformTypeChanged += this.context_TransformTypeChanged;
			this.FrameCtx.HistoricDataSetCreated += this.context_HistoricDataSetCreated;
			this.FrameCtx.HistoricDataSetUpdated += this.context_HistoricDataSetUpdated;
			this.FrameCtx.Formulas.FormulaDataSetCreated += this.formulas_FormulaDataSetCreated;
			this.FrameCtx.Formulas.FormulaDataSetDestroyed += this.formulas_FormulaDataSetDestroyed;
			this.FrameCtx.Formulas.FormulaDataSetFailed += this.formulas_FormulaDataSetFailed;
			this.FrameCtx.Formulas.FormulaDataSetUpdated += this.formulas_FormulaDataSetUpdated;
			this.FrameCtx.CrossPointChanged += this.FrameCtx_CrossPointChanged;
		}

		/// <summary>
		/// Passes one pointer position to master, formula panels and foot so they track together,
		/// and redraws the header.
		/// </summary>
		private void FrameCtx_CrossPointChanged(object sender, OxyMouseEventArgs e)
		{
			this.adminMaster.master.broaded_PointerMoved(sender, e);
			this.adminFormulas.OnParentMouseMove(sender, e, true);
			this.header.InvalidatePlot(true);
			this.adminFoot.footContainer.broaded_PointerMoved(sender, e);
		}
		
		/// <summary>
		/// Redraws the master and formula panels but not the foot.
		/// </summary>
		private void Invalidate()
		{
			this.adminMaster.master.InvalidatePlot(false);
			this.adminFormulas.Invalidate();
		}
		
		/// <summary>
		/// Unlike the other context handlers, vertical scrolling is not gated on isLoaded.
		/// </summary>
		private void context_LogicFrameScrolledVertical(object sender, EventArgs e)
		{
			this.LogicFrameScrolledVertical(sender as IBoardContext);
		}
		
		private void context_LogicFrameScrolledHorizontal(object sender, EventArgs e)
		{
			if (!this.isLoaded)
			{
				return;
			}
			this.LogicFrameScrolledHorizontal(sender as IBoardContext);
		}
		
		private void context_MasterDimensionsChanged(object sender, EventArgs e)
		{
			if (!this.isLoaded)
			{
				return;
			}
			this.MasterDimensionsChanged();
		}
		
		private void context_ZoomLevelChanged(object sender, ZoomEventArgs e)
		{
			if (!this.isLoaded)
			{
				return;
			}
			this.ZoomLevelChanged();
		}
		
		private void context_TransformTypeChanged(object sender, EventArgs e)
		{
			if (!this.isLoaded)
			{
				return;
			}
			this.TransformTypeChanged();
		}
		
		/// <summary>
		/// Ignored while the proxy is downloading. The managers receive the new data set before the
		/// study, which may then resume a pending load or copy the query back into its frame.
		/// </summary>
		private void context_HistoricDataSetCreated(object sender, EventArgs e)
		{
			if (!this.isLoaded)
			{
				return;
			}
			if (!this.FrameCtx.Proxy.IsDownloadInProgress)
			{
				HistoricModelInfo historicModelInfo = sender as HistoricModelInfo;
				this.HistoricDataSetCreated(historicModelInfo);
				this.study.HistoricDataSetCreated(historicModelInfo);
			}
		}
		
		private void context_HistoricDataSetUpdated(object sender, EventArgs e)
		{
			if (!this.isLoaded)
			{
				return;
			}
			if (this.isLoaded && !this.FrameCtx.Proxy.IsDownloadInProgress)
			{
				this.HistoricDataSetUpdated(sender as OperationInfo);
			}
		}
		
		private void formulas_FormulaDataSetCreated(object sender, EventArgs e)
		{
			if (!this.isLoaded)
			{
				return;
			}
			this.FormulaDataSetCreated(sender as FormulaModelInfo);
		}

		private void formulas_FormulaDataSetUpdated(object sender, EventArgs e)
		{
			if (!this.isLoaded)
			{
				return;
			}
			this.FormulaDataSetUpdated(sender, e);
		}
		
		private void formulas_FormulaDataSetDestroyed(object sender, EventArgs e)
		{
			this.FormulaDataSetDestroyed(sender);
		}
		
		private void formulas_FormulaDataSetFailed(object sender, EventArgs e)
		{
		}
		
		/// <summary>
		/// Inherited and Comparative formulas draw on the master panel and Screen formulas get
		/// their own panel; any other mode is ignored.
		/// </summary>
		internal void FormulaDataSetCreated(FormulaModelInfo model)
		{
			this.FrameCtx.Formulas.LocateFormulaInfo(model);
			switch (model.AdjustMode)
			{
			case FormulaAdjustMode.Inherited:
			case FormulaAdjustMode.Comparative:
				this.adminMaster.FormulaDataSetCreated(model);
				return;
			case FormulaAdjustMode.Screen:
				this.adminFormulas.FormulaDataSetCreated(model);
				break;
			default:
				return;
			}
		}

		
		/// <summary>
		/// Unknown ids are ignored; known ones are routed by adjust mode, as on creation.
		/// </summary>
		public void FormulaDataSetUpdated(object id, EventArgs e)
		{
			FormulaContext formulaContext = this.FrameCtx.Formulas.LocateFormulaInfo(id);
			if (formulaContext == null)
			{
				return;
			}
			switch (formulaContext.AdjustMode)
			{
			case FormulaAdjustMode.Inherited:
			case FormulaAdjustMode.Comparative:
				this.adminMaster.FormulaDataSetUpdated(id, e);
				return;
			case FormulaAdjustMode.Screen:
				this.adminFormulas.FormulaDataSetUpdated(id, e);
				break;
			default:
				return;
			}
		}
		
		/// <summary>
		/// Routed like updates, but the located context is used without a null check.
		/// </summary>
		public void FormulaDataSetDestroyed(object id)
		{
			FormulaContext formulaContext = this.FrameCtx.Formulas.LocateFormulaInfo(id);
			switch (formulaContext.AdjustMode)
			{
			case FormulaAdjustMode.Inherited:
			case FormulaAdjustMode.Comparative:
				this.adminMaster.FormulaDataSetDestroyed(id);
				return;
			case FormulaAdjustMode.Screen:
				this.adminFormulas.FormulaDataSetDestroyed(id);
				break;
			default:
				return;
			}
		}
		
		internal void HistoricDataSetCreated(HistoricModelInfo model)
		{
			if (this.adminMaster != null)
			{
				this.adminMaster.HistoricDataSetCreated(model);
			}
			if (this.adminFoot != null)
			{
				this.adminFoot.HistoricDataSetCreated(model);
			}
		}
		
		/// <summary>
		/// Results with a count of zero or less are dropped; formula panels are not notified of
		/// historic updates.
		/// </summary>
		internal void HistoricDataSetUpdated(OperationInfo result)
		{
			if (result.Count > 0)
			{
				if (this.adminMaster != null)
				{
					this.adminMaster.HistoricDataSetUpdated(result);
				}
				if (this.adminFoot != null)
				{
					this.adminFoot.HistoricDataSetUpdated(result);
				}
			}
		}

		
		public void MasterDimensionsChanged()
		{
			if (this.adminMaster != null)
			{
				this.adminMaster.MasterDimensionsChanged();
			}
			if (this.adminFormulas != null)
			{
				this.adminFormulas.MasterDimensionsChanged();
			}
			this.adminFoot.MasterDimensionsChanged();
		}

		
		public void ZoomLevelChanged()
		{
			if (this.adminMaster != null)
			{
				this.adminMaster.ZoomLevelChanged();
			}
			if (this.adminFormulas != null)
			{
				this.adminFormulas.ZoomLevelChanged();
			}
			this.adminFoot.ZoomLevelChanged();
		}
		
		/// <summary>
		/// Historic contexts always go to the master. Any other context is treated as a
		/// FormulaContext and routed by its adjust mode; a context whose target manager is null is
		/// ignored.
		/// </summary>
		public void LogicFrameScrolledVertical(IBoardContext bc)
		{
			if (bc is HistoricContext)
			{
				if (this.adminMaster != null)
				{
					this.adminMaster.LogicFrameScrolledVertical(bc);
					return;
				}
			}
			else
			{
				FormulaContext formulaContext = bc as FormulaContext;
				switch (formulaContext.AdjustMode)
				{
				case FormulaAdjustMode.Inherited:
				case FormulaAdjustMode.Comparative:
					if (this.adminMaster != null)
					{
						this.adminMaster.LogicFrameScrolledVertical(bc);
						return;
					}
					break;
				case FormulaAdjustMode.Screen:
					if (this.adminFormulas != null)
					{
						this.adminFormulas.LogicFrameScrolledVertical(bc);
						return;
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// A horizontal scroll applies to master, formula panels and foot alike, so their x ranges
		/// stay aligned.
		/// </summary>
		public void LogicFrameScrolledHorizontal(IBoardContext bc)
		{
			if (this.adminMaster != null)
			{
				this.adminMaster.LogicFrameScrolledHorizontal(bc);
			}
			if (this.adminFormulas != null)
			{
				this.adminFormulas.LogicFrameScrolledHorizontal(bc);
			}
			this.adminFoot.LogicFrameScrolledHorizontal(bc);
		}
		
		public void TransformTypeChanged()
		{
			if (this.adminMaster != null)
			{
				this.adminMaster.TransformTypeChanged();
			}
			if (this.adminFormulas != null)
			{
				this.adminFormulas.TransformTypeChanged();
			}
			this.adminFoot.TransformTypeChanged();
		}
		
		/// <summary>
		/// Only the master and formula panels react to a loaded study; the foot is not notified.
		/// </summary>
		public void StudyLoaded(object sender, EventArgs e)
		{
			if (this.adminMaster != null)
			{
				this.adminMaster.StudyLoaded(sender, e);
			}
			if (this.adminFormulas != null)
			{
				this.adminFormulas.StudyLoaded(sender, e);
			}
		}

		/// <summary>
		/// The managers handle the loaded study first, then the busy flag is cleared.
		/// </summary>
		private void Ctx_StudyLoaded(object sender, EventArgs e)
		{
			this.StudyLoaded(sender, e);
			this.study.IsBusy = false;
		}

		/// <summary>
		/// Busy dims the view to 0.5 opacity and stops hit testing; idle restores 1.0 and hit
		/// testing.
		/// </summary>
		private void Ctx_BusyStateChanged(object sender, BoolEventArgs e)
		{
			bool value = e.Value;
			if (!value)
			{
				this.Opacity = 1.0;
			}
			else
			{
				this.Opacity = 0.5;
			}
			this.IsHitTestVisible = !value;
		}
		
		/// <summary>
		/// Commands are matched on string keys and unknown keys are ignored. AddFormula uses a
		/// direct cast, which throws on a wrong type, whereas the handlers that use as get null.
		/// </summary>
		private void Ctx_OnCommand(object sender, CmdEventArgs e)
		{
			switch (e.CmdKey)
			{
			case "ToolType":
				this.OnToolTypeCommand(e);
				break;
			case "CompType":
				this.OnCompTypeCommand(e);
				break;
			case "ChartLayout":
				this.OnChartLayoutCommand(e);
				break;
			case "TransformType":
				this.OnTransformTypeCommand(e);
				break;
			case "CompUnits":
				this.OnCompUnitsCommand(e);
				break;
			case "AddFormula":
				this.OnAddFormula((FormulaModelInfo)e.Parameters[0]);
				break;
			case "SelectObject":
				this.OnCmdSelectObject(e.Parameters[0], e.Parameters[1]);
				break;
			case "UnselectObject":
				this.OnCmdUnselectObject(e.Parameters[0], e.Parameters[1]);
				break;
			case "SetSymbol":
				this.OnSetSymbolCommand(e);
				break;
			}
		}
		
		private void OnCmdUnselectObject(object panel, object unselected)
		{
			this.UnselectObject(panel, unselected);
		}

		private void OnCmdSelectObject(object panel, object selected)
		{
			this.SelectObject(panel, selected);
		}
		
		private void OnAddFormula(FormulaModelInfo fci)
		{
			this.FrameCtx.CreateAutoFormulaDataSet(fci);
		}
		
		/// <summary>
		/// The study ignores a value equal to its current units.
		/// </summary>
		private void OnCompUnitsCommand(CmdEventArgs e)
		{
			CompressionUnitsItem compressionUnitsItem = e.Parameters[0] as CompressionUnitsItem;
			this.study.SetCompUnits(compressionUnitsItem.Value);
		}
		
		private void OnSetSymbolCommand(CmdEventArgs e)
		{
			this.study.SetSymbol((StockItem)e.Parameters[0]);
		}
		
		/// <summary>
		/// Layouts that map to None are ignored.
		/// </summary>
		private void OnChartLayoutCommand(CmdEventArgs e)
		{
			ChartLayoutItem item = e.Parameters[0] as ChartLayoutItem;
			HistoricLayout historicLayout = ChartLayoutModel.ToHistoricLayout(item);
			if (historicLayout != HistoricLayout.None)
			{
				this.SetChartType(historicLayout);
			}
		}
		
		/// <summary>
		/// A missing units item gives 0 units. Types that map to Undefined are skipped, so no query
		/// starts.
		/// </summary>
		private void OnCompTypeCommand(CmdEventArgs e)
		{
			CompressionTypeItem compressionTypeItem = e.Parameters[0] as CompressionTypeItem;
			CompressionUnitsItem compressionUnitsItem = e.Parameters[1] as CompressionUnitsItem;
			int compUnits = (compressionUnitsItem != null) ? compressionUnitsItem.Value : 0;
			HistoricDataSetType historicDataSetType = CompressionTypeModel.ToHistoricDataSetType(compressionTypeItem);
			if (historicDataSetType != HistoricDataSetType.Undefined)
			{
				ChartPeriodBase period = new ChartPeriodBase(historicDataSetType, compUnits);
				this.SetCompTypeAndUnits(period);
			}
		}

		/// <summary>
		/// Scale types that map to Undefined are skipped.
		/// </summary>
		private void OnTransformTypeCommand(CmdEventArgs e)
		{
			ScaleTypeItem item = e.Parameters[0] as ScaleTypeItem;
			TransformType scaleType = ScaleTypeModel.ToScaleType(item);
			if (scaleType != TransformType.Undefined)
			{
				this.FrameCtx.SetDataTransform(scaleType);
			}
		}

		private void OnToolTypeCommand(CmdEventArgs e)
		{
			ToolTypeItem toolTypeItem = e.Parameters[0] as ToolTypeItem;
			ToolTypes toolType = ToolTypeModel.ToToolType(toolTypeItem);
		}
		
		/// <summary>
		/// The layout name is stored on the study's active frame before the master redraws, so a
		/// later save keeps the new layout.
		/// </summary>
		internal void SetChartType(HistoricLayout type)
		{
			this.study.ActiveChartLayout =  type.ToString();
			this.adminMaster.SetChartType(type);
		}
		
		 public void UnselectObject(object source, object unselected)
		{
			bool isDownloadInProgress = this.FrameCtx.Proxy.IsDownloadInProgress;
		}
		
		 public void SelectObject(object panel, object selected)
		{
			bool isDownloadInProgress = this.FrameCtx.Proxy.IsDownloadInProgress;
		}
		
		/// <summary>
		/// Panels are redrawn right after the query is started, without waiting for its data.
		/// </summary>
		public void SetCompTypeAndUnits(ChartPeriodBase period)
		{
			this.study.SetCompTypeAndUnits(period);
			this.Invalidate();
		}

		/// <summary>
		/// The current study is saved before the symbol changes. With no item, the last saved
		/// workspace is reloaded if one is recorded. The header receives the argument even when it
		/// is null, and the argument is returned unchanged.
		/// </summary>
		public StockItem SetQuoteFromSource(StockItem stockItem, string sourceId)
		{
			this.study.CheckToSave();
			if (stockItem != null)
			{
				this.DataContext = stockItem;
                this.study.SetSymbol(stockItem);
			}
			else if (Settings.LastWorkspaceName != null)
			{
                this.study.LoadStudy(Settings.LastWorkspaceName);
			}
			this.header.CurrentItem = stockItem;
			return stockItem;
		}


        
	
        public StockItem DataContext;
        internal MasterManager adminMaster;
        internal FormulaPanelManager adminFormulas;
        internal FootManager adminFoot;
        internal HeaderManager header;
        private bool isLoaded;
        /// <summary>
        /// Set by the busy handler: 0.5 while busy and 1.0 otherwise.
        /// </summary>
        private double Opacity;
        private bool IsHitTestVisible;
        private RowContainerModel rootContainer;
        internal FrameContext FrameCtx { get; private set; }
        /// <summary>
        /// Created at field initialization so the constructor can hand it to FrameContext.
        /// </summary>
        private ChartStudy study = new ChartStudy();
    }
}
