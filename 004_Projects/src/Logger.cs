/*
 * Appends timestamped text lines to a single log file and can show errors in message boxes. Every
 * writing entry point passes through WriteLog, which opens, appends to and closes the file for
 * each line and then, unless told not to, re-grants Everyone full control through
 * ApplicationDataAndAccesInSystem.SetFileAttributes. The log folder is the parent of
 * CommonAppDataPath until CHANGELOGPATH sets another. CleanupLog deletes the file once it grows
 * past a size limit.
 */
using DataTypes.Enums;
using System;
using System.IO;
using System.Windows.Forms;


public static class Logger
{
    private static string logFilename = "program.log";

    private static string _path;

    static public bool silentMode;

    /// <summary>
    /// The path is joined directly to program.log, so it must end with a backslash, e.g. D:\logs\
    /// gives D:\logs\program.log; null or empty brings back the default folder.
    /// </summary>
    static public void CHANGELOGPATH(string path)
    {
        _path = path;
    }

    static private string pathToErrorCatalog
    {
        get
        {
        if (!string.IsNullOrEmpty(_path))
            return _path;

            return Path.GetFullPath(Application.CommonAppDataPath + "\\..\\");
        }
    }

    static private string pathToErrorLog
    {
        get
        {
            return pathToErrorCatalog + logFilename;
        }
    }

    static public string PathToLogFile
    {
        get
        {
            return pathToErrorCatalog;
        }
    }

    static public void BreakInDebugMode()
    {
    }

    /// <summary>
    /// The message goes out as an ERROR line and the stack trace as a separate INFO line; an
    /// exception that was never thrown has a null stack trace and logs only its message.
    /// </summary>
    static public void LogError(Exception e)
    {
        WriteError(e.Message);
        if (e.StackTrace != null)
        {
            LogInfo(e.StackTrace);
        }
    }


    static public void LogError(string errorText)
    {
        WriteError(errorText);
    }

    /// <summary>
    /// Behaves the same as LogAndDisplayExErrorMessage: it logs the message and stack trace, then
    /// shows only the message in a box.
    /// </summary>
    static public void LogAndDisplayError(Exception ex)
    {
        WriteError(ex);
        MessageBox.Show(ex.Message);
    }
    static public void LogAndDisplayExErrorMessage(Exception ex)
    {
        WriteError(ex);
        MessageBox.Show(ex.Message);
    }

    static public void LogAndDisplayError(string ErrorMessageName ,Exception ex)
    {
        WriteError(ex);
        MessageBox.Show(ErrorMessageName + '\n' + ex.Message);
    }

    static public void ShowErrorWindow(string ErrorMessageName)
    {
        if (string.IsNullOrEmpty(ErrorMessageName))
        {
            ErrorMessageName = "Error";
        }

        MessageBox.Show(ErrorMessageName);
    }

    /// <summary>
    /// Deletes the file rather than trimming it, so the next write starts a fresh log. For example,
    /// 5 gives a limit of 5,242,880 bytes; the product is an int, so the argument must stay below
    /// 2048.
    /// </summary>
    static public void CleanupLog(int maxSizeInMegabytes)
    {
        try
        {
            if (File.Exists(pathToErrorLog))
            {
                FileInfo f = new FileInfo(pathToErrorLog);
                if (f.Length > maxSizeInMegabytes * 1024 * 1024)
                {
                    File.Delete(pathToErrorLog);
                }
            }
        }
        catch (Exception error)
        {
            WriteError(error);
        }
    }


    static internal void StartLogSession(string ProgramName, string ProgramVersion)
	{
		// Each call writes its own timestamped line; the leading newlines come after the timestamp
		// and leave blank lines before the separator.
		WriteLog("\n\n\n=============================================================");
		WriteLog("Application: " + ProgramName);
		WriteLog("Version: " + ProgramVersion);
	}

	static internal void LogInfo(string MessageText)
	{
        WriteLog("INFO: " + MessageText);
	}

    /// <summary>
    /// With showError set, the box is shown before anything is logged. Up to three lines follow:
    /// ERROR with the message, ExtendInfo when given, and Details with the stack trace.
    /// </summary>
    static public void WriteError(Exception ex, string extendInfo = null,bool showError = false)
    {
        if (showError)
        {
            MessageBox.Show("Error ocured:\n" + extendInfo + "\n" + ex.Message);
        }
        WriteLog("ERROR: " + ex.Message);

        if (!string.IsNullOrEmpty(extendInfo))
        {
            WriteLog("ExtendInfo: " + extendInfo);
        }

        WriteLog("\r\nDetails: " + ex.StackTrace);
    }


    static public void WriteError(string text, bool setFileAtributes = true)
    {

        WriteLog("ERROR: " + text, setFileAtributes);
    }




    /// <summary>
    /// Each call appends one line of the form "timestamp: text", with DateTime.Now in
    /// current-culture format. A failed write is shown in a message box instead of logged, because
    /// logging would hit the same failing file.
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

                if (setFileAtributes)
                {
                    ApplicationDataAndAccesInSystem.SetFileAttributes(pathToErrorLog);
                }
                
            }
            catch (Exception e)
            {
                MessageBox.Show( e.Message + "\r\n" + e.StackTrace);
            }
        }

    }

    /// <summary>
    /// The data bytes come from Encoding.Default and are appended raw with no timestamp, between
    /// two INFO lines. Seeking to the end makes the OpenOrCreate stream append rather than
    /// overwrite.
    /// </summary>
    static public void LogBinaryData(string prefix,string data)
    {
        LogInfo(prefix);
        if (pathToErrorLog != null)
        {
            try
            {
                using (BinaryWriter writer = new BinaryWriter(new FileStream(pathToErrorLog, FileMode.OpenOrCreate, FileAccess.Write)))
                {
                    writer.Seek(0, SeekOrigin.End);
                    writer.Write(System.Text.Encoding.Default.GetBytes(data + Environment.NewLine));
                    ApplicationDataAndAccesInSystem.SetFileAttributes(pathToErrorLog);
                }   
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message + "\r\n" + e.StackTrace);
            }
        }
        LogInfo("End of binary data");
    }

    
}
