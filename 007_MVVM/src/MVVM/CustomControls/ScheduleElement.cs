/*
 * A row of text fields for a schedule: client and device ids, localization, test date, evaluation
 * and next test date.
 */
namespace MVVM.CustomControls
{
    public class ScheduleElement
    {
        public string  IdClient { get; set; }
        public string  IdDevice { get; set; }
        public string  Localization { get; set; }
        public string  Date { get; set; }
        public string  Evaluation { get; set; }
        public string  NextTestDate { get; set; }
    }
}
