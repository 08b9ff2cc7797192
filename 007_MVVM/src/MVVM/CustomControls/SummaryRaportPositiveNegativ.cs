/*
 * Counts of negative and positive results for a summary report, both zero by default.
 */
namespace MVVM.CustomControls
{
    public class SummaryRaportPositiveNegativ
    {
        public int Negative { get; set; }

        public int Positive { get; set; }
    }
}
