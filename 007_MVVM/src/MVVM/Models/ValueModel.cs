/*
 * Lists the measured values stored for the selected test. Each value's key/value details become
 * one display row with type name, date, verdict, measured value and limit. The model registers
 * with both the test- and tree-selection observers from MainWindowModel. A TestSelected
 * notification reloads the rows from the database, or empties them when no test is selected. The
 * selected row can be deleted from the database and the list, or shown in a modal details window.
 */
using DataTypes;
using DataTypes.EventsArgs;
using MVVM.Observer;
using Domain.Client;
using Domain.Settings;
using Helpers;
using MVVM.CustomControls;
using MVVM.Dictionary;
using Helpers;
using MVVM.ViewModels;
using MVVM.WindowService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using Enums = DataTypes.Enums;

namespace MVVM.Models
{
    public class ValueModel : ObservableObject, Observer.IObserver<Enums.OBSERVER>
    {

        #region fields

        private Observer.CurrentTreeSelected _currentTreeSelected;
        private Tree _treeSelected;
        private Observer.CurrentTestSelected _currentTestSelected;
        private Test _testSelected;
        /// <summary>
        /// Holds one row per Value of the selected test that has at least one detail. Each row's Id
        /// links it back to its database record.
        /// </summary>
        private ObservableCollection<ValueExtended> _valueExtendeds;
        private ValueExtended _selectedValue;
        private Setting _currentLanguge;

        #endregion

        #region ctor

        public ValueModel(MainWindowModel mainWindowModel)
        {
            // The list is created after registration and no load runs here, so rows appear only
            // after the first TestSelected notification.
            InitObserver(mainWindowModel);
            ValueExtendeds = new ObservableCollection<ValueExtended>();
        }

        #endregion

        #region Properties

        public ObservableCollection<ValueExtended> ValueExtendeds
        {
            get { return _valueExtendeds; }
            set { SetProperty(ref _valueExtendeds, value); }
        }

