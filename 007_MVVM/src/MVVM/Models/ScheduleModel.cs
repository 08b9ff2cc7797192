/*
 * Builds a schedule of upcoming tests from client database files, and prints or exports it to
 * Excel. The constructor and GenerateSchedule clear ScheduleList and call
 * ShowDataFromDbForSchedule, which chooses which client files to read. For each one,
 * GetDataFromDbForSchedule queries trees whose next test date falls between StartDate and EndDate,
 * and CreateScheduleListElement appends them. The shared Constants.ClientIdName is switched per
 * file while loading and restored afterwards. Export creates the exportExcelFile helper that
 * TryExport relies on, so TryExport runs only from Export; loading and export errors are logged,
 * not thrown.
 */
namespace MVVM.Models;

using DataTypes.Enums;
using Database.Controllers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using Domain.Client;
using DataTypes;
using Helpers;
using CustomControls;
using Print;
using SMTP;
using WindowService;
using Lang = LangDictionary.Properties;

public class ScheduleModel : ObservableObject
{

    #region Fields
    private DateTime _startDate;
    /// <summary>
    /// Holds the day as set, normally midnight; the EndDate getter adds 23:59:59 only when it is
    /// read.
    /// </summary>
    private DateTime _endDate;
    private ObservableCollection<ScheduleElement> _scheduleList;
    /// <summary>
    /// Created anew by each Export call and then used by TryExport, so TryExport depends on Export
    /// having set it first.
    /// </summary>
    ExportExcelFile exportExcelFile;
    private bool _showOpenClient;
    private bool _showAllClient;
    /// <summary>
    /// Set false when all client files are shown because no open client file was found, and true
    /// when only the open client is loaded.
    /// </summary>
    private bool _showOpenClientIsEnabled;
    #endregion

    #region Ctor
    public ScheduleModel()
    {

        Cursor.Current = Cursors.WaitCursor;
        ScheduleList = new ObservableCollection<ScheduleElement>();
        // Parsing the short date string drops the time of day, so both bounds start at midnight
        // today; EndDate then reads as 23:59:59 of today.
        StartDate = DateTime.Parse(DateTime.Now.ToShortDateString());
        EndDate = DateTime.Parse(DateTime.Now.ToShortDateString());
        // With ShowOpenClient on and ShowAllClient off, the first load reads only the open client
        // if its file is in the client directory, otherwise every client file.
        ShowOpenClient = true;
        ShowDataFromDbForSchedule();
        Cursor.Current = Cursors.Default;
    }
    #endregion

    #region Properties
    public ObservableCollection<ScheduleElement> ScheduleList
    {
        get { return _scheduleList; }
        set
        {
            SetProperty(ref _scheduleList, value);
        }
    }

    public DateTime StartDate
    {
        get
        {
            return _startDate;
        }
        set
        {
            SetProperty(ref _startDate, value);
        }
    }


    public DateTime EndDate // Keep end date like 11:59pm at night
    {
        get
        {
            // Example: a stored midnight value reads back as 23:59:59 of the same day, so next
            // test dates at any time on the end day still pass the <= EndDate filter.
            return _endDate.AddHours(23).AddMinutes(59).AddSeconds(59);
        }
        set
        {
            SetProperty(ref _endDate, value);
        }
    }
    public bool ShowOpenClient
    {
        get
        {
            return _showOpenClient;
        }
        set
        {
            SetProperty(ref _showOpenClient, value);
        }
    }
    public bool ShowAllClient
    {
        get
        {
            return _showAllClient;
        }
        set
        {
            SetProperty(ref _showAllClient, value);
        }
    }
    public bool ShowOpenClientIsEnabled
    {
        get
        {
            return _showOpenClientIsEnabled;
        }
        set
        {
            SetProperty(ref _showOpenClientIsEnabled, value);
        }
    }
    #endregion

