using System;
using Xamarin.Forms;

namespace DevExpress.Mobile.Core {
	/// <summary>
	/// The gestures the platform recognizes; Tap stands for any of the three taps when a view
	/// registers for gestures.
	/// </summary>
	[Flags]
	public enum Gesture {
		None = 0,
		SingleTap = 1,
		DoubleTap = 2,
		LongTap = 4,
		Tap = SingleTap | DoubleTap | LongTap,
		Scale = 8,
		SwipeLeft = 16,
		SwipeRight = 32,
		HorisontalDrag = 64
	}
	/// <summary>
	/// The stage of a continuous gesture (drag, scale): Start (Began), each further step, End
	/// (Ended). A one-shot gesture (tap, swipe) reports Start.
	/// </summary>
	public enum GestureState {
		Start,
		SingleStepIteration,
		End,
		Began = Start,
		Ended = End
	}
	/// <summary>
	/// One recognized gesture: its stage, the view it hit and where (in that view's units).
	/// </summary>
	public abstract class GestureData {
		public GestureState State { get; set; }
		public View AffectedView { get; set; }
		public Point Location { get; set; }
	}
	public class TapGestureData : GestureData {
	}
	public class SwipeGestureData : GestureData {
	}
	public class DragGestureData : GestureData {
		/// <summary>
		/// The distance moved since the last step.
		/// </summary>
		public double Distanse { get; set; }
	}
	public class ScaleGestureData : GestureData {
		/// <summary>
		/// The scale factor since the last step (1 = unchanged).
		/// </summary>
		public double Scale { get; set; }
	}
	public interface IGestureRecognizerDelegate {
		/// <summary>
		/// Returns true when the gesture was handled.
		/// </summary>
		bool GestureRecognized(Gesture gesture, GestureData data);
	}
	/// <summary>
	/// Sends the gestures recognized on a view to the delegate registered for it; a view
	/// registered with RegisterTop is asked before the views under it.
	/// </summary>
	public interface IGestureRecognizerService {
		void Register(View view, IGestureRecognizerDelegate recognizerDelegate, Gesture gestures);
		void RegisterTop(View view, IGestureRecognizerDelegate recognizerDelegate, Gesture gestures);
		void Unregister(View view);
	}
}