        public ValueExtended SelectedValue
        {
            get { return _selectedValue; }
            set { SetProperty(ref _selectedValue, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Method to get all values assigned
        /// to specific Test element.
        /// </summary>
        private void GetValues()
        {
            // Any exception stops the load at the current value and is only logged; rows added
            // before it stay in the list.
            try
            {
                ValueExtendeds.Clear();

                using (var databaseConnection = new Database.DatabaseConnection())
                {
                    // The stored language setting is mapped to a culture name. Passing false makes
                    // the CultureInfo ignore user overrides of the system settings.
                    _currentLanguge = Database.DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(Enums.SETTING_TYPES.Language);
                    var cultInfo = new CultureInfo(LanguageDictionary.GetCultureInfo(_currentLanguge.Value.ParseEnum<Enums.LANGUAGE_TYPES>()), false);

                    List<Value> values = databaseConnection.DbClient.ClientControllerManager.ValueControllers.GetValues().Where(x => x.TestId == _testSelected.Id).ToList();

                    for (int i = 0; i < values.Count; i++)
                    {
                        string valueTested = "";
                        string valueLimited = "";
                        string verdict = "";

                        int valueId = values[i].Id;
                        // All value details are fetched on each pass and then filtered down to
                        // this value's own details.
                        List<ValueDetails> valueDetails = databaseConnection.DbClient.ClientControllerManager.ValueDetailsControllers.GetValueDetails().Where(x => x.ValueId == valueId).ToList();

                        // The date defaults to now when there is no VAL_DateTime detail or its
                        // text cannot be parsed.
                        DateTime time = DateTime.Now;
                        var date = valueDetails.FirstOrDefault(x => x.Key == "VAL_DateTime");

                        if (date != null)
                        {
                            try
                            {
                                if (cultInfo.Name == CultureInfo.CurrentCulture.Name)
                                    time = DateTime.Parse(date.Value, cultInfo);
                                else
                                    time = DateTime.Parse(date.Value, CultureInfo.CurrentCulture);
                            }
                            catch (FormatException)
                            {
                                time = DateTime.Now;
                            }
                        }

                        // A value with no details gets no row at all.
                        if (valueDetails.Count > 0)
                        {
                            // The VAL_Verdict text is converted to a 16-bit integer and cast to
                            // VERDICT before the name lookup, so "1" becomes (VERDICT)1.
                            verdict = VerdictDictionary.GetVerdictName((Enums.VERDICT)Convert.ToInt16(valueDetails.FirstOrDefault(x => x.Key == "VAL_Verdict").Value));

                            // The measured value is the first detail whose key ends, after the
                            // last underscore, in "Value", as in "X_Value". Otherwise it is the
                            // first RCD ta or Ia key.
                            var value = valueDetails.FirstOrDefault(x => x.Key.Split('_').Last().Equals("Value"));
                            if (value != null)
                            {
                                valueTested = value.Value;
                            }
                            else
                            {
                                value = valueDetails.FirstOrDefault(x => x.Key.StartsWith("VAL_RCD_ta") || x.Key.StartsWith("VAL_RCD_Ia"));
                                if (value != null)
                                {
                                    valueTested = value.Value;
                                }
                            }

                            // The limit is the first detail whose last key part is "Limit".
                            // "VAL_PELV_Lower_Limit" also matches here, before the PelV branch
                            // below replaces the result.
                            var limit = valueDetails.FirstOrDefault(x => x.Key.Split('_').Last().Equals("Limit"));
                            if (limit != null)
                            {
                                valueLimited = limit.Value;
                            }

                            // These exact keys override the measured value chosen above. The loop
                            // walks all details, so when several keys match, the last one in
                            // detail order wins. The Ip and IL limit keys override the limit in
                            // the same way, for example "VAL_IL_IL_Limit".
                            List<string> valueNames = new List<string> { "VAL_Ip_Ip", "VAL_IL_IL", "VAL_U0_U0", "VAL_UR_UR", "VAL_PELV_U", "VAL_UWELD_U0" };
                            for (int j = 0; j < valueDetails.Count; j++)
                            {
                                string name = valueDetails.ElementAt(j).Key;

                                if (valueNames.Contains(name))
                                {
                                    valueTested = valueDetails.ElementAt(j).Value;
                                }

                                if (valueDetails.ElementAt(j).Key == "VAL_Ip_Ip_Limit" || valueDetails.ElementAt(j).Key == "VAL_IL_IL_Limit")
                                {
                                    valueLimited = valueDetails.ElementAt(j).Value;
                                }
                            }

                            // For ValuePelVSelV the limit becomes "lower | upper". A missing bound
                            // stays empty, so only an upper bound of 50 gives " | 50".
                            if (values[i].Type.ParseEnum<Enums.VALUE_TYPES>() == Enums.VALUE_TYPES.ValuePelVSelV)
                            {
                                string lowerLimit = "";
                                string uppLimit = "";

                                for (int j = 0; j < valueDetails.Count; j++)
                                {
                                    if (valueDetails.ElementAt(j).Key == "VAL_PELV_Lower_Limit")
                                    {
                                        lowerLimit = valueDetails.ElementAt(j).Value;
                                    }

                                    if (valueDetails.ElementAt(j).Key == "VAL_PELV_Upper_Limit")
                                    {
                                        uppLimit = valueDetails.ElementAt(j).Value;
                                    }
                                }

                                valueLimited = lowerLimit + " | " + uppLimit;
                            }

                            // Type numbers above 27 become -1 before parsing; for example, 30
                            // becomes -1, while 27 and below are parsed unchanged. The same parsed
                            // type feeds the name, basis and subscript.
                            var type = (values[i].Type > 27 ? -1 : values[i].Type).ParseEnum<Enums.VALUE_TYPES>();

                            ValueExtendeds.Add(new ValueExtended()
                            {
                                Type = ValueDictionary.GetValueName(type),
                                Date = time,
                                Verdict = verdict,
                                ValueTested = valueTested,
                                ValueLimited = valueLimited,
                                Id = valueId,
                                Basis = ValueDictionary.GetBasis(ValueDictionary.GetValueNameWithIndex(type)),
                                Subscript = ValueDictionary.GetSubscript(ValueDictionary.GetValueNameWithIndex(type))
                            });
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                Logger.LogError(ex);
            }
        }

        /// <summary>
        /// Removes the selected Value from DB.
        /// </summary>
        public void DeleteValue()
        {
            // Nothing happens without a selection. Single throws unless exactly one value of the
            // selected test has this Id. That exception, like one from RemoveValue, is logged and
            // skips the removal from ValueExtendeds, so the row stays visible.
            try
            {
                if (SelectedValue != null)
                {
                    using (var databaseConnection = new Database.DatabaseConnection())
                    {
                        int selectedId = SelectedValue.Id;
                        var value = databaseConnection.DbClient.ClientControllerManager.ValueControllers.GetValues().Where(x => x.TestId == _testSelected.Id && x.Id == selectedId).Single();
                        databaseConnection.DbClient.ClientControllerManager.ValueControllers.RemoveValue(value);
                    }
                    // The row leaves the list only after RemoveValue has returned.
                    ValueExtendeds.Remove(SelectedValue);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
        }

        public void ShowDetails()
        {
            if (SelectedValue == null)
            {
                return;
            }

            var modalWindow = new ModalWindow();
            ValueDetailsViewModel valueDetailsViewModel = new ValueDetailsViewModel();

            // The selected row is handed to the details model, and InitDetails runs before the
            // window opens.
            valueDetailsViewModel._valueDetailsModel.ValueExtended = SelectedValue;
            valueDetailsViewModel._valueDetailsModel.InitDetails();

            // Raising ClosedWindow from the details model calls the modal window's OnWindowClosed
            // handler.
            valueDetailsViewModel._valueDetailsModel.ClosedWindow += modalWindow.OnWindowClosed;
            modalWindow.ShowWindow(valueDetailsViewModel, LangDictionary.Properties.Resource.ValueDetails, true, false, true);
        }

        #endregion

        #region Observers

        private void InitObserver(MainWindowModel mainWindowModel)
        {
            // Registers with both observers and copies the current test and tree, so later calls
            // start from the present selection.
            _currentTestSelected = mainWindowModel.GetObserverTestSelected;
            _currentTestSelected.Add(this);
            _testSelected = _currentTestSelected.GetTestSelected;

            _currentTreeSelected = mainWindowModel.GetObserverTreeSelected;
            _currentTreeSelected.Add(this);
            _treeSelected = _currentTreeSelected.GetTreeSelected;
        }

        public void Update(Enums.OBSERVER flag)
        {
            switch (flag)
            {
                // TreeSelected only refreshes the cached tree and does not reload any rows.
                case Enums.OBSERVER.TreeSelected:
                {
                    _treeSelected = _currentTreeSelected.GetTreeSelected;
                    break;
                }
                // A new non-null test reloads the rows; a null selection just clears them.
                case Enums.OBSERVER.TestSelected:
                {
                    _testSelected = _currentTestSelected.GetTestSelected;

                    if (_testSelected != null)
                    {
                        GetValues();
                    }

                    if (_testSelected == null)
                    {
                        ValueExtendeds.Clear();
                    }

                        break;
                }
            }
        }

        #endregion

    }
}
