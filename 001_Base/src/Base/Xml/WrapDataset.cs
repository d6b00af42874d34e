/*
 * Wrapper for one dataset, holding its factory Guid, parameters and colors.
 */
using System;
using System.Xml;

namespace Base.Xml
{
	// Classes reserved for XML exporting
	internal class WrapDataset : Wrap
	{
		public WrapColors Colors = new WrapColors();
		public Guid FactoryId;
		/// <summary>
		/// Id and TargetBoardId are not written out; on reading they come from the dataset's
		/// position and its parent board.
		/// </summary>
		public int Id;
		public WrapParameters Parameters = new WrapParameters();
		public int TargetBoardId;

		public WrapDataset(int id, int boardId) : base("Dataset")
		{
			Id = id;
			TargetBoardId = boardId;
		}

		public void CreateParameter(string name, string value)
		{
			Parameters.Items.Add(new WrapParameter(name, value));
		}

		public void CreateColor(string name, OxyPlot.OxyColor value)
		{
			Colors.Items.Add(new WrapColor(name, value));
		}

		protected override void OnReadInnerXml(XmlReader reader)
		{
			if (IsMainTag(reader))
			{
				// Guid.Parse throws on a missing or malformed FactoryId, which ends the whole
				// read.
				FactoryId = Guid.Parse(reader.GetAttribute("FactoryId"));
			}
			else if (IsTag("Parameters", reader))
			{
				// Each child list gets its own subtree reader, so it stops at its own closing tag.
				Parameters.ReadXml(reader.ReadSubtree());
			}
			else if (IsTag("Colors", reader))
			{
				Colors.ReadXml(reader.ReadSubtree());
			}
		}

		protected override void OnWriteInnerXml(XmlWriter writer)
		{
			// The attribute must be written before any child element, which is why it comes before
			// Parameters and Colors.
			writer.WriteAttributeString("FactoryId", FactoryId.ToString());
			Parameters.WriteXml(writer);
			Colors.WriteXml(writer);
		}
	}
}
