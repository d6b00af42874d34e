/// <summary>
/// Describes one numeric formula input: its name, default value, allowed range and step.
/// </summary>
public class FormulaInputItem
    {
        public string Name;
        public float Default;
        public float Min;
        public float Max;
        public float Step;
    }
