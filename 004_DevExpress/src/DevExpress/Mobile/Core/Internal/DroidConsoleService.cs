/*
 * Android's IConsoleService; the class adds no members of its own.
 */
namespace DevExpress.Mobile.Core.Internal {
	class DroidConsoleService : IConsoleService {
	}
}
