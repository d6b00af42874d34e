namespace OxyPlot
{
	/// <summary>
	/// A touch as the models receive it: the position and button of a pointer event, plus the
	/// pinch scale and pan step since the previous event of the gesture.
	/// </summary>
	public class OxyTouchEventArgs : OxyMouseDownEventArgs
	{
		/// <summary>
		/// Scale factor since the previous event (1 when the fingers did not pinch; 0 when there is
		/// no scale in the event).
		/// </summary>
		public ScreenVector DeltaScale { get; set; }

		/// <summary>
		/// Movement since the previous event.
		/// </summary>
		public ScreenVector DeltaTranslation { get; set; }
	}
}
