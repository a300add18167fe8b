namespace LANNETRA.ViewModels
{
    /// <summary>
    /// One chart point: Name is the x label, Value the y value (null draws no point).
    /// </summary>
    public class ChartDataModel
    {
        public string Name { get; set; }
        public double? Value { get; set; }

        public ChartDataModel(string name, double? value)
        {
            Name = name;
            Value = value;
        }
    }
}
