/*
 * Takes a gesture and its data and returns a bool, matching ControlGestureHandler.HandleGesture.
 */
namespace DevExpress.Mobile.Core.Services {
    public interface IGestureHandlerService {
        bool HandleGesture(Gesture gesture, GestureData data);
    }
}
