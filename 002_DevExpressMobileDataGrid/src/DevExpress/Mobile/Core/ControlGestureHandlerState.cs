/*
 * Base class for the states a ControlGestureHandler switches between. Every gesture callback
 * returns false by default, so a derived state overrides only the gestures it reacts to. Start and
 * Finish are empty hooks the handler calls on entering and leaving the state, and Control is read
 * through the owning handler.
 */
using System;
using Xamarin.Forms;

namespace DevExpress.Mobile.Core {
    public abstract class ControlGestureHandlerState<T> where T : class {
		ControlGestureHandler<T> handler;

		public T Control { get { return Handler.Control; } }
		public ControlGestureHandler<T> Handler { get { return handler; } }

		/// <summary>
		/// The owning handler is required and stays fixed for the state's lifetime.
		/// </summary>
		protected ControlGestureHandlerState(ControlGestureHandler<T> handler) {
			if(handler == null)
				throw new ArgumentNullException("handler");
			this.handler = handler;
		}

		public virtual void Start() {
		}
		public virtual void Finish() {
		}
		public virtual bool OnSingleTap(TapGestureData data) {
			return false;
		}
		public virtual bool OnDoubleTap(TapGestureData data) {
			return false;
		}

		public virtual bool OnLongTap(TapGestureData data) {
			return false;
		}
		public virtual bool OnScale(ScaleGestureData data) {
			return false;
		}
		public virtual bool OnSwipeLeft(SwipeGestureData data) {
			return false;
		}
		public virtual bool OnSwipeRight(SwipeGestureData data) {
			return false;
		}
		public virtual bool OnHorisontalDrag(DragGestureData data) {
			return false;
		}
	}
}
