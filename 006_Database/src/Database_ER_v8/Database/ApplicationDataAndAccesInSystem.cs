/*
 * Helpers that place application data in shared and per-user folders and widen their access
 * rights. The two directory properties derive base paths from the Windows Forms app data paths.
 * The Create methods copy or create items under those paths only when the items are missing, and
 * SetFileAttributes is applied to each newly copied file. SetFileAttributes and
 * SetDirectoryAttributes add a full-control rule for the Everyone group and log failures instead
 * of throwing. The copy and create helpers let file-system exceptions reach the caller.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

class ApplicationDataAndAccesInSystem
{
    /// <summary>
    /// Adds an Everyone full-control rule to an existing file's ACL. It skips missing files and
    /// Windows versions below major 6, which means before Vista, and it logs any failure instead of
    /// throwing, so callers cannot tell whether the rule was applied.
    /// </summary>
    internal static void SetFileAttributes(string plik)
    {
        try
        {
            if (!File.Exists(plik))
                return;

            if (System.Environment.OSVersion.Version.Major < 6)
                return;
            FileSecurity fSecurity = null;
            AuthorizationRuleCollection arc = null;
            SecurityIdentifier si = null;
            try
            {
                fSecurity = File.GetAccessControl(plik);
                if (fSecurity == null)
                    return;
                // Reading the explicit and inherited rules by SID confirms that the ACL is
                // readable; the collection is used only for the null check below.
                arc = fSecurity.GetAccessRules(true, true, typeof(SecurityIdentifier));
                // WorldSid is the Everyone group, so the rule added below covers every account.
                si = new System.Security.Principal.SecurityIdentifier(WellKnownSidType.WorldSid, null);
            }
            catch (Exception tex)
            {
                Logger.WriteError("ApplicationDataAndAccesInSystem.SetFileAttributes: message:" + tex.Message, false);
                return;
            }
            if (arc == null)
                return;

            fSecurity.AddAccessRule(new FileSystemAccessRule(si, FileSystemRights.FullControl, AccessControlType.Allow));
            // AddAccessRule changes only the in-memory FileSecurity; this call writes the change
            // back to the file.
            File.SetAccessControl(plik, fSecurity);

        }
        catch (Exception ex)
        {
            Logger.WriteError("ApplicationDataAndAccesInSystem.SetFileAttributes: message:" + ex.Message, false);
            Logger.WriteError("ApplicationDataAndAccesInSystem.SetFileAttributes: stackTrace:" + ex.StackTrace, false);
        }
    }

    /// <summary>
    /// Works like SetFileAttributes but on a directory. The inheritance flags make the Everyone
    /// rule flow to subfolders and files inside it, and PropagationFlags.None keeps the rule on the
    /// directory itself as well.
    /// </summary>
    internal static void SetDirectoryAttributes(string directory)
    {
        try
        {
            if (!Directory.Exists(directory))
                return;
            if (System.Environment.OSVersion.Version.Major < 6)
                return;
            var folderSecurity = Directory.GetAccessControl(directory);
            var account = new SecurityIdentifier(WellKnownSidType.WorldSid, null);

            //dodajemy prawa do zapisu dla wszystkich
            folderSecurity.AddAccessRule(new FileSystemAccessRule(account,
                FileSystemRights.FullControl,
                InheritanceFlags.ContainerInherit |
                InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow));
            Directory.SetAccessControl(directory, folderSecurity);

        }
        catch (Exception ex)
        {
            Logger.WriteError("ApplicationDataAndAccesInSystem.SetDirectoryAttributes: " + ex.Message, false);
            Logger.WriteError("ApplicationDataAndAccesInSystem.SetDirectoryAttributes: stackTrace:" + ex.StackTrace, false);
        }
    }
    /// <summary>
    /// Application.CommonAppDataPath ends in a version folder under the product folder. Appending
    /// ..\ and resolving the result with GetFullPath yields the product folder, so anything stored
    /// here is shared across program versions.
    /// </summary>
    internal static string CurrentPublicDataDirectory
    {
        get
        {
            //catalog where log is placed is uniform catalog for latest version of the program
            string directory = Path.GetFullPath(Application.CommonAppDataPath + "\\..\\");

            // The trailing backslash is guaranteed so that callers can append a name by plain
            // concatenation, as the Create methods below do.
            if (!directory.EndsWith("\\"))
                directory += "\\";

            return directory;
        }
    }
    /// <summary>
    /// Both branches yield the same path, CurrentPublicDataDirectory plus DirectoryName with no
    /// trailing backslash. The folder, with any missing parents, is created only when absent, and
    /// exceptions from creating it are not caught.
    /// </summary>
    internal static string CreatePublicDirectory(string DirectoryName)
    {
        //directory where we want to store our data is CurrentPublicDataDirectory\DirectoryName
        string directory;
        if (!Directory.Exists(CurrentPublicDataDirectory + DirectoryName))
        {
            Directory.CreateDirectory(CurrentPublicDataDirectory + DirectoryName);
            directory = CurrentPublicDataDirectory + DirectoryName;
        }
        else
        {
            directory = CurrentPublicDataDirectory + DirectoryName;
        }
        return directory;
    }

    /// <summary>
    /// Creates destFolder if needed, copies the files at this level, and then recurses into each
    /// subfolder, so the whole tree is mirrored depth-first.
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
            // File.Copy without the overwrite flag throws if the target file already exists, and
            // nothing here catches it, so copying into a non-empty destination can stop partway.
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
    /// Copies sourceFile to destinationFile, a path relative to the public data directory, only
    /// when the target is missing and the source exists, so an existing copy is never overwritten.
    /// It returns the base directory, not the file path.
    /// </summary>
    internal static string CreatePublicDataFile(string sourceFile, string destinationFile)
    {
        //we would like to put sourceFile as destinationFile in directory created for language files
        string directory = ApplicationDataAndAccesInSystem.CurrentPublicDataDirectory;

        if (!File.Exists(directory + destinationFile) && File.Exists(sourceFile))
        {
            // destinationFile may name subfolders, so their parent directory is created first to
            // give File.Copy somewhere to write.
            if (!Directory.Exists(Path.GetDirectoryName(directory + destinationFile)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(directory + destinationFile));
                SetFileAttributes(Path.GetDirectoryName(directory + destinationFile));
            }
            File.Copy(sourceFile, directory + destinationFile);
            SetFileAttributes(directory + destinationFile);
        }
        return directory;
    }

    /// <summary>
    /// Uses the same derivation as CurrentPublicDataDirectory but starts from
    /// Application.LocalUserAppDataPath, so each Windows user gets a separate folder.
    /// </summary>
    internal static string CurrentUserDataDirectory
    {
        get
        {
            //catalog where log is placed is uniform catalog for latest version of the program
            string directory = Path.GetFullPath(Application.LocalUserAppDataPath + "\\..\\");

            if (!directory.EndsWith("\\"))
                directory += "\\";

            return directory;
        }
    }

    /// <summary>
    /// Unlike CreatePublicDataFile, this method creates no folders, so any subfolder named in
    /// destinationFile must already exist for File.Copy to succeed. It also returns the base
    /// directory rather than the file path.
    /// </summary>
    internal static string CreateCurrentUserDataFile(string sourceFile, string destinationFile)
    {
        //we would like to put sourceFile as destinationFile in subdirectory or just in CurrentUserDataDirectory
        string directory = ApplicationDataAndAccesInSystem.CurrentUserDataDirectory;

        if (!File.Exists(directory + destinationFile) && File.Exists(sourceFile))
        {
            File.Copy(sourceFile, directory + destinationFile);
            SetFileAttributes(directory + destinationFile);
        }
        return directory;
    }

    /// <summary>
    /// Rejects null or empty paths and any path that begins with the Program Files or System folder
    /// path. For example, a path under Program Files returns false, while one on a separate data
    /// drive returns true.
    /// </summary>
    internal static bool CanUseThisDirectoryToSaveUserProjectFile(string userDirectory)
    {
        if (String.IsNullOrEmpty(userDirectory))
            return false;

        string testDir = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
        if (userDirectory.StartsWith(testDir))
            return false;

        testDir = Environment.GetFolderPath(Environment.SpecialFolder.System);
        if (userDirectory.StartsWith(testDir))
            return false;

        return true;
    }
}
