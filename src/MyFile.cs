/*
 * File-name helpers used when writing decrypted output. One picks a name that does not collide
 * with an existing file; the other guesses an extension from the first bytes of the content.
 */
namespace MY
{
    public static class MyFile
    {
        public static string GetFirstFreeFilename(string filenameCompleto)
        {
            if (!File.Exists(filenameCompleto))
            {
                return filenameCompleto;
            }

            // Tries name_1 through name_10 in order; with a.pdf and a_1.pdf already present, the
            // result is a_2.pdf.
            int iCounter = 0;
            string abasepath = Path.GetDirectoryName(filenameCompleto) ?? "";
            string afilename = Path.GetFileNameWithoutExtension(filenameCompleto);
            string afileExt = Path.GetExtension(filenameCompleto);

            string filenameToTest;
            do
            {
                iCounter++;
                filenameToTest = Path.Combine(abasepath, afilename + "_" + iCounter + afileExt);
            }
            while ((iCounter <= 9) && (File.Exists(filenameToTest)));

            // Only when name_10 is also taken does a GUID go between the name and the extension.
            if (File.Exists(filenameToTest))
            {
                filenameToTest = Path.Combine(abasepath, afilename + "." + System.Guid.NewGuid().ToString() + afileExt);
            }

            return filenameToTest;
        }

        public static string GuessExtension(byte[] fileContent)
        {
            // With fewer than 10 bytes no guess is made; the empty result leaves the name without
            // an extension.
            if (fileContent.Length < 10)
            {
                return "";
            }

            // At most the first 19 bytes are decoded as ASCII for the text-marker checks below.
            string abeg = System.Text.Encoding.ASCII.GetString(fileContent, 0, Math.Min(fileContent.Length, 19));

            // Signatures are checked in this order, so the first one that matches decides the
            // extension.
            if (fileContent[0] == 0x25 && fileContent[1] == 0x50 && fileContent[2] == 0x44 && fileContent[3] == 0x46)
            {
                return ".pdf";
            }
            if (abeg.Contains("?xml"))
            {
                return ".xml";
            }
            if (abeg.Contains(@"{\rtf"))
            {
                return ".rtf";
            }
            if (fileContent[0] == 0xd0 && fileContent[1] == 0xcf && fileContent[2] == 0x11 && fileContent[3] == 0xe0)
            {
                return ".doc";
            }

            return "";
        }
    }
}
