/*
 * Resolves a folder name given as a string to its path on disk, for the Produire runtime through
 * the static class interface it implements. パス取得 compares the name against a fixed list using
 * exact, case-sensitive string equality. Most names go straight to Environment.GetFolderPath,
 * while Downloads and CommonDownloads become a "shell:" namespace string that GetFromShell
 * resolves through the Windows Shell.Application COM object. Failures surface only as
 * Produire.ProduireException, so callers never see the underlying .NET or COM exception. No state
 * is kept between calls, and each shell lookup creates its own COM object.
 */
using System;

namespace GetSpecialFolder
{
    /// <summary>
    /// Holds no fields, so each call to either method stands alone and needs no setup.
    /// </summary>
    public class 特殊フォルダ : Produire.IProduireStaticClass
    {
        /// <summary>
        /// Looks up a shell namespace such as "shell:Downloads" through late-bound COM calls and
        /// returns the filesystem path of that namespace's own folder item.
        /// </summary>
        public string GetFromShell(string FolderName)
        {
            try
            {
                // GetTypeFromProgID gives null when the ProgID is not registered; CreateInstance
                // then throws, and the catch below turns that into the same ProduireException as
                // any other failure.
                Type shellType = Type.GetTypeFromProgID("Shell.Application");
                dynamic shell = Activator.CreateInstance(shellType);

                // If the shell cannot resolve the name, Namespace returns null, so the dynamic
                // access to Self on the next line throws and also ends in the catch.
                dynamic folder = shell.Namespace(FolderName);

                // Self is the FolderItem for the folder itself, and its Path is the plain
                // directory path handed back to the caller.
                string folderPath = folder.Self.Path;

                // The release comes only after the path has been read into folderPath, so that
                // read never touches a released object.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(shell);

                return folderPath;
            }
            catch
            {
                // Every exception, whatever its type, is replaced by one ProduireException with a
                // fixed message, so the original cause is not passed on.
                throw new Produire.ProduireException("指定されたフォルダのパス取得に失敗しました。");
            }
        }

        /// <summary>
        /// Entry point that returns the path for one of the listed folder names. String == is
        /// ordinal and case-sensitive, so "desktop" does not match "Desktop" and falls through to
        /// the final throw. A null name passes the empty check and fails every comparison, so it
        /// also reaches that throw.
        /// </summary>
        [Produire.自分("から")]
        public string パス取得([Produire.で] string FolderName)
        {

            // Only the exact empty string is caught here, with its own message. Whitespace such as
            // " " is not treated as empty and fails at the end instead.
            if (FolderName == "")
            {
                throw new Produire.ProduireException("取得する特殊フォルダが指定されていません。");
            }

            // Each name below maps to the Environment.SpecialFolder member of the same name,
            // except MyDocuments. GetFolderPath gives an empty path rather than throwing when the
            // folder does not exist on this machine, so a successful match can still return no
            // usable directory.
            if ((FolderName == "AdminTools"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.AdminTools);
            }

            if ((FolderName == "ApplicationData"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            }

            if ((FolderName == "CDBurning"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CDBurning);
            }

            if ((FolderName == "CommonAdminTools"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonAdminTools);
            }

            if ((FolderName == "CommonApplicationData"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            }

            if ((FolderName == "CommonDesktopDirectory"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory);
            }

            if ((FolderName == "CommonDocuments"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
            }

            if ((FolderName == "CommonMusic"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonMusic);
            }

            if ((FolderName == "CommonOemLinks"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonOemLinks);
            }

            if ((FolderName == "CommonPictures"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonPictures);
            }

            if ((FolderName == "CommonProgramFiles"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
            }

            if ((FolderName == "CommonProgramFilesX86"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86);
            }

            if ((FolderName == "CommonPrograms"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonPrograms);
            }

            if ((FolderName == "CommonStartMenu"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu);
            }

            if ((FolderName == "CommonStartup"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonStartup);
            }

            if ((FolderName == "CommonTemplates"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonTemplates);
            }

            if ((FolderName == "CommonVideos"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonVideos);
            }

            if ((FolderName == "Cookies"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Cookies);
            }

            if ((FolderName == "Desktop"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            }

            if ((FolderName == "DesktopDirectory"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            }

            if ((FolderName == "Favorites"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Favorites);
            }

            if ((FolderName == "Fonts"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
            }

            if ((FolderName == "History"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.History);
            }

            if ((FolderName == "InternetCache"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.InternetCache);
            }

            if ((FolderName == "LocalApplicationData"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            }

            if ((FolderName == "LocalizedResources"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.LocalizedResources);
            }

            if ((FolderName == "MyComputer"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.MyComputer);
            }

            // MyDocuments and Personal both resolve through SpecialFolder.Personal, so the two
            // names return the same path.
            if ((FolderName == "MyDocuments"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            if ((FolderName == "MyMusic"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            }

            if ((FolderName == "MyPictures"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            }

            if ((FolderName == "MyVideos"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
            }

            if ((FolderName == "NetworkShortcuts"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.NetworkShortcuts);
            }

            if ((FolderName == "Personal"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            if ((FolderName == "PrinterShortcuts"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.PrinterShortcuts);
            }

            if ((FolderName == "ProgramFiles"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            }

            if ((FolderName == "ProgramFilesX86"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
            }

            if ((FolderName == "Programs"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Programs);
            }

            if ((FolderName == "Recent"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Recent);
            }

            if ((FolderName == "Resources"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Resources);
            }

            if ((FolderName == "SendTo"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.SendTo);
            }

            if ((FolderName == "StartMenu"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.StartMenu);
            }

            if ((FolderName == "Startup"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Startup);
            }

            if ((FolderName == "System"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.System);
            }

            if ((FolderName == "SystemX86"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.SystemX86);
            }

            if ((FolderName == "Templates"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Templates);
            }

            if ((FolderName == "UserProfile"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            }

            if ((FolderName == "Windows"))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Windows);
            }

            // These two names have no SpecialFolder member in this list, so they go through the
            // shell instead. For example, "Downloads" becomes "shell:Downloads", and any COM
            // failure comes back from GetFromShell as a ProduireException.
            if ((FolderName == "Downloads") || (FolderName == "CommonDownloads"))
            {
                return GetFromShell("shell:" + FolderName);
            }

            // Reached for any name not matched above, including null and names that differ only in
            // case. It uses the same message as a shell failure, so callers cannot tell the two
            // cases apart by message.
            throw new Produire.ProduireException("指定されたフォルダのパス取得に失敗しました。");

        }
    }
}
