/*
 * Panel model pairing a text label and a Geometry icon with an XLSRowBuilder. The constructor
 * creates the builder, which creates an empty XLSrows collection, so a new panel starts with a
 * non-null, empty row list.
 */
using Helpers;
using System.Windows.Media;
using MVVM.ViewModels;
using MVVM.Dictionary;
using MVVM;
using MVVM;
using Domain.Client;
using System.Windows.Controls;

namespace MVVM.CustomControls
{
    public class XLSPanel : ObservableObject
    {
        public XLSPanel()
        {
            this.XLSRowBuilder = new XLSRowBuilder();
        }

        private XLSRowBuilder _xlsRowBuilder;
        public XLSRowBuilder XLSRowBuilder
        {
            get => _xlsRowBuilder;
            set => SetProperty(ref _xlsRowBuilder, value);
        }

        private string _dataText;

        public string DataText
        {
            get => _dataText;
            set => SetProperty(ref _dataText, value);
        }

        private Geometry _dataIcon;

        public Geometry DataIcon
        {
            get => _dataIcon;
            set => SetProperty(ref _dataIcon, value);
        }
    }
}
