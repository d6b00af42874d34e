/*
 * Reads and writes a list of board wrappers inside a Boards element.
 */
using System.Collections.Generic;
using System.Xml;

namespace Base.Xml
{
	internal class WrapBoards : Wrap
	{
		private int count;
		public IList<WrapBoard> Items = new List<WrapBoard>();

		internal WrapBoards() : base("Boards")
		{
		}

		protected override void OnReadInnerXml(XmlReader reader)
		{
			if (IsMainTag(reader))
			{
				// Resetting at the Boards start tag numbers boards 0, 1, 2 in document order on
				// every read.
				count = 0;
			}
			else if (IsTag("Board", reader))
			{
				var wrapBoard = new WrapBoard(count++);
				// ReadSubtree limits the board to its own element, so it cannot read past its end
				// tag.
				wrapBoard.ReadXml(reader.ReadSubtree());
				Items.Add(wrapBoard);
			}
		}

		protected override void OnWriteInnerXml(XmlWriter writer)
		{
			foreach (var board in Items)
			{
				board.WriteXml(writer);
			}
		}
	}
}
