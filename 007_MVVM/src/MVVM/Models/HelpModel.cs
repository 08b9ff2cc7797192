/*
 * Supplies the help page address for the help window, built once at construction with the current
 * culture from LangConfigurator appended. CloseWindow calls OnClosedWindow through
 * WindowExtensions.
 */
using Helpers;
using LangDictionary;

namespace MVVM.Models
{
    public class HelpModel : ObservableObject
    {
        #region _fields

        private string _helpHyperLink;

        #endregion

        public HelpModel()
        {
            HelpHyperLink =
                "https://help.vendor.example/Home/Help?ShortName=PATAnaliza&culture=" + LangConfigurator.GetCulture();
        }   
        public string HelpHyperLink
        {
            get => _helpHyperLink;
            set => SetProperty(ref _helpHyperLink, value);
        }

        public void CloseWindow()
        {
            ((WindowExtensions)this).OnClosedWindow();
        }
    }
}
