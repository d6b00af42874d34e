/*
 * Indexes a WrapGlobals collection by name. Reading a missing name returns null. Writing updates
 * the existing pair's value or appends a new WrapGlobal.
 */
using Base;
using Base.Context;
using Base.DataSet;
using Base.Util;
using Base.Xml;

namespace ZalmeLin.Chart.Bridge
{
	internal class BridgeGlobals : BridgeBase
	{
		internal string this[string globalName]
		{
			get
			{
				WrapPair wp = ((WrapGlobals)Wrapping)[globalName];
				return wp != null ? wp.Value : null;
			}
			set
			{
				WrapPair wp = ((WrapGlobals)Wrapping)[globalName];
				if (wp != null)
					wp.Value = value;
				else
				{
					wp = new WrapGlobal(globalName, value);
					((WrapGlobals)Wrapping).Items.Add(wp);
				}
			}
		}

		internal BridgeGlobals(WrapGlobals wg) : base(wg) { }
	}
}
