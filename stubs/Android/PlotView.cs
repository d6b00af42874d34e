// Stand-in for OxyPlot's native Android view (OxyPlot.Xamarin.Android.PlotView): it keeps its
// model and draw mask and hands the view's touches to the model (OxyPlot.BaseModel, in pixels of
// the view, the units of the model's PlotArea); nothing is drawn.
extern alias OxyCore;
using System;
using Android.Content;
using Android.Views;
using OxyPlot;
using PhoneHost;
using IPlotModel = OxyCore::OxyPlot.IPlotModel;
using ScreenPoint = OxyCore::OxyPlot.ScreenPoint;
using ScreenVector = OxyCore::OxyPlot.ScreenVector;

namespace OxyPlot.Xamarin.Android
{
	public class PlotView : View
	{
		const int LongPressTimeout = 500;
		const float TouchSlopDp = 8;
		object longPress;
		ScreenPoint down, last;
		double lastSpan;

		public PlotView(Context context) : base(context)
		{
		}

		public IPlotModel Model { get; set; }
		public int DrawMask { get; set; }

		/// <summary>
		/// A finger down starts the gesture (TouchStarted when the model handles touch-down); moves
		/// are TouchDelta, with the scale of a second finger's pinch; a finger held still past the
		/// long-press time is LongPress; the last finger up ends it (TouchCompleted). A noAction model
		/// leaves the touch to the views under it.
		/// </summary>
		public override bool OnTouchEvent(MotionEvent e)
		{
			var model = Model as BaseModel;
			if (model == null || model.noAction)
				return false;
			var at = new ScreenPoint(e.GetX(), e.GetY());
			switch (e.ActionMasked)
			{
				case MotionEventActions.Down:
					down = last = at;
					if (model.handleTouchdown)
						model.HandleTouchStarted(Touch(at));
					longPress = Phone.MainLooper.PostDelayed(() =>
					{
						longPress = null;
						model.HandleLongPress(Touch(last));
						KeepTouch(model);
					}, TimeSpan.FromMilliseconds(LongPressTimeout));
					break;
				case MotionEventActions.PointerDown:
					CancelLongPress();
					lastSpan = Span(e);
					last = Centre(e);
					break;
				case MotionEventActions.PointerUp:
					// The finger that stays goes on from where it is.
					last = new ScreenPoint(e.GetX(1 - e.ActionIndex), e.GetY(1 - e.ActionIndex));
					break;
				case MotionEventActions.Move:
					double scale = 1;
					if (e.PointerCount > 1)
					{
						double span = Span(e);
						scale = lastSpan > 0 ? span / lastSpan : 1;
						lastSpan = span;
						at = Centre(e);
					}
					else if ((at - down).Length > TouchSlopDp * Phone.Density)
						CancelLongPress();
					model.HandleTouchDelta(Touch(at, at - last, scale));
					last = at;
					KeepTouch(model);
					break;
				case MotionEventActions.Up:
				case MotionEventActions.Cancel:
					CancelLongPress();
					model.HandleTouchCompleted(Touch(at));
					break;
			}
			return true;
		}

		/// <summary>A touch with no move and no scale in it.</summary>
		static OxyTouchEventArgs Touch(ScreenPoint at)
		{
			return new OxyTouchEventArgs { Position = at };
		}

		static OxyTouchEventArgs Touch(ScreenPoint at, ScreenVector delta, double scale)
		{
			return new OxyTouchEventArgs { Position = at, DeltaTranslation = delta, DeltaScale = new ScreenVector(scale, scale) };
		}

		/// <summary>A model that wants the following touches keeps them from the views that hold this one.</summary>
		void KeepTouch(BaseModel model)
		{
			if (model.forceTouch && Parent != null)
				Parent.RequestDisallowInterceptTouchEvent(true);
		}

		void CancelLongPress()
		{
			if (longPress != null)
				Phone.MainLooper.Cancel(longPress);
			longPress = null;
		}

		static double Span(MotionEvent e)
		{
			return (new ScreenPoint(e.GetX(1), e.GetY(1)) - new ScreenPoint(e.GetX(0), e.GetY(0))).Length;
		}

		static ScreenPoint Centre(MotionEvent e)
		{
			return new ScreenPoint((e.GetX(0) + e.GetX(1)) / 2, (e.GetY(0) + e.GetY(1)) / 2);
		}
	}
}
