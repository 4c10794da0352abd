using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.ComponentModel;

namespace BatchConverter
{
    /// <summary>
    /// Interaction logic for SaveBatchJobPopup.xaml
    /// </summary>
    public partial class SaveBatchJobPopup : Window, INotifyPropertyChanged
    {

        private UserDirectory m_selectedDirectory;
        /// <summary>
        /// Upper bound on folder path length plus preset name length; the extension is not counted.
        /// Example: a 240-character folder and an 11-character name give 251, which shows the
        /// too-long warning.
        /// </summary>
        const int maxNumChars = 250;

        public UserDirectory SelectedDirectory 
        {
            get
            {
                return m_selectedDirectory;
            }

            set
            {
                m_selectedDirectory = value;
                OnPropertyChanged("SelectedDirectory");
            }
        }

        public ObservableCollection<UserDirectory> Folders { get; set; } = new ObservableCollection<UserDirectory>();
        public string ActionName { get; set; }
        public bool IsBatchConverter
        {
            get { return !JobManager.IsExportMode; }
        }

        /// <summary>
        /// The warning line's visibility is bound to this. Because it is computed from the text,
        /// every change to WarningTextBox.Text must be followed by
        /// OnPropertyChanged("IsWarningDisplayed").
        /// </summary>
        public bool IsWarningDisplayed
        {
            get
            {
                bool isDisplayed = !String.IsNullOrEmpty(WarningTextBox.Text);
                return isDisplayed;
            }
        }

        public SaveBatchJobPopup()
        {
            InitializeComponent();
            DataContext = this;
            // No folder at start, so OK does nothing until one is chosen.
            SelectedDirectory = null;
            // The name starts empty, so the empty-name warning shows from the first display.
            WarningTextBox.Text = BatchConverter.Properties.Resources.PresetNameEmptyWarning;
            OnPropertyChanged("IsWarningDisplayed");
        }

        private string m_presetNameText;

        public string PresetNameText
        {
            get
            {
                return m_presetNameText;
            }
            set
            {
                m_presetNameText = value;
                OnPropertyChanged("PresetNameText");
            }
        }


        /// <summary>
        /// OKButton_Click is called when user clicks the OK button. This function checks the preset name, the selected folder
        /// and the icon options, asks before overwriting an existing preset and then sets DialogResult to true.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(PresetNameText))
            {
                return;
            }

            if(PresetNameText.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                return;
            }

            if (m_selectedDirectory == null)
            {
                return;
            }

            // A context-menu entry needs an icon already set on the job; an empty icon path keeps
            // the dialog open.
            if (ckbAddToCM.IsChecked == true && JobManager.CurrentJobModel.SfJob.ContextMenuIconPath == "")
            {
                return;
            }

            // Same rule for instant actions: an empty icon name keeps the dialog open.
            if (ckbAddToIA.IsChecked == true && JobManager.CurrentJobModel.SfJob.InstantActionIconName == "")
            {
                return;
            }

            string presetFolderFullPath = SelectedDirectory.DirectoryPath + PresetNameText;
            string presetExtension = ".bj";
            if (JobManager.IsExportMode) presetExtension = ".sfexp";
            // The same path that btnSavePreset_Click saves to: a separator is added to a folder path
            // without one. Example: "D:\Jobs\Podcast" and "Mix" give "D:\Jobs\Podcast\Mix.bj", or
            // "Mix.sfexp" in export mode.
            string presetFullPath = SelectedDirectory.DirectoryPath + (SelectedDirectory.DirectoryPath.EndsWith("\\") ? "" : "\\") + PresetNameText + presetExtension;

            if (File.Exists(presetFullPath) == true)
            {
                string warningMessage = BatchConverter.Properties.Resources.OverwritePresetWarning;
                // {0} receives the file name with its extension; {1} is passed empty.
                warningMessage = string.Format(warningMessage, PresetNameText + presetExtension, "");

                PresetExistsPopup presetOverwrite = new PresetExistsPopup(
                    BatchConverter.Properties.Resources.SavePreset,
                    warningMessage);
                presetOverwrite.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                presetOverwrite.ShowDialog();

                // OVERWRITE goes on to accept. NO keeps this dialog open so another name can be
                // typed. CANCEL closes it without setting DialogResult, so ShowDialog returns
                // false. Any other code keeps it open.
                switch (presetOverwrite.ReturnCode)
                {
                    case PresetOverwriteReturnCode.OVERWRITE:
                        break;

                    case PresetOverwriteReturnCode.NO:
                        return;

                    case PresetOverwriteReturnCode.CANCEL:
                        this.Close();
                        return;
                    default:
                        return;
                }

            }
            // Icon settings on the shared job are cleared only after every check has passed.
            // Comparing with false leaves an indeterminate box untouched.
            if (ckbAddToCM.IsChecked == false)
            {
                JobManager.CurrentJobModel.SfJob.ContextMenuIconPath = "";
            }

