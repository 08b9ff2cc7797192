/*
 * Drives the external meter-reader windows from the WPF app. LoadData opens a read window for a
 * fixed list of meter models; when it closes, the retrieved files are recorded in the static
 * RetrivedFiles and IsNewDataLoaded. SendData asks which meter family to target, may export client
 * data to a temp file, and opens a send window carrying that file. Both windows get a Krypton
 * manager with localized captions, the language code from TelbetorReaderLang and the temp folder
 * as output directory.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Reader5;
using Database;
using Database;
using System.Data.SQLite;
using LangDictionary.Properties;
using System.Collections.Generic;
using System.Windows.Interop;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using DataTypes.Enums;
using Helpers;
using Helpers.ExceptionHandling;
using System.Text.RegularExpressions;
using Reader5.OdczytZMiernika;
using Helpers.ExtensionMethod;
using MVVM.WindowService;
using System.Runtime.InteropServices;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using Cursors = System.Windows.Input.Cursors;

namespace MVVM.DataProviders.TelbetorReader
{
    public class TelbetorReaderLoader
    {
        /// <summary>
        /// Set to null at the start of each LoadData call and refilled when a read window closes;
        /// LoadData blocks until then, so callers can check it right after.
        /// </summary>
        public static List<string> RetrivedFiles;
        /// <summary>
        /// True when the last closed frmReadFromMeter returned at least one file. It is left
        /// unchanged when any other form closes.
        /// </summary>
        public static bool IsNewDataLoaded { get; set; }

        /// <summary>
        /// Answer to the overwrite prompt shown by SendData's before-send handler. The handler
        /// waits for it to be set on the UI thread, and a Cancel answer stops the send.
        /// </summary>
        private static MessageBoxResult overwriteDecision;

        /// <summary>
        /// Meter output goes to the user's temp folder, the same place SendData writes the exported
        /// client file.
        /// </summary>
        private static string GetDefaultMeterOutputDirectory()
        {
            return Path.GetTempPath();
        }

        /// <summary>
        /// Builds the Krypton manager handed to both reader windows. It uses the Office 2010 black
        /// palette, and its button captions come from the app's localized resources so the dialogs
        /// match the UI language.
        /// </summary>
        private static KryptonManager PrepareKryptonManager()
        {
            var customManager = new KryptonManager();

            customManager.GlobalPaletteMode = PaletteModeManager.Office2010Black;

            customManager.GlobalStrings.Abort = Resource.Interrupt;
            customManager.GlobalStrings.OK = Resource.Ok;
            customManager.GlobalStrings.Cancel = Resource.Cancel;
            customManager.GlobalStrings.Retry = Resource.Retry;
            customManager.GlobalStrings.Yes = Resource.Yes;
            customManager.GlobalStrings.No = Resource.Not;
            customManager.GlobalStrings.Today = Resource.Today;

            return customManager;
        }

        /// <summary>
        /// Prepares the name of the file based on client's information.
        /// </summary>
        /// <param name="fileShortName">Short name of the client's file.</param>
        /// <param name="fileName">Full name of the client's file.</param>
        /// <returns>A name with alphanumeric characters.</returns>
        public static string ValidateFileName(string fileShortName, string fileName)
        {
            // Only ASCII letters and digits pass. For example "ABC123" is kept, while "ABC 123" or
            // an empty string fails and the next candidate is tried.
            var regex = new Regex("^[a-zA-Z0-9]+$", RegexOptions.CultureInvariant);
            
            if (regex.IsMatch(fileShortName))
                return fileShortName;
            else if (regex.IsMatch(fileName))
                return fileName;
            
            return "default";
        }

        /// <summary>
        /// Asks for a meter family, then opens the send window. The PAT8x and PAT8xx families first
        /// export client data to a file that is queued for sending. The Esonel family instead
        /// installs a handler that, just before sending, fetches a file from the meter, passes it
        /// to ExportDataFromDatabaseToEsonel and queues it.
        /// </summary>
        public static void SendData()
        {
            // Keys are full file paths and values are names without extension; the dictionary is
            // given to SenderForm when it is constructed.
            Dictionary<string,string> filesToStoreInMemory = new Dictionary<string,string>();
            
            // M?okienko z pytaniem, jakà wybran? rodzin? urz?dze?
            var meterFamilyWindow = new MeterFamilyWindowView();

            // With the main window as owner, the modal family dialog stays in front of the app.
            meterFamilyWindow.Owner = System.Windows.Application.Current.MainWindow;

            meterFamilyWindow.ShowDialog();

            // Either PAT8 family triggers the client export; strict autoprocedure validation is on
            // only for the 8xx family.
            if (meterFamilyWindow.IsPAT8x || meterFamilyWindow.IsPAT8xx)
            {
                var conn = new ExportDataFromDatabaseToClient();
                conn.strictAutoprocedureValidation = meterFamilyWindow.IsPAT8xx;

                // The exporter writes to a fixed temp name built from the part of ClientIdName
                // before its first dot, so a hypothetical "a.b" gives "a.client".
                string pathToDefaultClientFile = Path.GetTempPath() + DataTypes.Constants.ClientIdName.Split('.')[0] + ".client"; ;
                // The new name prefers the client's short name (the text before its first dot,
                // special characters removed), then the full name, then "default". A timestamp
                // from DateTime.Now, with date special characters stripped, is appended to it.
                string newClientFileName = ValidateFileName(conn.GetShortName()
                    .Split('.')[0].RemoveSpecialCharacters(), conn.GetName()) + "_" + 
                    DateTime.Now.ToString().RemoveSpecialCharactersInDate();

                string newPath = Path.GetTempPath() + newClientFileName + ".client";
                conn.ExportClient(pathToDefaultClientFile);
                // File.Move throws IOException if a file already exists at newPath, which is why
                // the name carries the timestamp.
                File.Move(pathToDefaultClientFile, newPath);
                filesToStoreInMemory.Add(newPath, newClientFileName);
            }

            // With no family chosen nothing more happens; a client file already exported above
            // stays in the temp folder.
            if (meterFamilyWindow.chosenFamily.Count == 0)
            {
                return;
            }

            // The WinForms dialog is shown with a NativeWindow as owner, built from the handle
            // that WindowInteropHelper gives for a new WPF Window.
            WindowInteropHelper helper = new WindowInteropHelper(new Window());
            NativeWindow newWindow = new NativeWindow();

            ReaderSettings rSettings = new ReaderSettings();

            // Sending searches by group using the chosen family's models, whereas LoadData
            // searches by type.
            rSettings.SearchType = ReaderSettings.DetectionType.GROUPBASEDON;
            rSettings.SearchGroup = new List<ReaderSettings.MeterGroup> { ReaderSettings.MeterGroup.PAT6 };
            rSettings.DefaultOutputDirectory = GetDefaultMeterOutputDirectory();
            rSettings.SearchList = new List<ReaderSettings.MeterModel>();

            rSettings.SearchList.AddRange(meterFamilyWindow.chosenFamily);

            var langObj = new TelbetorReaderLang();
            string language = langObj.GetLang();

            // SenderForm receives the client file queued above, if there is one, together with the
            // language code and the reader settings.
            var sendToMeter = new Reader5.SendStructure.SenderForm(PrepareKryptonManager(), language, filesToStoreInMemory, rSettings);

            if (meterFamilyWindow.IsEsonel)
            {
                sendToMeter.OnBeforeSendstartedDelegate += fList =>
                {
                    // Dispatcher.Invoke runs the prompt on the WPF UI thread and blocks until it
                    // closes. The cursor is an arrow while the box is open and a wait cursor
                    // afterwards.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        Mouse.OverrideCursor = Cursors.Arrow;
                        overwriteDecision = MessageBox.Show(Resource.OverwriteDecision, Resource.OverwriteMode,
                            MessageBoxButton.YesNoCancel);
                        Mouse.OverrideCursor = Cursors.Wait;
                    });

                    while (overwriteDecision == MessageBoxResult.None) ;

                    // Cancel closes and disposes the send window, and the handler returns without
                    // adding a file.
                    if (overwriteDecision == MessageBoxResult.Cancel)
                    {
                        sendToMeter.Close();
                        sendToMeter.Dispose();
                        return;
                    }

                    // If the meter returns no files, up to three more attempts follow, four calls
                    // in all: i counts down 3, 2, 1, 0, with one retrieval at each step.
                    var filesFromMeter = sendToMeter.RetrieveFilesFromMeter();

                    int i = 3;

                    #region retry
                    while (filesFromMeter.Count == 0 && i > 0)
                    {
                        --i;

                        filesFromMeter = sendToMeter.RetrieveFilesFromMeter();
                    }
                    #endregion

                    // Still nothing after the retries: the window is closed and nothing is queued.
                    if (filesFromMeter.Count == 0)
                    {
                        sendToMeter.Close();
                        sendToMeter.Dispose();
                        return;
                    }

                    ExportDataFromDatabaseToEsonel conv = new ExportDataFromDatabaseToEsonel();

                    // Only the first retrieved entry is used, read as a FilesStructure for its
                    // file path.
                    string pathToFileToRead = (filesFromMeter[0] as DaslFetcher.Structures.FilesStructure).FileInformation.Path;

                    // The third argument is true only when the user answered Yes. On success the
                    // same file is queued under its name without extension; on failure the window
                    // is closed.
                    if (conv.Export(pathToFileToRead, true, overwriteDecision == MessageBoxResult.Yes))
                        fList.Add(pathToFileToRead, Path.GetFileNameWithoutExtension(pathToFileToRead));
                    else
                    {
                        sendToMeter.Close();
                        sendToMeter.Dispose();
                        return;
                    }
                };
            }

            sendToMeter.TopMost = true;
            // The PIN delegates are cleared here, whereas LoadData wires up GetPatPin and
            // SetPatPin.
            sendToMeter.SetPinDelegate = null;
            sendToMeter.GetPinDelegate = null;
            sendToMeter.StartPosition = FormStartPosition.CenterScreen;
            newWindow.AssignHandle(helper.Handle);
            // The shared closing handler clears the override cursor; it touches the file list only
            // when the sender is a frmReadFromMeter.
            sendToMeter.FormClosing += ReaderWindow_FormClosing;
            // Blocks until the send window closes.
            sendToMeter.ShowDialog(newWindow);
        }

        /// <summary>
        /// Opens the modal read-from-meter window for a fixed list of meter models and returns once
        /// it closes, at which point RetrivedFiles and IsNewDataLoaded describe the result.
        /// </summary>
        public static void LoadData()
        {
            WindowInteropHelper helper = new WindowInteropHelper(new Window());
            NativeWindow newWindow = new NativeWindow();

            // Cleared first so that a result left over from an earlier read is not mistaken for
            // this one.
            RetrivedFiles = null;

            ReaderSettings rSettings = new ReaderSettings();

            // Detection is by type here, over the PAT5 group and the model list below.
            rSettings.SearchType = ReaderSettings.DetectionType.TYPEBASEDON;
            rSettings.SearchGroup = new List<ReaderSettings.MeterGroup> { ReaderSettings.MeterGroup.PAT5 };
            rSettings.SearchList = new List<ReaderSettings.MeterModel>();

            rSettings.SearchList.Add(ReaderSettings.MeterModel.PAT360);
            rSettings.SearchList.Add(ReaderSettings.MeterModel.PAT360__9020);
            rSettings.SearchList.Add(ReaderSettings.MeterModel.PAT361__3030);
            rSettings.SearchList.Add(ReaderSettings.MeterModel.PAT511__5511);
            rSettings.SearchList.Add(ReaderSettings.MeterModel.PAT511__5512);
            rSettings.SearchList.Add(ReaderSettings.MeterModel.PAT511__5521);
            rSettings.SearchList.Add(ReaderSettings.MeterModel.PAT512__5513);
            rSettings.SearchList.Add(ReaderSettings.MeterModel.PAT512__5514);
            rSettings.SearchList.Add(ReaderSettings.MeterModel.PAT512__5522);
            rSettings.SearchList.Add(ReaderSettings.MeterModel.PAT513__5523);
            rSettings.SearchList.Add(ReaderSettings.MeterModel.PAT514__5524);
            rSettings.SearchList.Add(ReaderSettings.MeterModel.PAT520);
            rSettings.SearchList.Add(ReaderSettings.MeterModel.PAT520__9015);
            rSettings.SearchList.Add(ReaderSettings.MeterModel.PAT521__3025);
            rSettings.SearchList.Add(ReaderSettings.MeterModel.PAT522__3022);
            rSettings.SearchList.Add(ReaderSettings.MeterModel.PAT530); //dodajac nowy modeol trzeba upewnic sie czy ma prawidlowy RPRoot (ustawiony w ReaderXML) w bazie danych jest budowany na podstawie nazwy modelu (bez kropek i spacji)
            rSettings.SearchList.Add(ReaderSettings.MeterModel.PAT616);
            rSettings.SearchList.Add(ReaderSettings.MeterModel.PAT631);
            rSettings.SearchList.Add(ReaderSettings.MeterModel.PAT931);
            rSettings.SearchList.Add(ReaderSettings.MeterModel.ELS);

            rSettings.DefaultOutputDirectory = GetDefaultMeterOutputDirectory();

            var langObj = new TelbetorReaderLang();
            string language = langObj.GetLang();

            // GetPatPin is passed in at construction for PIN lookup and SetPatPin is set as the
            // setter, so PINs read and written by the window go through the database settings.
            var readFromMeter = new frmReadFromMeter(PrepareKryptonManager(), language, GetPatPin, null, rSettings);

            readFromMeter.SetPinDelegate = SetPatPin;
            readFromMeter.StartPosition = FormStartPosition.CenterScreen;
            readFromMeter.TopMost = true;

            newWindow.AssignHandle(helper.Handle);
            readFromMeter.FormClosing += ReaderWindow_FormClosing;
            readFromMeter.ShowDialog(newWindow);
        }

        /// <summary>
        /// Looks up the setting keyed "MeterPIN" plus the serial number (serial 123 gives
        /// "MeterPIN123") by scanning all settings, and returns null when there is none.
        /// </summary>
        public static string GetPatPin(string sn)
        {
            var pinFromDb = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers
                .GetAllSettings().FirstOrDefault(s => s.Key == "MeterPIN" + sn);
            if (pinFromDb != null)
                return pinFromDb.Value;
            else return null;
        }

        /// <summary>
        /// Setter function for the PIN code from DB
        /// </summary>
        public static void SetPatPin(string sn, string pin)
        {
            // Uses the same key as GetPatPin: an existing setting is updated in place, otherwise a
            // new one is added, so repeated calls for one serial add no further entries.
            var pinFromDb = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers
            .GetAllSettings().FirstOrDefault(s => s.Key == "MeterPIN" + sn);

            if (pinFromDb != null)
            {
                pinFromDb.Value = pin;

                DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers
                    .UpdateSetting(pinFromDb);
            }
            else
            {
                DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers
                        .AddSetting(new Domain.Settings.Setting() { Key = "MeterPIN" + sn, Value = pin });
            }
        }

        /// <summary>
        /// Shared by both windows. For a frmReadFromMeter it copies the retrieved files and sets
        /// IsNewDataLoaded to whether any came back (0 files gives false). For any sender the
        /// override cursor is cleared so the default cursor returns.
        /// </summary>
        private static void ReaderWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (sender != null)
            {
                frmReadFromMeter formSender = sender as frmReadFromMeter;
                if (formSender != null)
                {
                    RetrivedFiles = formSender.RetrievedFiles;
                    if (RetrivedFiles.Count == 0)
                        IsNewDataLoaded = false;
                    else
                        IsNewDataLoaded = true;
                }
            }
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// P/Invoke declarations for the Windows DPI-awareness functions in user32 and SHCore.
        /// Where SetLastError is set, the Win32 error code can be read afterwards with
        /// Marshal.GetLastWin32Error.
        /// </summary>
        internal static class NativeMethods
        {
            [DllImport("user32.dll", EntryPoint = "SetProcessDpiAwarenessContext", SetLastError = true)]
            internal static extern bool SetProcessDpiAwarenessContext(DPI_AWARENESS_CONTEXT dpiFlag);

            [DllImport("user32.dll", EntryPoint = "SetThreadDpiAwarenessContext", SetLastError = true)]
            internal static extern DPI_AWARENESS_CONTEXT SetThreadDpiAwarenessContext(DPI_AWARENESS_CONTEXT dpiContext);

            [DllImport("SHCore.dll", EntryPoint = "SetProcessDpiAwareness", SetLastError = true)]
            internal static extern bool SetProcessDpiAwareness(PROCESS_DPI_AWARENESS awareness);

            [DllImport("user32.dll", EntryPoint = "SetProcessDPIAware")]
            internal static extern bool SetProcessDPIAware();

            internal enum DPI_AWARENESS_CONTEXT
            {
                DPI_AWARENESS_CONTEXT_UNAWARE = 16,
                DPI_AWARENESS_CONTEXT_SYSTEM_AWARE = 17,
                DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE = 18,
                DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE_V2 = 34
            }

            internal enum PROCESS_DPI_AWARENESS
            {
                Process_DPI_Unaware = 0,
                Process_System_DPI_Aware = 1,
                Process_Per_Monitor_DPI_Aware = 2
            }
        }
    }
}
