/*
 * Represents one file in the folder tree, holding its full path and a link to the containing
 * directory node.
 */
using System.IO;

namespace BatchConverter
{
    public class UserFile
    {
        public string FilePath { get; set; } = null;

        public UserDirectory Parent { get; set; } = null;

        /// <summary>
        /// Drops both folder and extension, so "C:\in\song.wav" gives "song".
        /// </summary>
        public string Name => Path.GetFileNameWithoutExtension(this.FilePath);

        public UserFile(string filename, UserDirectory parentDir)
        {
            this.FilePath = filename;
            this.Parent = parentDir;
        }

        public bool Exists => File.Exists(this.FilePath);

        public override string ToString()
        {
            // Unlike Name, this keeps the extension.
            return base.ToString() + " : " + Path.GetFileName(this.FilePath);
        }
    }
}
