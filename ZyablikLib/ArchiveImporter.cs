/*
 * Maps a file extension to a function that turns the file's lines into archive records, and
 * Archive.Import picks the function by extension.
 */
using System;
using System.Collections.Generic;

namespace ZyablikLib
{
    public class ArchiveImporter
    {
        public static Dictionary<string, DelegateImport> Import = new Dictionary<string, DelegateImport>()
        {
            { ".csv", ImportFromCSV },
            { ".daf", ImportFromDAF },
        };

        /// <summary>
        /// Every line must parse, so the first bad or empty line throws and ends the whole import.
        /// </summary>
        static List<ArchiveItem> ImportFromCSV(string[] data)
        {
            var result = new List<ArchiveItem>();

            foreach (var d in data)
            {
                result.Add(ArchiveItem.Parse(d));
            }

            return result;
        }

        static List<ArchiveItem> ImportFromDAF(string[] data)
        {
            var result = new List<ArchiveItem>();

            foreach (var d in data)
            {
                // Fields are separated by runs of two spaces, and only lines that give exactly
                // seven fields are kept. These are joined with ';' for ArchiveItem.Parse, which
                // then reads them without an ID, so such records keep ID 0. Other lines are
                // skipped without error.
                var arr = d.Split(new string[] { "  " }, StringSplitOptions.RemoveEmptyEntries);

                if (arr.Length == 7)
                {
                    var dataStr = string.Join(";", arr);
                    result.Add(ArchiveItem.Parse(dataStr));
                }
            }

            return result;
        }
    }
}
