/*
 * Reads and writes a list of name/value pairs, using CreatePair to build the right subclass for
 * each matching child tag.
 */
using System.Collections.Generic;
using System.Xml;

namespace Base.Xml
{
	internal abstract class WrapPairs : Wrap
	{
		private string _PairTagName;

		public IList<WrapPair> Items = new List<WrapPair>();

		internal WrapPairs(string tagName, string pairTagName) : base(tagName)
		{
			_PairTagName = pairTagName;
		}

		public WrapPair this[string pairName]
		{
			get
			{
				foreach (var pair in Items)
				{
					// The lookup ignores case and returns the first match, so with duplicate names
					// later pairs are never found; it returns null when no pair matches.
					if (pair.Name.Equals(pairName, System.StringComparison.OrdinalIgnoreCase))
						return pair;
				}

				return null;
			}
		}

		protected override void OnReadInnerXml(XmlReader reader)
		{
			if (IsMainTag(reader))
			{
				return;
			}

			if (IsTag(_PairTagName, reader))
			{
				var param = CreatePair();
				// The pair reads on the shared reader; an empty element stops on its start tag,
				// which leaves the reader in place for the next sibling.
				param.ReadXml(reader);
				Items.Add(param);
			}
		}

		protected override void OnWriteInnerXml(XmlWriter writer)
		{
			foreach (var param in Items)
			{
				param.WriteXml(writer);
			}
		}

		protected abstract WrapPair CreatePair();
	}
}
