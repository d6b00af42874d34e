/*
 * Gives board-level access over a WrapBoard by installing its geometries writer and by exposing
 * the board's first dataset as a BridgeDataset.
 */
using Base.Xml;

namespace ZalmeLin.Chart.Bridge {
    internal class BridgeBoard : BridgeBase {
        internal BridgeBoard(WrapBoard wrap) : base(wrap) {
        }
        internal IXmlFragment GeometriesWriter {
            set {
                WrapBoard bd = (WrapBoard)Wrapping;
                bd.Geometries.GeometriesWriter = value;
            }
        }

        internal BridgeDataset MainDataset {
            get {
                WrapBoard bd = (WrapBoard)Wrapping;
                // Datasets.Items must have at least one entry, and each read allocates a new
                // bridge over the same dataset.
                return new BridgeDataset(bd.Datasets.Items[0]);
            }
        }
    }
}
