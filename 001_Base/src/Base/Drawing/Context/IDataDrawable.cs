using OxyPlot;

namespace Base.Drawing.Context
{
    /// <summary>
    /// Something that draws the frame's data into a board.
    /// </summary>
    interface IDataDrawable
    {
        void Draw(IRenderContext rc, IFrameContext frameCtx, IBoardContext context, bool OnlyLast);
    }
}
