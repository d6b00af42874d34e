/*
 * Reads and writes named WrapDataset parameters as strings, and a write creates the parameter when
 * that name is absent.
 */
using Base.Xml;

namespace ZalmeLin.Chart.Bridge {
    internal class BridgeDataset : BridgeBase {
        internal string GetParameterValue(string paramName) {
            WrapDataset ds = (WrapDataset)Wrapping;
            WrapPair param = ds.Parameters[paramName];
            // An absent parameter gives null rather than an exception.
            return param == null ? null : param.Value;
        }

        internal void SetParameterValue(string paramName, string paramValue) {
            WrapDataset ds = (WrapDataset)Wrapping;
            WrapPair param = ds.Parameters[paramName];
            if(param != null) {
                param.Value = paramValue;
            }
            else {
                WrapParameters ps = ds.Parameters;
                ps.Items.Add(new WrapParameter(paramName, paramValue));
            }
        }
        internal BridgeDataset(WrapDataset wrap) : base(wrap) {
        }
    }
}
