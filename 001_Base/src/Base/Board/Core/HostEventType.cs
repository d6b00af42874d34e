/*
 * Kinds of host notification: provider and transform changes, scrolling, resizing and zoom.
 */
namespace Base.Board.Core
{
    enum HostEventType
    {
        DataProviderChanged,
        DataTransformChanged,

        DataScrolledHorizontal,
        DataScrolledVertical,
        DataContainerResized,
        DataZoomChanged
    }
}
