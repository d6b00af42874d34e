/*
 * Decides whether a touch drag is horizontal and, if so, forwards it to the owning gesture service
 * as a start, step and end sequence. OnTouch resets the decision on Down and ends the gesture on
 * Up or Cancel, while OnScroll feeds distances in between. The direction is fixed after five
 * scroll steps and holds until the drag ends.
 */
using System;
using Android.Views;
using DevExpress.Mobile.Core;

namespace DevExpress.Mobile.DataGrid.Android {
	class HorizontelDragGestureCreator {
		readonly DroidGestureRecognizerService owner;
		const int stepsCountToTakeDecision = 5;
		bool isActive;
		float sumDistanceX;
		float sumDistanceY;
		int stepsCount;
		bool previousStepState;
		MotionEvent lastEvent;
		DragDirection currentDragDirection;
		public HorizontelDragGestureCreator(DroidGestureRecognizerService owner) {
			this.owner = owner;
		}
		public void OnTouch(MotionEvent e) {
			if (e.Action == MotionEventActions.Down)
				StartCalculatingDragDirection();
			else
				if (e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Cancel)
					StopDragGesture();
		}
		public void OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) {
			if (isActive)
				SendDragGestureData(e2, distanceX, distanceY);
		}
		void StartCalculatingDragDirection() {
			sumDistanceX = 0;
			sumDistanceY = 0;
			stepsCount = 0;
			isActive = true;
			currentDragDirection = DragDirection.None;
			previousStepState = false;
		}
		bool CheckHorizontalDragging(float distanceX, float distanceY) {
			if (currentDragDirection == DragDirection.Horizontal)
				return true;
			if (currentDragDirection == DragDirection.Vertical)
				return false;
			// The first five calls only accumulate and return false; the sixth compares totals,
			// e.g. distances (3,1),(4,-1),(2,0),(5,1),(1,1) sum to 15 and 2, so the drag is
			// horizontal. Equal totals count as vertical.
			if (stepsCount < stepsCountToTakeDecision) {
				stepsCount++;
				sumDistanceX += distanceX;
				sumDistanceY += distanceY;
			} else {
				if (Math.Abs(sumDistanceX) > Math.Abs(sumDistanceY)) {
					currentDragDirection = DragDirection.Horizontal;
					return true;
				}
				else
					currentDragDirection = DragDirection.Vertical;
			}
			return false;
		}
		void SendDragGestureData(MotionEvent e, float distanceX, float distanceY) {
			if (CheckHorizontalDragging(distanceX, distanceY)) {
				this.lastEvent = e;
				GestureState state = GestureState.SingleStepIteration;
				// The first horizontal step is sent as Start, later ones as SingleStepIteration.
				if (!previousStepState) {
					state = GestureState.Start;
					previousStepState = true;
				}
				owner.SendHorizontalDragGesture(e, distanceX, state);
			}
		}
		void StopDragGesture() {
			if (currentDragDirection == DragDirection.Horizontal) {
				// End reuses the last forwarded event with zero distance; vertical or undecided
				// drags send nothing.
				owner.SendHorizontalDragGesture(lastEvent, 0, GestureState.End);
				isActive = false;
				lastEvent = null;
			}
			currentDragDirection = DragDirection.None;
		}
		internal enum DragDirection {
			None,
			Horizontal,
			Vertical
		}
	}
}
