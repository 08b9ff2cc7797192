/*
 * Edits the list of meters kept in the settings database. Status 1 marks a meter as deleted: the
 * constructor loads only meters with another status, and DeleteMeter sets that status instead of
 * removing the row. Adding and deleting are written to the database at once. Edits to listed
 * meters are written only by Save, which first checks that no other active meter has the same
 * serial number and stops at the first clash.
 */
using DataTypes.EventsArgs;
using Database;
using Database.Controllers;
using Domain.Client;
using Domain.Client;
using Domain.Settings;
using Helpers;
using LangDictionary.Properties;
using MVVM;
using MVVM.WindowService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace MVVM.Models
{
    public class MeterModel: ObservableObject
    {
        #region Fields
        private ObservableCollection<Meter> _meterList;
        private Meter _selectedItem;
        #endregion
        public MeterModel()
        {
            MeterList = new ObservableCollection<Meter>();
            GetMetersFromDatabase();
        }

        #region  Properties

        public ObservableCollection<Meter> MeterList
        {
            get => _meterList;
            set
            {
                SetProperty(ref _meterList, value);
            }
        }
        public Meter SelectedItem
        {
            get => _selectedItem;
            set
            {
                SetProperty(ref _selectedItem, value);
            }
        }
        #endregion

        private void GetMetersFromDatabase()
        {
            try
            {
                // Meters with Status 1 are the ones DeleteMeter has marked, so they are left out.
                var persons = DatabaseConnection.DbSettings.SettingsControllerManager.MeterControllers.GetAllMeters().Where(x => x.Status != 1).ToList();
                for (int i = 0; i < persons.Count; i++)
                {
                    if (persons.Count > 0)
                    {
                        // A meter without a test date is shown with one 14 days after the moment
                        // of loading. This value is stored only if Save later writes the meter.
                        if (persons[i].TestDate == default(DateTime))
                            persons[i].TestDate = DateTime.Now.AddDays(14);

                        MeterList.Add(persons[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
        }

        public void DeleteMeter()
        {
            try
            {
                // With no selection, nothing changes. The meter is updated in the database before
                // it leaves the list, so a failed update keeps it listed.
                if (SelectedItem != null)
                {
                    SelectedItem.Status = 1;
                    DatabaseConnection.DbSettings.SettingsControllerManager.MeterControllers.UpdateMeter(SelectedItem);
                    MeterList.Remove(SelectedItem);
                }

            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
        }

        public void AddMeter()
        {
            try
            {
                // The new meter is inserted at once with the current time as its test date. The
                // returned Id is kept so that Save updates the same row.
                var newMeter = new Meter() { Name = Resource.New, TestDate = DateTime.Now };
                newMeter.Id = DatabaseConnection.DbSettings.SettingsControllerManager.MeterControllers
                    .AddMeter(newMeter);
                MeterList.Add(newMeter);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
        }

        public void Close()
        {
            this.OnClosedWindow();
        }

        public void Save()
        {
            try
            {
                var settingsControllerManager = new SettingsControllerManager();
                var personsList = settingsControllerManager.MeterControllers.GetAllMeters();
                bool updateFail = false;
                for (int i = 0; i < MeterList.Count; i++)
                {
                    // Each entry is checked against the database as it is at that moment, which
                    // includes entries already written earlier in this loop; an empty serial
                    // number skips the check. For example, suppose meter 5 comes first and changes
                    // from serial A to B, while meter 9 changes from B to A. Checking meter 5
                    // finds meter 9 still stored with B, and Save stops.
                    var tmpPerson = settingsControllerManager.MeterControllers.GetAllMeters().FirstOrDefault(x => x.Id != MeterList[i].Id && x.Status != 1 && !string.IsNullOrEmpty(MeterList[i].SerialNo) && x.SerialNo == MeterList[i].SerialNo);
                    if (tmpPerson is not null)
                    {
                        updateFail = true;
                        var messagePopup = new MessagePopupWindow(Resource.Update, Resource.FailUpdate + "\n" + Resource.SerialNumber + ": " + tmpPerson.SerialNo, DataTypes.Enums.MESSAGE_POPUP_TYPES.Ok);
                        messagePopup.ShowDialog();
                        // Entries before the clash are already written, and the window stays open
                        // for correction.
                        return;
                    }

                    settingsControllerManager.MeterControllers.UpdateMeter(MeterList[i]);
                }

                if (!updateFail)
                {
                    // On success the window is closed before the confirmation popup is shown.
                    Close();
                    var messagePopup = new MessagePopupWindow(Resource.Update, Resource.CorrectUpdate, DataTypes.Enums.MESSAGE_POPUP_TYPES.Ok);
                    messagePopup.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
        }
        public void Header_MouseDown()
        {
            this.OnMoveWindow();
        }
    }
}
