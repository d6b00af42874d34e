/*
 * Android's IPathService; the class adds no members of its own.
 */
namespace DevExpress.Mobile.Core.Internal {
	class DroidPathService : IPathService {
	}
}
