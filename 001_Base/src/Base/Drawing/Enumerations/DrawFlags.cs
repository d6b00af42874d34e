namespace Base.Drawing.Enumerations
{
    /// <summary>
    /// Bits of the drawFlag a model's Draw receives: 1 when the data changed (background, grid,
    /// series), 2 when the view port changed (crosshair, summaries).
    /// </summary>
    static class DrawFlags
    {
        public const int DRAW_MODEL_UPDATED = 1;
        public const int DRAW_VIEW_PORT_UPDATED = 2;
    }
}
