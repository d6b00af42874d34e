// Stand-in for the Java.* members of Mono.Android that 004 calls: plain .NET objects, no JVM.
using System;

namespace Java.Lang
{
	public class Object : IDisposable
	{
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Empty here, so disposing frees nothing; Mono.Android's Java.Lang.Object releases the JNI
		/// reference of its Java peer.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
		}
	}

	public interface ICharSequence
	{
		string ToString();
	}

	public sealed class String : Object, ICharSequence
	{
		readonly string value;

		public String(string value)
		{
			this.value = value;
		}

		public override string ToString()
		{
			return value;
		}
	}

	/// <summary>A .NET thread under the Java name.</summary>
	public class Thread : Object
	{
		[ThreadStatic] static Thread current;
		readonly System.Threading.Thread thread;

		public Thread(Action action)
		{
			thread = new System.Threading.Thread(() => { current = this; action(); }) { IsBackground = true };
		}

		Thread(System.Threading.Thread thread)
		{
			this.thread = thread;
		}

		public long Id
		{
			// Gives the .NET managed thread id here, not the value of Java's Thread.getId.
			get { return thread.ManagedThreadId; }
		}

		public void Start()
		{
			thread.Start();
		}

		public void Join()
		{
			thread.Join();
		}

		public static Thread CurrentThread()
		{
			return current ?? (current = new Thread(System.Threading.Thread.CurrentThread));
		}

		public static void Sleep(long milliseconds)
		{
			System.Threading.Thread.Sleep((int)milliseconds);
		}
	}
}

namespace Java.Util
{
	public sealed class Locale : Java.Lang.Object
	{
		readonly string name;

		Locale(string name)
		{
			this.name = name;
		}

		/// <summary>The phone's locale, in Java's form (zh_CN); the host sets it.</summary>
		public static Locale Default
		{
			get { return new Locale(PhoneHost.Phone.Locale.Replace("-", "_")); }
		}

		public override string ToString()
		{
			return name;
		}
	}
}

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		public File(string path)
		{
			AbsolutePath = System.IO.Path.GetFullPath(path);
		}

		public string AbsolutePath { get; private set; }
	}
}
