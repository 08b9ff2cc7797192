/*
 * Grants the Everyone group full control over files and folders, finds the shared and per-user
 * application data folders, and copies seed files into them only when no copy exists yet.
 * CreatePublicDataFile and CreateCurrentUserDataFile call SetFileAttributes on each file they
 * copy, and Logger calls it after its writes. For that reason errors here are logged with
 * attribute-setting turned off, so logging never re-enters this code. The two ACL methods log and
 * swallow every failure, while the copy helpers let IO exceptions reach the caller.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;

internal class ApplicationDataAndAccesInSystem
{
    internal static void SetFileAttributes(string plik)
    {
        try
        {
            if (!File.Exists(plik))
                return;

            // A major version below 6 is a Windows release before Vista; the file is then left
            // untouched.
            if (System.Environment.OSVersion.Version.Major < 6)
            { return; }

            FileSecurity fSecurity = null;
            AuthorizationRuleCollection rules = null;
            SecurityIdentifier sid = null;

            try
            {
                fSecurity = File.GetAccessControl(plik);
                if (fSecurity == null)
                    return;

                // WorldSid is the well-known SID of the Everyone group.
                sid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                rules = fSecurity.GetAccessRules(true, true, typeof(SecurityIdentifier));
            }
            catch (Exception ex)
            {
                // Passing false stops Logger from calling SetFileAttributes on the log file, which
                // would come straight back here if that call failed too.
                Logger.WriteError("ApplicationDataAndAccesInSystem.SetFileAttributes: message:" + ex.Message, false);
                return;
            }


            if (rules == null)
            { return; }

            // The Allow rule is added to the ACL read above rather than replacing it, so existing
            // entries on the file are kept.
            fSecurity.AddAccessRule(new FileSystemAccessRule(
                sid, FileSystemRights.FullControl, AccessControlType.Allow));
            File.SetAccessControl(plik, fSecurity);
        }
        catch (Exception ex)
        {
            Logger.WriteError("ApplicationDataAndAccesInSystem.SetFileAttributes: message:" + ex.Message, false);
            Logger.WriteError("ApplicationDataAndAccesInSystem.SetFileAttributes: stackTrace:" + ex.StackTrace, false);
        }
    }

    internal static void SetDirectoryAttributes(string directory)
    {
        try
        {
            if (!System.IO.Directory.Exists(directory))
                return;

            if (System.Environment.OSVersion.Version.Major < 6)
            { return; }

            DirectorySecurity ds = Directory.GetAccessControl(directory);

            SecurityIdentifier sid = new
                SecurityIdentifier(WellKnownSidType.WorldSid, null);

            // ContainerInherit plus ObjectInherit with PropagationFlags.None applies the rule to
            // this folder, its subfolders and its files, including ones created later.
            ds.AddAccessRule(new FileSystemAccessRule(
                sid,
                FileSystemRights.FullControl,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                PropagationFlags.None,
                AccessControlType.Allow));


            System.IO.Directory.SetAccessControl(directory, ds);
        }
        catch (Exception ex)
        {
            Logger.WriteError("ApplicationDataAndAccesInSystem.SetDirectoryAttributes: " + ex.Message, false);
            Logger.WriteError("ApplicationDataAndAccesInSystem.SetDirectoryAttributes: stackTrace:" + ex.StackTrace, false);
        }
    }


    internal static string CurrentPublicDataDirectory
    {
        get
        {
            // CommonAppDataPath ends in a version folder; appending ..\ and normalising climbs one
            // level, e.g. C:\ProgramData\X\Y\V becomes C:\ProgramData\X\Y\.
            string pathToProgramRoot = Path.GetFullPath(Application.CommonAppDataPath + "\\..\\");
            
            
            // Callers append names straight onto this string, so it has to end with a backslash.
            if (!pathToProgramRoot.EndsWith("\\"))
                pathToProgramRoot = pathToProgramRoot + "\\";

            return pathToProgramRoot;
        }
    }

    /// <summary>
    /// Returns the folder's full path whether it was just created or already existed; a nested name
    /// such as a\b creates both levels.
    /// </summary>
    internal static string CreatePublicDirectory(string DirectoryName)
    {
        string path;
        if (!Directory.Exists(CurrentPublicDataDirectory + DirectoryName))
        {
            Directory.CreateDirectory(CurrentPublicDataDirectory + DirectoryName);

            path = CurrentPublicDataDirectory + DirectoryName;
        }
        else
        {
            path = CurrentPublicDataDirectory + DirectoryName;
        }

        return path;
    }


    /// <summary>
    /// Copies the files first and then recurses into each subfolder, rebuilding the same tree under
    /// destFolder. File.Copy runs without overwrite, so a file of the same name already at the
    /// destination throws IOException and stops the copy partway. An empty source yields an empty
    /// destFolder.
    /// </summary>
    public static void CopyFolderRecursively(string sourceFolder, string destFolder)
    {
        if (!Directory.Exists(destFolder))
            Directory.CreateDirectory(destFolder);

        string[] files = Directory.GetFiles(sourceFolder);
        foreach (string file in files)
        {
            string name = Path.GetFileName(file);
            string dest = Path.Combine(destFolder, name);
            File.Copy(file, dest);
        }
        string[] folders = Directory.GetDirectories(sourceFolder);
        foreach (string folder in folders)
        {
            string name = Path.GetFileName(folder);
            string dest = Path.Combine(destFolder, name);
            CopyFolderRecursively(folder, dest);
        }
    }

    /// <summary>
    /// destinationFile is a path relative to the shared data folder. The copy happens only when the
    /// target is absent and the source exists, so an existing target is never overwritten. The
    /// method returns the shared folder, not the file path.
    /// </summary>
    internal static string CreatePublicDataFile(string sourceFile, string destinationFile)
    {
        string publicDir = CurrentPublicDataDirectory;

        if (!File.Exists(publicDir + destinationFile) && File.Exists(sourceFile))
        {
            if(Directory.Exists(Path.GetDirectoryName(publicDir + destinationFile)) == false)
            {
                // Missing parent folders are created so that File.Copy has somewhere to write.
                Directory.CreateDirectory(Path.GetDirectoryName(publicDir + destinationFile));

                SetFileAttributes(Path.GetDirectoryName(publicDir + destinationFile));
            }

            File.Copy(sourceFile, publicDir + destinationFile);

            // Opens the new copy to every user.
            SetFileAttributes(publicDir + destinationFile);
        }

        return publicDir;
    }

    /// <summary>
    /// Katalog z którego można zapisywać dane użytkownika.
    /// </summary>
    internal static string CurrentUserDataDirectory
    {
        get
        {
            string pathToProgramRoot = Path.GetFullPath(Application.LocalUserAppDataPath + "\\..\\");


            if (!pathToProgramRoot.EndsWith("\\"))
                pathToProgramRoot = pathToProgramRoot + "\\";

            return pathToProgramRoot;
        }
    }
    /// <summary>
    /// Unlike CreatePublicDataFile, it creates no missing folders, so the destination's parent must
    /// already exist or File.Copy throws DirectoryNotFoundException.
    /// </summary>
    internal static string CreateCurrentUserDataFile(string sourceFile, string destinationFile)
    {
        string publicDir = CurrentUserDataDirectory;

        if (!File.Exists(publicDir + destinationFile) && File.Exists(sourceFile))
        {
            File.Copy(sourceFile, publicDir + destinationFile);

            SetFileAttributes(publicDir + destinationFile);
        }

        return publicDir;
    }

    /// <summary>
    /// Rejects null or empty input and any path that starts with the Program Files or system
    /// folder, e.g. C:\Windows\System32\x gives false. Any other path gives true, with no check
    /// that it exists.
    /// </summary>
    internal static bool CanUseThisDirectoryToSaveUserProjectFile(string userDirectory)
    {
        if (string.IsNullOrEmpty(userDirectory))
        {
            return false;
        }

        string specialPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);

        if (userDirectory.StartsWith(specialPath))
        {
            return false;
        }

        specialPath = Environment.GetFolderPath(Environment.SpecialFolder.System);

        if (userDirectory.StartsWith(specialPath))
        {
            return false;
        }

        return true;
    }
}
