/*
 * Holds one listed path; entries start selected unless false is passed for selected.
 */
namespace BatchConverter
{
    public class FileToExport
    {
        public string FullPath { get; set; }
        public bool isSelected { get; set; }
        public FileToExport(string path, bool selected = true)
        {
            FullPath = path;
            isSelected = selected;
        }
    }
}
