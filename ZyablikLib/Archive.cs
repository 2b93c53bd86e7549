/*
 * Holds an in-memory list of archive records and reloads it from text lines through the importer
 * table, which is keyed by file extension.
 */
using System.Collections.Generic;

namespace ZyablikLib
{
    public class Archive
    {
        public List<ArchiveItem> ArchiveList = new List<ArchiveItem>();

        public bool FlagArchiveMemoryFulled { get; set; }
        public int ArchiveItemsCount { get; set; }

        /// <summary>
        /// Returns the most recently added record, or null when the list is empty.
        /// </summary>
        public ArchiveItem LastItem
        {
            get
            {
                if (ArchiveList.Count > 0)
                {
                    return ArchiveList[ArchiveList.Count - 1];
                }
                else
                {
                    return null;
                }
            }
        }

        public void Clear()
        {
            ArchiveList.Clear();
        }

        /// <summary>
        /// The list is cleared before the lookup. An extension missing from the table throws
        /// KeyNotFoundException and leaves the archive empty; keys are case-sensitive, so ".CSV"
        /// does not match. Returns true only when at least one record was imported.
        /// </summary>
        public bool Import(string extention, string[] data)
        {
            bool result = false;

            ArchiveList.Clear();
            var importData = ArchiveImporter.Import[extention].Invoke(data);
            ArchiveList.AddRange(importData);

            if (importData.Count > 0)
            {
                result = true;
            }          

            return result;
        }

    }
}
