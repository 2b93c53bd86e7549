/*
 * Appends text lines to CSV or DAF files and reads CSV files back as raw lines; write failures are
 * shown in a message box and reported as false instead of thrown.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Pult
{
    public class DataExporter
    {
        public static bool ToCSV(string fileName, string[] data, string separator = ";")
        {
            bool result = false;
            try
            {
                // AppendAllText creates the file when missing, so repeated calls build the file
                // one row at a time.
                File.AppendAllText(fileName, String.Join(separator, data) + Environment.NewLine);
                result = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                result = false;
            }
            return result;
        }
        public static string[] FromCSV(string fileName)
        {
            // Lines come back unsplit, and read errors propagate to the caller.
            return File.ReadAllLines(fileName);
        }

        public static bool WriteLineToDAF(string fileName, string data)
        {
            bool result = false;
            try
            {
                // Encoding.Default is the system ANSI code page on .NET Framework, whereas the CSV
                // writer uses the UTF-8 default.
                File.AppendAllText(fileName, data + Environment.NewLine, Encoding.Default);
                result = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                result = false;
            }
            return result;
        }

        public static bool LinesToDAF(string fileName, string[] lines)
        {
            bool result = false;
            foreach (var line in lines)
            {
                // Each line is appended separately and a failure does not stop the loop; the
                // result is that of the last line only, and an empty array returns false.
                result = WriteLineToDAF(fileName, line);
            }
            return result;
        }
    }
}
