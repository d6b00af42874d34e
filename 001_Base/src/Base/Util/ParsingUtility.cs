/*
 * Matches a reader's current node name, ignoring case under the current culture.
 */
using System;
using System.Xml;

namespace Base.Util
{
	public static class ParsingUtility
	{
		public static bool IsNode(string name, XmlReader r)
		{
			return String.Compare(r.Name, name, StringComparison.CurrentCultureIgnoreCase) == 0;
		}
	}
}
