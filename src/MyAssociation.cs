using System.Runtime.InteropServices;

namespace MY
{
    public class FileAssociation
    {
        public string Extension { get; set; } = ".p7m";
        public string ProgId { get; set; } = "P7M_Decrypter";
        public string FileTypeDescription { get; set; } = "P7M Signed Files";
        public string ExecutableFilePath { get; set; } = System.Reflection.Assembly.GetExecutingAssembly()?.GetName()?.Name ?? "";
    }

    public static class MyAssociation
    {
        const int SHCNE_ASSOCCHANGED = 0x8000000;
        const int SHCNF_FLUSH = 0x1000;

        public static void SetWindowsFileAssociation(string anExtension, string aProgID, string aFileTypeID, string aFilePath)
        {
        }

        public static void EnsureAssociationsSet(params FileAssociation[] associations)
        {
        }

        public static bool SetAssociation(string extension, string progId, string fileTypeDescription, string applicationFilePath)
        {
            return false;
        }

        private static bool SetKeyDefaultValue(string keyPath, string value)
        {
            return false;
        }
    }
}
