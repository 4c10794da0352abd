/*
 * Models a folder tree for display by reading each directory's subfolders and files when a node is
 * built. Building a node builds its whole subtree, and each child keeps a Parent link back to the
 * node that made it. Items presents a node's subfolders followed by its files as one sequence for
 * a tree view. Add and remove methods change the disk or the node's lists and then raise an
 * "Items" change notice, because Items is recomputed on each read and would not otherwise be
 * re-read.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace BatchConverter
{
    public class UserDirectory : PropertyChangedBaseClass
    {
        private string m_displayName = null;

        /// <summary>
        /// This is null only when Subfolders has been set to null. Otherwise it lists subfolders
        /// before files, built fresh on each read.
        /// </summary>
        public IEnumerable Items => (Subfolders == null) ? null : Subfolders.Cast<object>().Concat(Files);

        public string DirectoryPath { get; set; }

        public string IconPath => BaseWindow.m_iconsDir + "Folder1_32.png";

        public string DisplayName
        {
            // Falls back to the folder's own name when no display name is set or the set one is
            // empty.
            get => string.IsNullOrEmpty(this.m_displayName) ? Name : this.m_displayName;
            set { this.m_displayName = value; }
        }

        public override string ToString()
        {
            return base.ToString() + " : " + DirectoryPath;
        }

        /// <summary>
        /// Takes the last path segment, so "C:\data\in" gives "in".
        /// </summary>
        public string Name => new DirectoryInfo(DirectoryPath).Name;

        public bool Exists => Directory.Exists(DirectoryPath);

        public UserDirectory Parent { get; set; }

        public ObservableCollection<UserFile> Files { get; set; } = new ObservableCollection<UserFile>();

        public ObservableCollection<UserDirectory> Subfolders { get; set; } = new ObservableCollection<UserDirectory>();

        public UserDirectory(string path, UserDirectory parentDir = null)
        {
            this.DirectoryPath = path;
            this.Parent = parentDir;
            // Filling here makes construction recursive, so every folder below the path is read
            // before the constructor returns.
            Fill();
        }
        public void Fill()
        {
            // Clearing first lets a second call refresh the node instead of appending duplicates.
            // A null path leaves it empty.
            this.Files.Clear();
            this.Subfolders.Clear();

            if (this.DirectoryPath == null)
                return;

            foreach (var directoryName in Directory.GetDirectories(this.DirectoryPath))
            {
                UserDirectory subDir =  new UserDirectory(directoryName, this);
                this.Subfolders.Add(subDir);
            }

            foreach (var fileName in Directory.GetFiles(this.DirectoryPath))
            {
                UserFile fileInfo = new UserFile(fileName, this);
                this.Files.Add(fileInfo);
            }
        }

        /// <summary>
        /// Deletes file completely from filesytem
        /// </summary>
        public void RemoveFile(UserFile userFile)
        {
            // The file is removed from its own Parent's list, which need not be this node.
            userFile.Parent.Files.Remove(userFile);

            if (userFile.Exists)
            {
                File.Delete(userFile.FilePath);
            }

            // Keys held for the path are removed even when the file was already gone from disk.
            JobManager.DeleteRegKeys(userFile.FilePath);

            // Items is a computed concat of the two lists, so the tree only re-reads it after this
            // notification, raised by the node whose list changed.
            userFile.Parent.RaisePropertyChanged("Items");
        }

        public void RemoveSubFolder(UserDirectory userDir)
        {
            // A failure during the recursive delete leaves the node in the tree, as its files stay
            // on disk, and is passed on to the caller.
            try
            {
                if (userDir.Exists)
                {
                    Directory.Delete(userDir.DirectoryPath, recursive: true);
                }
                this.Subfolders.Remove(userDir);
            }
            catch (Exception )
            {
                throw;
            }

            RaisePropertyChanged("Items");
        }

        public void AddFile(UserFile userFile)
        {
            this.Files.Add(userFile);
            RaisePropertyChanged("Items");
        }

        /// <summary>
        /// Wraps the path with this node as parent without checking that the file exists.
        /// </summary>
        public void AddFile(string filePath)
        {
            UserFile userFile = new UserFile(filePath, this);
            AddFile(userFile);
        }

        /// <summary>
        /// The added node's Parent is left as the caller set it.
        /// </summary>
        public void AddSubDir(UserDirectory userDir)
        {
            this.Subfolders.Add(userDir);
            RaisePropertyChanged("Items");
        }
    }
}
