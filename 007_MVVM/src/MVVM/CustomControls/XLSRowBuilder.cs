/*
 * Holds the observable list of XLSrow items; the constructor creates it empty so callers can add
 * rows at once, and replacing the list goes through SetProperty.
 */
using Helpers;
using MVVM.ViewModels;
using System.Collections.ObjectModel;

namespace MVVM.CustomControls
{
    public class XLSRowBuilder : ObservableObject
    {
        public XLSRowBuilder()
        {
            XLSrows = new ObservableCollection<XLSrow>();
        }

        private ObservableCollection<XLSrow> _XLSrows;
        public ObservableCollection<XLSrow> XLSrows
        {
            get { return _XLSrows; }
            set { SetProperty(ref _XLSrows, value); }
        }
    }
}
