/*
 * String-keyed dictionary whose protected GetValue returns null for absent keys instead of
 * throwing.
 */
using System.Collections.Generic;

namespace Base.Services
{
	public class BaseDictionary<T> : Dictionary<string, T> where T : class
	{
		protected T GetValue(string key)
		{
			if (!ContainsKey(key))
				return null;
			return this[key];
		}
	}
}
