/*
 * One row of the results table: a test name and its verdict text.
 */
namespace MVVM.ViewModels
{
    public class TestResultsDetails
    {
        public string Name { get; set; }
        public string Evaluate { get; set; }
    }
}
