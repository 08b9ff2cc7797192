/*
 * Holds the test-information and test view models shown for a tree element. Both are built from
 * the same MainWindowModel, so they reach the same selection observers. The model also registers
 * itself with the tree-selection observer and keeps the latest selected tree in a field.
 */
using DataTypes;
using MVVM.Observer;
using Domain.Client;
using MVVM.ViewModels;
using System;
using System.Runtime.CompilerServices;
using Enums = DataTypes.Enums;

namespace MVVM.Models
{
    public class TreeContentModel : Helpers.ObservableObject, Observer.IObserver<Enums.OBSERVER>
    {

        #region Fields
        public TestViewModel _testViewModel;
        public TestInformationViewModel _testInformationViewModel;
        private Observer.CurrentTreeSelected _currentTreeSelected;
        private Tree _treeElementSelected;

        #endregion

        #region Ctor
        public TreeContentModel(MainWindowModel mainWindowModel)
        {
            // Registration with the tree observer happens before the two child view models are
            // created.
            InitObserver(mainWindowModel);
            _testInformationViewModel = new TestInformationViewModel(mainWindowModel);
            _testViewModel = new TestViewModel(mainWindowModel);
        }
        #endregion

        #region Properties

        public TestInformationViewModel TestInformationViewModel
        {
            get { return _testInformationViewModel; }
            set { SetProperty(ref _testInformationViewModel, value); }
        }

        /// <summary>
        /// Exposes the TestViewModel instance under the MeasurementViewModel name.
        /// </summary>
        public TestViewModel MeasurementViewModel
        {
            get { return _testViewModel; }
            set { SetProperty(ref _testViewModel, value); }
        }

        #endregion

        #region Observers

        public void InitObserver(MainWindowModel mainWindowModel)
        {

            _currentTreeSelected = mainWindowModel.GetObserverTreeSelected;
            _currentTreeSelected.Add(this);
            _treeElementSelected = _currentTreeSelected.GetTreeSelected;
        }

        public void Update(Enums.OBSERVER flag)
        {
            // On TreeSelected only the cached tree is refreshed; other flags are ignored.
            switch (flag)
            {
                case Enums.OBSERVER.TreeSelected:
                    {
                        _treeElementSelected = _currentTreeSelected.GetTreeSelected;
                        break;
                    }
            }
        }


        #endregion

    }
}
