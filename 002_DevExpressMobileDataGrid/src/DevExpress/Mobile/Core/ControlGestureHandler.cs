/*
 * Routes gestures on a control of type T to a swappable state object. The constructor stores the
 * control and enters the state from CreateDefaultState. HandleGesture switches on the gesture
 * kind, casts the payload to the matching data type and forwards it through the On methods to the
 * current state, whose bool result is returned. SwitchState brackets every transition with Finish
 * on the old state and Start on the new one.
 */
using System;
using Xamarin.Forms;

namespace DevExpress.Mobile.Core {
	public abstract class ControlGestureHandler<T> where T : class {
		private readonly T control;
		/// <summary>
		/// This field is assigned only in SwitchState, so every change of state runs the Finish and
		/// Start hooks.
		/// </summary>
		private ControlGestureHandlerState<T> state;

		protected abstract ControlGestureHandlerState<T> CreateDefaultState();

		public T Control { get { return control; } }
		public ControlGestureHandlerState<T> State { get { return state; } }

		protected ControlGestureHandler(T control) {
			if(control == null)
				throw new ArgumentNullException("control");
			this.control = control;
			// Calls the virtual CreateDefaultState from the base constructor, before any derived
			// constructor body has run.
			SwitchToDefaultState();
		}

		public void SwitchToDefaultState() {
			SwitchState(CreateDefaultState());
		}

		/// <summary>
		/// Null is accepted on either side: Finish is skipped when there is no current state, and
		/// Start is skipped when newState is null.
		/// </summary>
		public void SwitchState(ControlGestureHandlerState<T> newState) {
			if(State != null)
				State.Finish();
			state = newState;
			if(State != null)
				State.Start();
		}

        /// <summary>
        /// Payloads use direct casts, so non-null data of the wrong type for the gesture throws
        /// InvalidCastException. None and unrecognized gestures return false.
        /// </summary>
        public virtual bool HandleGesture(Gesture gesture, GestureData data) {
            switch (gesture) {
                case Gesture.None:
                    return false;
                case Gesture.SingleTap:
                    return OnSingleTap((TapGestureData)data);
                case Gesture.DoubleTap:
                    return OnDoubleTap((TapGestureData)data);
                case Gesture.LongTap:
                    return OnLongTap((TapGestureData)data);
                case Gesture.Scale:
                    return OnScale((ScaleGestureData)data);
                case Gesture.SwipeLeft:
                    return OnSwipeLeft((SwipeGestureData)data);
                case Gesture.SwipeRight:
                    return OnSwipeRight((SwipeGestureData)data);
                case Gesture.HorisontalDrag:
                    return OnHorisontalDrag((DragGestureData)data);
                default:
                    return false;
            }
        }


        /// <summary>
        /// These forwarders read State without a null check, so they require a non-null current
        /// state.
        /// </summary>
        public bool OnSingleTap(TapGestureData data) {
            return State.OnSingleTap(data);
        }
        public bool OnDoubleTap(TapGestureData data) {
            return State.OnDoubleTap(data);
        }
        public bool OnLongTap(TapGestureData data) {
            return State.OnLongTap(data);
        }
        public bool OnScale(ScaleGestureData data) {
            return State.OnScale(data);
        }
        public bool OnSwipeLeft(SwipeGestureData data) {
            return State.OnSwipeLeft(data);
        }
        public bool OnSwipeRight(SwipeGestureData data) {
            return State.OnSwipeRight(data);
        }
        public bool OnHorisontalDrag(DragGestureData data) {
            return State.OnHorisontalDrag(data);
        }
	}
}
