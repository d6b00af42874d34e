/*
 * Stores a value under a key whether or not the key exists. Dictionary.Add alone would throw on a
 * duplicate key.
 */
using System.Collections.Generic;

namespace Base.Util
{
	internal class MapUtility
	{
		internal static void PutValue<T>(string key, T value, IDictionary<string, T> map)
		{
			if (map.ContainsKey(key))
			{
				map[key] = value;
			}
			else
			{
				map.Add(key, value);
			}
		}
	}
}
