/*
 * Hosts the content shown for a selected tree node. It exposes the tests view model and the test
 * information view model, both held by TreeContentModel. It also registers with the shared
 * tree-selection subject and keeps the selected tree cached in a field. InitObserver runs before
 * the model is built, so registration does not depend on the model.
 */
using System;
using Domain.Client;
using MVVM.Models;
using DataTypes.Enums;
using Helpers;
using MVVM.Observer;
using MVVM.CustomControl;

namespace MVVM.ViewModels
{
    public class TreeContentViewModel : ObservableObject, MVVM.Observer.IObserver<OBSERVER>
    {
        private TreeContentModel _treeContentModel;
        private CurrentTreeSelected _currentTreeSelected;
        private Tree _treeSelected;

        public TreeContentViewModel(MainWindowModel mainWindowModel)
        {
            InitObserver(mainWindowModel);
            _treeContentModel = new TreeContentModel(mainWindowModel);
        }

        /// <summary>
        /// Reads and writes the model's MeasurementViewModel, which is typed as TestViewModel.
        /// </summary>
        public TestViewModel TestViewModel
        {
            get
            {
                return _treeContentModel.MeasurementViewModel;
            }
            set
            {
                _treeContentModel.MeasurementViewModel = value;
            }
        }

        public TestInformationViewModel TestInformationViewModel
        {
            get
            {
                return _treeContentModel._testInformationViewModel;
            }
            set
            {
                _treeContentModel._testInformationViewModel = value;
            }
        }

        public void InitObserver(MainWindowModel mainWindowModel)
        {
            _currentTreeSelected = mainWindowModel.GetObserverTreeSelected;
            _currentTreeSelected.Add(this);
            _treeSelected = _currentTreeSelected.GetTreeSelected;
        }

        /// <summary>
        /// On TreeSelected it only refreshes the cached tree. All other flags are ignored.
        /// </summary>
        public void Update(OBSERVER flag)
        {
            switch (flag)
            {
                case OBSERVER.TreeSelected:
                    _treeSelected = _currentTreeSelected.GetTreeSelected;
                    break;

                default:
                    break;
            }
        }
    }
}
