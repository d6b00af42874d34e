using System;
using System.Collections.Generic;

namespace DevExpress.Mobile.Core {
	public interface IServiceContainer {
		void AddService<T>(T service) where T : class;
		T GetService<T>() where T : class;
	}
	/// <summary>
	/// The process-wide services, registered by the platform at start-up (DevExpress.Mobile.Forms.Init).
	/// A service added again replaces the earlier one; a missing service gives null.
	/// </summary>
	public class GlobalServices : IServiceContainer {
		static readonly GlobalServices instance = new GlobalServices();
		public static GlobalServices Instance { get { return instance; } }
		readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
		public void AddService<T>(T service) where T : class {
			lock(services)
				services[typeof(T)] = service;
		}
		public T GetService<T>() where T : class {
			object service;
			lock(services)
				services.TryGetValue(typeof(T), out service);
			return service as T;
		}
	}
}
