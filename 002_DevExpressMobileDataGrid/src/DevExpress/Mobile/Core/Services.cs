/*
 * Declares the contracts the grid uses to reach platform services (environment, culture, native
 * views, parallel work, threads, opening files and file streams) and the file enums those streams
 * take; no implementation is given here. IConsoleService and IPathService declare no members.
 */
using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace DevExpress.Mobile.Core {
	public interface IEnvironmentService {
		string OperatingSystemName { get; }
		int ScreenDpi { get; }
	}
	public interface IGlobalizationService {
		CultureInfo CurrentCulture { get; set; }
		CultureInfo CurrentUICulture { get; set; }
		CultureInfo CurrentOSCulture { get; }
	}
	/// <summary>
	/// Ties a view to the platform's native view that shows it.
	/// </summary>
	public interface IVisualTreeService {
		void RegisterNativeContent(View view, object nativeContent);
		void UnregisterNativeContent(View view);
	}
	public interface IParallelService {
		void Invoke(params Action[] actions);
		/// <summary>
		/// Each range comes to partial as a pair of ints together with the running local value, and
		/// partial returns the new local value; init gives the first local value and final receives
		/// the result.
		/// </summary>
		void ForEach<TLocal>(int fromInclusive, int toExclusive, int rangeSize, Func<TLocal> init, Func<Tuple<int, int>, TLocal, TLocal> partial, Action<TLocal> final);
	}
	public interface IThread {
		void Start();
		void Join();
	}
	public interface IThreadFactoryService {
		IThread CreateThread(Action action);
		int GetCurrentThreadId();
		void Sleep(int milliseconds);
	}
	public interface IConsoleService {
	}
	public interface IPathService {
	}
	public interface IShellService {
		bool OpenFile(string path, View view);
	}
	public interface IFileStorageService {
		/// <summary>
		/// The enums are named in full because, with System.IO imported, a bare FileMode here would
		/// resolve to System.IO's enum.
		/// </summary>
		Stream CreateFileStream(string path, DevExpress.Mobile.IO.FileMode mode, DevExpress.Mobile.IO.FileAccess access, DevExpress.Mobile.IO.FileShare share);
	}
}
namespace DevExpress.Mobile.IO {
	/// <summary>
	/// The file modes, access and sharing of System.IO, with the same values.
	/// </summary>
	public enum FileMode {
		CreateNew = 1,
		Create = 2,
		Open = 3,
		OpenOrCreate = 4,
		Truncate = 5,
		Append = 6
	}
	public enum FileAccess {
		Read = 1,
		Write = 2,
		ReadWrite = 3
	}
	public enum FileShare {
		None = 0,
		Read = 1,
		Write = 2,
		ReadWrite = 3,
		Delete = 4,
		Inheritable = 16
	}
}
