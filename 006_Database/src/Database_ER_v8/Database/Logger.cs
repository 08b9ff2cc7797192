/*
 * Appends timestamped lines to one text log, "program.log", kept in the folder set through
 * CHANGELOGPATH or, by default, the parent of the application's common app-data folder. Most entry
 * points funnel into WriteLog, which opens the file in append mode for each line and closes it
 * again, so no handle stays open between calls. Several methods also show a message box, and each
 * write can pass the log path to ApplicationDataAndAccesInSystem.SetFileAttributes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;

internal static class Logger
{
    static string logFilename = "program.log";
    static string _path;
    public static bool silentMode;

    public static void CHANGELOGPATH(string path)
    {
        _path = path;
    }
    /// <summary>
    /// A folder given to CHANGELOGPATH is returned as is and the file name is concatenated onto it
    /// directly, so it needs a trailing separator: "C:\logs" would yield "C:\logsprogram.log". The
    /// fallback keeps its trailing separator after GetFullPath resolves the "..".
    /// </summary>
    static string pathToErrorCatalog
    {
        get
        {
            if (!String.IsNullOrEmpty(_path))
                return _path;

            return Path.GetFullPath(Application.CommonAppDataPath + "\\..\\");
        }
    }

    static string pathToErrorLog
    {
        get { return (pathToErrorCatalog + logFilename); }
    }

    public static string PathToLogFile
    {
        get
        {
            return pathToErrorCatalog;
        }
    }

    public static void BreakInDebugMode()
    {
    }

    /// <summary>
    /// The stack trace goes in as a separate INFO line, and only when the exception has one.
    /// </summary>
    public static void LogError(Exception e)
    {
        WriteError(e.Message, true);
        if (e.StackTrace != null)
            LogInfo(e.StackTrace);
    }
    public static void LogError(string errorText)
    {
        WriteError(errorText, true);
    }

    public static void LogAndDisplayError(Exception ex)
    {
        WriteError(ex);
        MessageBox.Show(ex.Message);
    }

    public static void LogAndDisplayExErrorMessage(Exception ex)
    {
        WriteError(ex);
        MessageBox.Show(ex.Message);
    }

    public static void LogAndDisplayError(string ErrorMessageName, Exception ex)
    {
        WriteError(ex);
        MessageBox.Show(ErrorMessageName + "\n" + ex.Message);
    }

    public static void ShowErrorWindow(string ErrorMessageName)
    {
        if (String.IsNullOrEmpty(ErrorMessageName))
            ErrorMessageName = "Error";
        MessageBox.Show(ErrorMessageName);
    }

    public static void CleanupLog(int maxSizeInMegabytes)
    {
        try
        {
            FileInfo finfo;

            // The limit is computed in int arithmetic: 5 gives 5242880 bytes, but 2048 or more
            // wraps to a negative number, so any existing log is then larger and gets deleted.
            if (File.Exists(pathToErrorLog) && ((finfo = new FileInfo(pathToErrorLog)).Length > maxSizeInMegabytes * 1024 * 1024))
            {
                //zu duzy - usuwamy
                File.Delete(pathToErrorLog);
            }
        }
        catch (Exception ex)
        {
            WriteError(ex);
        }
    }


    internal static void StartLogSession(string ProgramName, string ProgramVersion)
    {
        WriteLog("\n\n\n=============================================================");
        WriteLog("Application: " + ProgramName);
        WriteLog("Version: " + ProgramVersion);
    }
    internal static void LogInfo(String MessageText)
    {
        WriteLog("INFO: " + MessageText);
    }

    /// <summary>
    /// The message box comes before the file write, and a null extendInfo shows as an empty line in
    /// it.
    /// </summary>
    public static void WriteError(Exception ex, string extendInfo = null, bool showError = false)
    {
        if(showError)
            MessageBox.Show("Error ocured:\n" + extendInfo + "\n" + ex.Message);
        WriteLog("ERROR: " + ex.Message);
        if (!String.IsNullOrEmpty(extendInfo))
            WriteLog("ExtendInfo: " + extendInfo);
        WriteLog("\r\nDetails: " + ex.StackTrace);
    }
    public static void WriteError(string text, bool setFileAtributes = true)
    {
        WriteLog("ERROR: " + text + "", setFileAtributes);
    }

    /// <summary>
    /// A failure to write is shown in a message box rather than rethrown, so callers never see an
    /// exception from logging here.
    /// </summary>
    private static void WriteLog(string text, bool setFileAtributes = true)
    {
        if (pathToErrorLog != null)
        {
            try
            {
                using (TextWriter tw = new StreamWriter(pathToErrorLog, true))
                {
                    tw.WriteLine(DateTime.Now.ToString() + ": " + text);
                }
                if(setFileAtributes)
                    ApplicationDataAndAccesInSystem.SetFileAttributes(pathToErrorLog);
            }
            catch (Exception ex_)
            {
                MessageBox.Show(ex_.Message + "\r\n" + ex_.StackTrace);
            }
        }
    }

    public static void LogBinaryData(string prefix, string data)
    {
        LogInfo(prefix);
        if (pathToErrorLog != null)
        {
            try
            {
                // OpenOrCreate followed by a seek to the end appends the raw bytes, encoded with
                // Encoding.Default, without a timestamp, between the two INFO lines.
                using (BinaryWriter bw = new BinaryWriter(new FileStream(pathToErrorLog, FileMode.OpenOrCreate, FileAccess.Write)))
                {
                    bw.Seek(0, SeekOrigin.End);
                    bw.Write(Encoding.Default.GetBytes(data + Environment.NewLine));
                    ApplicationDataAndAccesInSystem.SetFileAttributes(pathToErrorLog);
                }

            }
            catch (Exception ex_)
            {
                MessageBox.Show(ex_.Message + "\r\n" + ex_.StackTrace);
            }
        }
        LogInfo("End of binary data");
    }
}
