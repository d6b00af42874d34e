/*
 * Opens files on Android as plain System.IO FileStream objects.
 */
using System.IO;
using DevExpress.Mobile.IO;

namespace DevExpress.Mobile.Core.Internal
{
	class DroidFileStorageService : IFileStorageService
	{
		#region IFileStorageService implementation

		public Stream CreateFileStream(string path, DevExpress.Mobile.IO.FileMode mode, DevExpress.Mobile.IO.FileAccess access, DevExpress.Mobile.IO.FileShare share)
		{
            // The library enums are cast straight to System.IO enums, so their numeric values must
            // match.
            return new FileStream(path, (System.IO.FileMode)mode, (System.IO.FileAccess)access, (System.IO.FileShare)share);
		}

		#endregion
	}
}
