namespace Dundas.Extensions
{
    // 011's App.ChartLabels.StringLookup under the name HeatMap calls it by: both hide their strings
    // the same way (HeatMap and CustomChartTypeHelper share hidden literals).
    internal static class StringDecryptor
    {
        internal static string Decrypt(string s) => App.ChartLabels.StringLookup.Resolve(s);
    }
}