    #region Private
    /// <summary>
    /// Chooses between loading every client file and loading only the open client, based on whether
    /// Constants.ClientIdName names a file found in the client directory.
    /// </summary>
    private void ShowDataFromDbForSchedule()
    {
        var clientIdName = Constants.ClientIdName;
        // The finally block restores the original client name even if listing files or a load
        // fails, so later code sees the same ClientIdName as before.
        try
        {
            // Stays true when no client name is set; it becomes false only when the named file is
            // one of the listed files, meaning an open client from that directory.
            bool opendByUser = true;
            List<string> filesInDirectory =
                Directory
                .GetFiles(Constants.PathToPatAnalyzeClients, Constants.PatAnalyzeFileExtension, SearchOption.TopDirectoryOnly)
                .ToList();

            if (Constants.ClientIdName?.Length > 0)
            {
                opendByUser = !filesInDirectory.Contains(Path.Combine(Constants.PathToPatAnalyzeClients, new FileInfo(Constants.ClientIdName).Name));
            }

            // & binds tighter than ||, so this reads ShowAllClient || (ShowOpenClient &&
            // opendByUser); the open-client option with no open client falls back to loading
            // everything.
            if (ShowAllClient || ShowOpenClient & opendByUser)
            {
                if (opendByUser)
                {
                    // Forces the all-clients mode on and disables the open-client option, since
                    // there is no open client to show on its own.
                    ShowAllClient = true;
                    ShowOpenClientIsEnabled = false;
                }
                for (int i = 0; i < filesInDirectory.Count(); i++)
                {
                    // Each call reads with the shared client name in place, so it is swapped
                    // before every call; results accumulate in ScheduleList across files.
                    Constants.ClientIdName = new FileInfo(filesInDirectory[i]).Name;
                    GetDataFromDbForSchedule();
                }
            }
            else if (ShowOpenClient && !opendByUser)
            {
                ShowOpenClientIsEnabled = true;
                // Leaves ClientIdName unchanged, so only the open client's data is added.
                GetDataFromDbForSchedule();
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e);
        }
        finally { Constants.ClientIdName = clientIdName; }
    }
    /// <summary>
    /// Loads one client database: joins trees with their tests and with a non-empty DateOfNextTest
    /// detail, then keeps trees whose next test date parses and lies within StartDate to EndDate.
    /// </summary>
    private void GetDataFromDbForSchedule()
    {
        using (var dbController = new Database.DatabaseConnection())
        {

            var clientManager = dbController.DbClient.ClientControllerManager;
            // The first Client-type tree supplies the client short name on every row; if none
            // exists, each row throws in CreateScheduleListElement and is logged and skipped.
            var client = clientManager.TreeControllers.GetTrees().FirstOrDefault(x => x.Type == (int)TREE_TYPES.Client);
            var schedule =
                from p
                in dbController.DbClient.Tree
                join pc
                in dbController.DbClient.Test
                on p.Id equals pc.TreeId
                select new
                {
                    p,
                    pc
                };
            var scheduleDetails =
                from ppc
                in schedule
                join c
                in dbController.DbClient.TreeDetails
                on ppc.p.Id equals c.TreeId
                where c.Key == "DateOfNextTest" && c.Value != string.Empty && c.Value != null
                select new
                {
                    ppc,
                    c
                };

            var scheduleItems =
                from m
                in scheduleDetails
                select new
                {
                    Id = m.ppc.p.Id,
                    ShortName = m.ppc.p.ShortName,
                    Name = m.ppc.p.Name,
                    TestDate = m.ppc.pc.TestDate,
                    Evaluation = m.ppc.pc.Evaluation,
                    Value = m.c.Value
                };

            // AsEnumerable moves grouping and date parsing into memory. A tree with several tests
            // yields one joined row per test; grouping by Id keeps one row per tree, taking each
            // field from the group's first row, and no ordering decides which row that is.
            var scheduleList = from groupByIdEquipment in scheduleItems.AsEnumerable()
                               group groupByIdEquipment by groupByIdEquipment.Id into g
                               select new
                               {
                                   Id = g.Select(x => x.Id).FirstOrDefault(),
                                   ShortName = g.Select(x => x.ShortName).FirstOrDefault(),
                                   Name = g.Select(x => x.Name).FirstOrDefault(),
                                   TestDate = g.Select(x => x.TestDate).FirstOrDefault(),
                                   Evaluation = g.Select(x => x.Evaluation).FirstOrDefault(),
                                   Value = g.Select(x => x.Value).FirstOrDefault(),

                               }
                                   into a
                               where
                                   DateTime.TryParse(a.Value, out DateTime nextTestDate)
                                   && nextTestDate >= StartDate
                                   &&
                                   nextTestDate <= EndDate
                               select a;

            CreateScheduleListElement(client, clientManager, scheduleList);
            // Resorting the whole list, not only the new rows, keeps entries from earlier files in
            // next-test-date order too; it parses the strings formatted with Constants.DateFormat.
            ScheduleList = new ObservableCollection<ScheduleElement>(ScheduleList.OrderBy(x => DateTime.Parse(x.NextTestDate)));
        }
    }
    /// <summary>
    /// Reads the anonymous rows by property name through reflection, since T cannot name the
    /// anonymous type; each row is built in its own try, so one bad row is logged and skipped while
    /// the rest are still added.
    /// </summary>
    private void CreateScheduleListElement<T>(Tree client, ClientControllerManager dbController, IEnumerable<T> schedule) where T : class
    {
        Func<int?, ClientControllerManager, string> getLocationStrOfDevice = GetLocationOfDevice;
        foreach (T item in schedule.ToList())
        {
            try
            {
                Type itemType = item.GetType();
                int idDevice = Convert.ToInt32(itemType.GetProperty("Id").GetValue(item, null));
                string location = getLocationStrOfDevice(idDevice, dbController);
                // A null Name becomes an empty string.
                string name = itemType.GetProperty("Name").GetValue(item, null)?.ToString() == null ? string.Empty : itemType.GetProperty("Name").GetValue(item, null).ToString();

                // Evaluation is stored as an int, cast to EVALUATION and turned into a display
                // name; Date and NextTestDate are reformatted with Constants.DateFormat.
                ScheduleList.Add(new ScheduleElement
                {
                    IdClient = client.ShortName,
                    IdDevice = name,
                    Localization = location,
                    Date = Convert.ToDateTime(itemType.GetProperty("TestDate").GetValue(item, null).ToString()).ToString(Constants.DateFormat),
                    Evaluation = Dictionary.VerdictDictionary.GetValueName((EVALUATION)Enum.ToObject(typeof(EVALUATION), Convert.ToInt32(itemType.GetProperty("Evaluation").GetValue(item, null)))),
                    NextTestDate = Convert.ToDateTime(itemType.GetProperty("Value").GetValue(item, null).ToString()).ToString(Constants.DateFormat),
                });
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }
        }
    }
    /// <summary>
    /// Starts sending on a thread-pool task and returns at once without awaiting it, so the caller
    /// never learns when or whether mail was sent.
    /// </summary>
    public void SendNotifications()
    {
        SendNotification n = new();
        Task.Run(async () => await n.sendMail());
    }
    /// <summary>
    /// Builds a slash-separated path by recursing to the root first and appending each level on the
    /// way back: the root and intermediate nodes end with '/', a Device node does not. Example:
    /// root A, group B, device D gives A/B/D.
    /// </summary>
    private string GetLocationOfDevice(int? id, ClientControllerManager dbController)
    {
        string path = null;
        var tree = dbController.TreeControllers.GetTreeById(id);

        if (!tree.ParentId.HasValue)
        {
            path = tree.ShortName + "/";
        }
        else
        {
            path = GetLocationOfDevice(tree.ParentId, dbController);
            if (tree.Type == (int)TREE_TYPES.Device)
            {
                path += tree.ShortName;
            }
            else
            {
                path += $"{tree.ShortName}/";
            }
        }
        return path;
    }
    #endregion

