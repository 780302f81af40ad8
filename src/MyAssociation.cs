/*
 * Registers a file extension with a program for the current Windows user by writing three default
 * values under HKEY_CURRENT_USER\Software\Classes: extension to ProgId, ProgId to description, and
 * ProgId's open command to the executable. A write is skipped when the stored value already
 * matches. The shell is told that associations changed only when at least one value was actually
 * written.
 */
using System.Runtime.InteropServices;

namespace MY
{
    /// <summary>
    /// SetWindowsFileAssociation overrides all four defaults; the default ExecutableFilePath is the
    /// assembly name, not a path.
    /// </summary>
    public class FileAssociation
    {
        public string Extension { get; set; } = ".p7m";
        public string ProgId { get; set; } = "P7M_Decrypter";
        public string FileTypeDescription { get; set; } = "P7M Signed Files";
        public string ExecutableFilePath { get; set; } = System.Reflection.Assembly.GetExecutingAssembly()?.GetName()?.Name ?? "";
    }

    public static class MyAssociation
    {
        /// <summary>
        /// This shell event reports that file associations changed; SHCNF_FLUSH makes
        /// SHChangeNotify return only after the notification has been processed.
        /// </summary>
        const int SHCNE_ASSOCCHANGED = 0x8000000;
        const int SHCNF_FLUSH = 0x1000;

        [DllImport("shell32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern void SHChangeNotify(int wEventId, int uFlags, IntPtr dwItem1, IntPtr dwItem2);

        public static void SetWindowsFileAssociation(string anExtension, string aProgID, string aFileTypeID, string aFilePath)
        {
            EnsureAssociationsSet(new FileAssociation
            {
                Extension = anExtension,
                ProgId = aProgID,
                FileTypeDescription = aFileTypeID,
                ExecutableFilePath = aFilePath
            });
            MyConsole.WriteLine(STRINGS.ShellWindowsAssociateOK);
        }

        public static void EnsureAssociationsSet(params FileAssociation[] associations)
        {
            bool madeChanges = false;
            foreach (var association in associations)
            {
                // Using |= instead of || means every association is still written after an earlier
                // one reported a change.
                madeChanges |= SetAssociation(association.Extension, association.ProgId, association.FileTypeDescription, association.ExecutableFilePath);
            }

            if (madeChanges)
            {
                SHChangeNotify(SHCNE_ASSOCCHANGED, SHCNF_FLUSH, IntPtr.Zero, IntPtr.Zero);
            }
        }

        public static bool SetAssociation(string extension, string progId, string fileTypeDescription, string applicationFilePath)
        {
            bool madeChanges = false;
            madeChanges |= SetKeyDefaultValue(@"Software\Classes\" + extension, progId);
            madeChanges |= SetKeyDefaultValue(@"Software\Classes\" + progId, fileTypeDescription);
            // Quoting the executable and "%1" keeps paths with spaces as single arguments when the
            // shell substitutes the opened file.
            madeChanges |= SetKeyDefaultValue(@"Software\Classes\" + progId + @"\shell\open\command", "\"" + applicationFilePath + "\" \"%1\"");
            return madeChanges;
        }

        private static bool SetKeyDefaultValue(string keyPath, string value)
        {
            using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(keyPath))
            {
                // GetValue(null) reads the key's default value; a missing or non-string value
                // reads as null, so it is always rewritten.
                if (key.GetValue(null) as string != value)
                {
                    key.SetValue(null, value);
                    return true;
                }
            }

            return false;
        }
    }
}
