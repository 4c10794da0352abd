/*
 * Keeps the list of files to export or convert. The list starts with the paths in
 * BaseWindow.FilesList and grows through a multi-select file dialog or a folder pick. Files added
 * either way must pass m_batchRules.IsValidFileExtension, while the starting paths are added
 * without that check. The export dialog reads Files and runs its job only when the list has
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using Sf=ZaltaRen;

namespace BatchConverter
{
    /// <summary>
    /// Interaction logic for FileSectionControl.xaml
    /// </summary>
    public partial class FileSectionControl : System.Windows.Controls.UserControl
    {

        private OpenFileDialog m_openFileDialog;


        public ObservableCollection<FileToExport> Files { get; set; }
        public bool canAdd { get; set; }

        public FileSectionControl()
        {
            InitializeComponent();
            Files = new ObservableCollection<FileToExport>();
            DataContext = this;

            foreach (string path in BaseWindow.FilesList)
            {
                Files.Add(new FileToExport(path));
            }
        }

        private Rules m_batchRules = new Rules();

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            m_openFileDialog = new OpenFileDialog();
            // Create a new Rules object to build the file filter from the known extensions.
            Rules filter = new Rules();
            // The caption's '|' characters are removed because '|' separates the description from
            // the patterns in a file dialog filter. With caption C and extension lists A and B,
            // the filter becomes "C (A;B) |A;B".
            string caption = BatchConverter.Properties.Resources.bc_KnownMediaFiles.Replace("|", "");
            string exts = filter.ExtInclude + ";" + filter.ExtIncludeInstrument;
            string filterStr = caption + " (" + exts + ") " + "|" + exts;
            m_openFileDialog.Filter = filterStr;

            m_openFileDialog.Multiselect = true;
            // FileOk fires once the user confirms the selection. The handler reads the dialog
            // through m_openFileDialog, which this click has just replaced.
            m_openFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(openFile_FileOk);
            m_openFileDialog.ShowDialog();

        }

        void openFile_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (m_openFileDialog.FileNames.Length != 0)
            {
                foreach (string fileName in m_openFileDialog.FileNames)
                {
                    if (m_batchRules.IsValidFileExtension(fileName))
                    {
                        Files.Add(new FileToExport(fileName));
                    }
                }
            }
        }


        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            FileToExport file = (sender as System.Windows.Controls.Button).DataContext as FileToExport;
            Files.Remove(file);
        }

        private void btnAddFolder_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new FolderBrowserDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Directory.GetFiles without a search option lists only the folder's top level, so
                // subfolders are not searched.
                foreach (string fileName in Directory.GetFiles(dialog.SelectedPath))
                {
                    if (m_batchRules.IsValidFileExtension(fileName))
                    {
                        Files.Add(new FileToExport(fileName));
                    }
                }
            }
        }


    }
}