            if (ckbAddToIA.IsChecked == false)
            {
                JobManager.CurrentJobModel.SfJob.InstantActionIconName = "";
            }
            // The context menu follows the box as it is when OK is pressed.
            JobManager.setAddToCM(ckbAddToCM.IsChecked == true);

            // Closes the dialog with ShowDialog returning true; this method does not write the
            // preset file.
            DialogResult = true;
        }

        /// <summary>
        /// Cancel_click is called when user click the Cancel button. This function will simply close the window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal window.
            DialogResult = false;
        }



        /// <summary>
        /// CmbFolders_SelectionChanged is called when user selects an option from Folders combobox. This function will
        /// store the selected folder and check the length of the resulting preset path.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmbFolders_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Re-read the name so the length check below uses the current text.
            PresetNameText = PresetNameTextBox.Text;
            SelectedDirectory = (sender as ComboBox).SelectedItem as UserDirectory;

            // Same limit as in the name handler, but with the path-specific warning. A passing
            // check clears whatever warning was shown before.
            if (PresetNameText.Length + m_selectedDirectory.DirectoryPath.Length > maxNumChars)
            {
                WarningTextBox.Text = BatchConverter.Properties.Resources.PresetPathTooLongWarning;
                OnPropertyChanged("IsWarningDisplayed");
                return;
            }

            WarningTextBox.Text = "";
            OnPropertyChanged("IsWarningDisplayed");
        }

        private void ckbAddToCM_Click(object sender, RoutedEventArgs e)
        {
            if (ckbAddToCM.IsChecked == true)
            {
                // At most 16 jobs may be in the context menu. At 16 or more, the box is unchecked
                // again. OK tells JobManager the box's state.
                if (JobManager.CountCMJobs() >= 16)
                {
                    MessageBox.Show(BatchConverter.Properties.Resources.MaximumCMJobsExceededWarning, "ZALTAREN");
                    // Reset the checkbox
                    ckbAddToCM.IsChecked = false;
                }
            }
        }

        // Implement dynamic text-changing events for window
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Notifies bindings; does nothing when no handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// Checks run in this order and stop at the first failure, so one warning shows at a time:
        /// empty name, no folder, too long, invalid characters.
        /// </summary>
        private void PresetNameTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            PresetNameText = PresetNameTextBox.Text;

            if (string.IsNullOrEmpty(PresetNameText))
            {
                WarningTextBox.Text = BatchConverter.Properties.Resources.PresetNameEmptyWarning;
                OnPropertyChanged("IsWarningDisplayed");
                return;
            }

            if (m_selectedDirectory == null)
            {
                WarningTextBox.Text = BatchConverter.Properties.Resources.SelectFolderWarning;
                OnPropertyChanged("IsWarningDisplayed");
                return;
            }

            if (PresetNameText.Length + m_selectedDirectory.DirectoryPath.Length > maxNumChars)
            {
                WarningTextBox.Text = BatchConverter.Properties.Resources.PresetNameTooLongWarning;
                OnPropertyChanged("IsWarningDisplayed");
                return;
            }

            // Offending characters are listed in the order GetInvalidFileNameChars returns them,
            // each preceded by a space.
            string invalidChars = "";
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                if (PresetNameText.IndexOf(c) >= 0)
                {
                    invalidChars = invalidChars + " " + c;
                }
            }

            if (invalidChars.Length > 0)
            {
                WarningTextBox.Text = String.Format(BatchConverter.Properties.Resources.PresetNameInvalidCharactersWarning, invalidChars);
                OnPropertyChanged("IsWarningDisplayed");
                return;
            }

            // All checks passed; clearing the text hides the warning line.
            WarningTextBox.Text = "";
            OnPropertyChanged("IsWarningDisplayed");
        }


    }
}
