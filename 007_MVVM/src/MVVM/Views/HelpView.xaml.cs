using System.Windows.Controls;

namespace MVVM.Views
{
    /// <summary>
    /// The view of HelpViewModel.
    /// </summary>
    public partial class HelpView : UserControl
    {
        public HelpView()
        {
            InitializeComponent();
            // WebBrowser.Source takes no binding: the page of the help link is opened when the view model arrives
            DataContextChanged += (s, e) =>
            {
                string link = (DataContext as ViewModels.HelpViewModel)?.HelpHyperLink;
                if (!string.IsNullOrEmpty(link))
                {
                    Browser.Navigate(link);
                }
            };
        }
    }
}
