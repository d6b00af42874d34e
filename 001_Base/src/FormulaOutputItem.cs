/*
 * Describes one formula output line and its drawing settings.
 */
using OxyPlot;

public class FormulaOutputItem
{
    /// <summary>
    /// Raises index to StartIndex when StartIndex ≥ 0 (with StartIndex 5, index 3 becomes 5 and 7
    /// stays 7); a negative StartIndex is always copied in.
    /// </summary>
    public void UpdateIndex(ref int index)
    {
      if (StartIndex >= 0)
      {
        if (index >= StartIndex)
          return;
        index = StartIndex;
      }
      else
        index = StartIndex;
    }

    public string Name;
    public int Style;
    public int StartIndex;
    public string Value;
    public float[] pfloatValue;
    public OxyColor Stroke;
    public bool IsColum;
}