    #region Methods 
    public void Print()
    {
        // Prints a snapshot array of the current list.
        PrintSchedule p = new PrintSchedule(ScheduleList.ToArray());
        p.Print();
    }

    public void Close()
    {
        this.OnClosedWindow();
    }
    /// <summary>
    /// Method for export
    /// </summary>
    public void Export()
    {
        SaveFileDialog saveFile = new();
        exportExcelFile = new ExportExcelFile();
        saveFile.Filter = "XLS |*.xls";

        if (saveFile.ShowDialog() == DialogResult.OK)
        {
            Cursor.Current = Cursors.WaitCursor;
            // Jet 4.0 with Excel 8.0 targets the .xls format chosen in the dialog; HDR=YES makes
            // the first sheet row the column names.
            OleDbConnectionStringBuilder connStringBuilder = new OleDbConnectionStringBuilder
            {
                Provider = "Microsoft.Jet.OLEDB.4.0",
                DataSource = saveFile.FileName
            };
            connStringBuilder["Extended Properties"] = "Excel 8.0;HDR=YES";
            string connString = connStringBuilder.ConnectionString;
            // The template is read for the chosen file before the connection is opened.
            exportExcelFile.ReadTemplateFile(saveFile.FileName);
            using (OleDbConnection Connection = new(connString))
            {

                try
                {
                    Connection.Open();
                    MessagePopupWindow messagePopupWindow;
                    // Seven quoted localized headers, each followed by a comma, matching the seven
                    // values TryExport inserts per row and the count passed to PrepareFile.
                    string columns = "'" + Lang.Resource.No + "'," +
                                    "'" + Lang.Resource.Client + "'," +
                                    "'" + Lang.Resource.Device + "'," +
                                    "'" + Lang.Resource.Localization + "'," +
                                    "'" + Lang.Resource.Date + "'," +
                                    "'" + Lang.Resource.Verdict + "'," +
                                    "'" + Lang.Resource.TestNextDate + "'," +
                                    "";
                    // A failed preparation shows the same failure message as a failed insert.
                    if (exportExcelFile.PrepareFile(Connection, columns, 7))
                    {
                        if (!TryExport(Connection))
                            messagePopupWindow = new MessagePopupWindow(Lang.Resource.Export, Lang.Resource.ExportFail, DataTypes.Enums.MESSAGE_POPUP_TYPES.Ok);
                        else
                            messagePopupWindow = new MessagePopupWindow(Lang.Resource.Export, Lang.Resource.ExportSuccess, DataTypes.Enums.MESSAGE_POPUP_TYPES.Ok);
                    }
                    else
                        messagePopupWindow = new MessagePopupWindow(Lang.Resource.Export, Lang.Resource.ExportFail, DataTypes.Enums.MESSAGE_POPUP_TYPES.Ok);

                    messagePopupWindow.ShowDialog();
                    Connection.Close();
                    Connection.Dispose();
                }
                catch (Exception e)
                {
                    // An exception here skips the message popup; the error is only logged.
                    Logger.LogError(e);
                }
            }
            // Reached after errors too, because the catch sits inside the using block.
            Cursor.Current = Cursors.Default;
        }
    }
    /// <summary>
    /// Adding model to excel
    /// </summary>
    /// <param name="Connection">Excel connection</param>
    /// <returns>True if ok</returns>
    private bool TryExport(OleDbConnection Connection)
    {
        try
        {
            // All commands are built first and executed afterwards; if one insert throws, those
            // already executed stay in the file and false is returned.
            List<OleDbCommand> cmdList = new List<OleDbCommand>();
            ScheduleElement[] scheduleList = ScheduleList.ToArray();
            using (OleDbCommand cmd = Connection.CreateCommand())
            {
                for (int i = 0; i < scheduleList.Length; i++)
                {
                    int cmdValuesCount = 0;
                    OleDbCommand dbComm = Connection.CreateCommand();
                    // `PAT Export$` addresses the worksheet named PAT Export as a table.
                    dbComm.CommandText = "Insert into `PAT Export$` " + "Values(";
                    StringBuilder strValues = new StringBuilder();
                    strValues.Append("@no,@idclient,@iddevice,@localization,@date,@evaluatiuon,@nextdate,");
                    // OLE DB binds parameters by position, so these Adds must stay in the same
                    // order as the placeholders; @no numbers rows starting from 1.
                    dbComm.Parameters.Add("@no", OleDbType.VarChar, -1).Value = (i + 1);
                    dbComm.Parameters.Add("@idclient", OleDbType.VarChar, -1).Value = scheduleList[i].IdClient;
                    dbComm.Parameters.Add("@iddevice", OleDbType.VarChar, -1).Value = scheduleList[i].IdDevice;
                    dbComm.Parameters.Add("@localization", OleDbType.VarChar, -1).Value = scheduleList[i].Localization;
                    dbComm.Parameters.Add("@date", OleDbType.VarChar, -1).Value = scheduleList[i].Date;
                    dbComm.Parameters.Add("@evaluatiuon", OleDbType.VarChar, -1).Value = scheduleList[i].Evaluation;
                    dbComm.Parameters.Add("@nextdate", OleDbType.VarChar, -1).Value = scheduleList[i].NextTestDate;

                    cmdValuesCount += 7;
                    dbComm.CommandText += strValues.ToString();
                    // ApplyRestOfEmptyData receives the count of seven filled values and the text
                    // ending in a trailing comma, and its result becomes the final command text.
                    dbComm.CommandText = exportExcelFile.ApplyRestOfEmptyData(cmdValuesCount, dbComm.CommandText);

                    cmdList.Add(dbComm);
                }
                foreach (OleDbCommand cmdItem in cmdList)
                {
                    cmdItem.ExecuteNonQuery();
                }
            }
            // Runs only after every insert has succeeded.
            exportExcelFile.CleanGarbageCollection();
            return true;
        }
        catch (Exception e)
        {
            Logger.LogError(e);
            return false;
        }
    }
    /// <summary>
    /// Clears the list first so rows are not duplicated, then reloads with the current dates and
    /// show options and returns the new collection.
    /// </summary>
    public ObservableCollection<ScheduleElement> GenerateSchedule()
    {
        Cursor.Current = Cursors.WaitCursor;
        ScheduleList = new ObservableCollection<ScheduleElement>();
        ShowDataFromDbForSchedule();
        Cursor.Current = Cursors.Default;

        return ScheduleList;
    }
    #endregion
}
