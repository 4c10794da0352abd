/*
 * Holds a folder tree rooted at one UserDirectory stored under RootKey and prunes it with two
 * predicates, one for files and one for folders. Update refills the root and then filters the
 * whole tree, so filters set through SetFilters take effect on the next Update. GetFileTypeFilter
 * builds a file predicate that compares extensions without regard to letter case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace BatchConverter
{
    public class DirectoryTreeModel
    {
        public const string RootKey = "Root";
        public const string FactoryPresetsName = "Factory Presets";

        /// <summary>
        /// Only the RootKey entry is read or written in this class.
        /// </summary>
        public Dictionary<string, UserDirectory> dirs;

        // Selecting the root is convenient
        public UserDirectory RootDirectory
        {
            get
            {
                // Returns null rather than throwing when no root entry is present.
                if (!dirs.ContainsKey(RootKey)) return null;
                return dirs[RootKey];
            }
            set
            {
                // Replaces the root entry and labels it "[Root]" for display.
                dirs[RootKey] = value;
                dirs[RootKey].DisplayName = "[Root]";
            }
        }

        // Returns a filter that filters extensions, in any letter case
        public static Func<UserFile, bool> GetFileTypeFilter(string ext)
        {
            // The leading dot of ext is optional: both "wav" and ".wav" match "Take1.WAV".
            return file => string.Equals(Path.GetExtension(file.FilePath), ext.StartsWith(".") ? ext : "." + ext, StringComparison.OrdinalIgnoreCase);
        }

        // Set a filter
        private Func<UserFile, bool> m_fileFilter = file => true; // allow everything
        private Func<UserDirectory, bool> m_dirFilter = dir => true; // allow everything

        public DirectoryTreeModel(string root)
        {
            dirs = new Dictionary<string, UserDirectory>();
            RootDirectory = new UserDirectory(root, null);

        }

        // Convenience method to set filters
        public void SetFilters(Func<UserFile, bool> fileFilter, Func<UserDirectory, bool> dirFilter = null)
        {
            // The file filter is always replaced, the folder filter only when one is given, so
            // passing only a file filter keeps the previous folder filter.
            m_fileFilter = fileFilter;

            if (dirFilter != null)
            {
                m_dirFilter = dirFilter;
            }
        }

        // Refills the structure
        public void Update()
        {
            RootDirectory.Fill();
            Filter(RootDirectory);
        }

        // Filters a folder's subfolders and files, and those of every subfolder it keeps.
        private void Filter(UserDirectory parent)
        {
            // Walks backwards so RemoveAt never shifts entries not yet visited. Missing or
            // rejected folders are dropped with their contents unvisited, and kept folders are
            // filtered recursively before this folder's files.
            for (int i = parent.Subfolders.Count - 1; i >= 0; i--)
            {
                UserDirectory dir = parent.Subfolders.ElementAt(i);
                if (!dir.Exists || !m_dirFilter(dir))
                {
                    parent.Subfolders.RemoveAt(i);
                }
                else
                {
                    Filter(dir);
                }
            }

            for (int i = parent.Files.Count - 1; i >= 0; i--)
            {
                UserFile file = parent.Files.ElementAt(i);
                // Files that no longer exist are removed whatever the filter says.
                if (!file.Exists || !m_fileFilter(file))
                {
                    parent.Files.RemoveAt(i);
                }
            }
        }
    }
}
