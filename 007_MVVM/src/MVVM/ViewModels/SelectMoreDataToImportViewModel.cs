/*
 * Backs a dialog for choosing memory banks to import. The constructor passes the caller's list of
 * bank numbers to a new SelectMoreDataToImportModel, BankList reads and writes the model's list,
 * and a two-button panel confirms or closes. The class does not derive from ObservableObject, so
 * changes are not announced from here.
 */
using Helpers;
using LangDictionary.Properties;
using MVVM.CustomControl;
using MVVM.CustomControls;
using MVVM.Models;
using System.Collections.Generic;
using System.Windows.Media;

namespace MVVM.ViewModels
{
    public class SelectMoreDataToImportViewModel
    {
        #region Fields

        public SelectMoreDataToImportModel _selectMoreDataToImportModel;
        #endregion Fields
        #region Constructor
        public SelectMoreDataToImportViewModel(List<int> numberOfBanks)
        {
            // The list is handed on as given; nothing here checks it for null, emptiness or
            // duplicates.
            _selectMoreDataToImportModel = new SelectMoreDataToImportModel(numberOfBanks);
            InitBurrons();
        }

        #endregion Constructor

        #region Public Properties
        public CustomMenuPanel MemoryPanel { get; set; }

        public List<Bank> BankList
        {
            get => _selectMoreDataToImportModel.BankList;
            set => _selectMoreDataToImportModel.BankList = value;
        }
        #endregion Public Properties

        #region Private Methods
        /// <summary>
        /// The panel shows OK before Close; OK calls the model's OK method, and both lambdas read
        /// the model field only when clicked.
        /// </summary>
        private void InitBurrons()
        {
            MemoryPanel = new CustomMenuPanel();
            CustomMenuButton CancelButton = new CustomMenuButton
            {
                Content = Resource.Close,
                ToolTip = Resource.Close,
                CommandAction = new RelayCommand<object>(x =>
                {
                    _selectMoreDataToImportModel.Close();
                }),
                GeometryIcon = StyleResourceDictionary._styles["CloseCancell"] as Geometry
            };
            CustomMenuButton OkButton = new CustomMenuButton
            {
                Content = Resource.Ok,
                ToolTip = Resource.Ok,
                CommandAction = new RelayCommand<object>(x =>
                {
                    _selectMoreDataToImportModel.OK();
                }),
                GeometryIcon = StyleResourceDictionary._styles["GoTo"] as Geometry
            };

            MemoryPanel.ButtonList.Add(OkButton);
            MemoryPanel.ButtonList.Add(CancelButton);
        }
        #endregion Viewer
    }
}
