namespace TimeChartComponent
{
    /// <summary>
    /// String table of the chart; TimeChartData creates it and nothing reads a member yet.
    /// </summary>
    public class StringDataTable
    {
    }
}
