/*
 * Root wrapper for a Frame element, holding global variables and boards under a version attribute.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Base.Util;

namespace Base.Xml
{
	internal class WrapFrame : Wrap
	{
		public static string DefaultVersion = "1.0";

		public WrapBoards Boards = new WrapBoards();
		private string _LoadedVersion;
		public WrapGlobals Vars = new WrapGlobals();

		public WrapFrame() : base("Frame")
		{
		}

		protected override void OnReadInnerXml(XmlReader reader)
		{
			if (IsMainTag(reader))
			{
				// The version read from the file is stored. Writing always emits DefaultVersion,
				// whatever was loaded.
				_LoadedVersion = reader.GetAttribute("Version");
			}
			else if (IsTag("Frame", reader))
			{
			}
			else if (IsTag("Globals", reader))
			{
				// Globals and Boards read on the shared reader rather than a subtree, and hand
				// back control once their own end tag is reached.
				Vars.ReadXml(reader);
			}
			else if (IsTag("Boards", reader))
			{
				Boards.ReadXml(reader);
			}
		}

		protected override void OnWriteInnerXml(XmlWriter writer)
		{
			// Globals are written before boards, so output order is Version, Globals, Boards.
			writer.WriteAttributeString("Version", DefaultVersion);
			Vars.WriteXml(writer);
			Boards.WriteXml(writer);
		}

		public void CreateGlobal(string name, string value)
		{
			Vars.Items.Add(new WrapGlobal(name, value));
		}
	}
}
