/*
 * Shows a heading for the details panel that depends on the type of the selected tree, and passes
 * the details list through from TestInformationModel. The model tells this view model the current
 * tree type by raising TreeNameChanged. The handler turns that type into a localized heading. The
 * heading is stored through SetProperty so that bindings can observe it.
 */
using Domain.Client;
using Helpers;
using MVVM;
using MVVM.CustomControls;
using MVVM.Models;
using System;
using System.Collections.ObjectModel;
using LangDictionary.Properties;
using MVVM.CustomControl;
using DataTypes.Enums;
using DataTypes.EventsArgs;

namespace MVVM.ViewModels
{
    public class TestInformationViewModel : ObservableObject
    {
        private TestInformationModel _testInformation;
        public ObservableCollection<Detail> _detailsList;
        private string _treeNameDetails;

        public TestInformationViewModel(MainWindowModel mainWindowModel)
        {
            // The handler is attached before ChangeTreeNameOnInformationBar is called. That way,
            // any TreeNameChanged the call raises already reaches the handler and sets the first
            // heading.
            _testInformation = new TestInformationModel(mainWindowModel);
            _testInformation.TreeNameChanged += _testInformation_TreeNameChanged;
            _testInformation.ChangeTreeNameOnInformationBar();
        }

        /// <summary>
        /// Maps Client to ClientDetails, Device to DeviceDetails and Localization to ObjectDetails.
        /// Any other tree type leaves the current heading as it is.
        /// </summary>
        private void _testInformation_TreeNameChanged(object sender, TreeTypesArgs e)
        {
            switch (e.Type)
            {
                case TREE_TYPES.Client:
                    TreeNameDetails = Resource.ClientDetails;
                    break;

                case TREE_TYPES.Device:
                    TreeNameDetails = Resource.DeviceDetails;
                    break;

                case TREE_TYPES.Localization:
                    TreeNameDetails = Resource.ObjectDetails;
                    break;

                default:
                    break;
            }
        }

        public string TreeNameDetails
        {
            get
            {
                return _treeNameDetails;
            }
            set
            {
                SetProperty(ref _treeNameDetails, value);
            }
        }

        /// <summary>
        /// Has no backing field of its own: reads and writes go straight to the model's
        /// DetailsList.
        /// </summary>
        public ObservableCollection<Detail> DetailsList { get => _testInformation.DetailsList; set => _testInformation.DetailsList = value; }
    }
}
