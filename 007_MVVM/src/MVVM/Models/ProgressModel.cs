/*
 * Holds an import counter and the status text shown for it; setting Counter rebuilds LoadingText,
 * and only LoadingText goes through the base class's SetProperty.
 */
using Helpers;

namespace MVVM.Models
{
    public class ProgressModel : ObservableObject
    {
        private string loadingText = "";
        private int counter = 0;

        public int Counter
        {
            get => counter;
            set
            {
                // The raw field is assigned directly, so Counter itself never passes through
                // SetProperty; the text update on the next line always runs, even when the value
                // is unchanged.
                counter = value;
                LoadingText = string.Format("Zaimportowano {0} elementów", value);
            }
        }
        public string LoadingText
        {
            get => loadingText; set => SetProperty(ref loadingText, value);
        }
    }
}
