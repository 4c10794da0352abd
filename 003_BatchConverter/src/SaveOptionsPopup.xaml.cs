/*
 * A dialog for editing a renderer's export folder and output file naming. Setting MyRenderer
 * points DataContext at the renderer's Export settings, so the controls edit those settings
 * directly. OK pushes the edited values into the renderer through JobManager and marks the dialog
 * as confirmed. Any other way of closing reloads both settings from the job in Window_Closing. The
 * parameterless constructor leaves MyRenderer null, so it must be assigned before the dialog is
 * used.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;

namespace BatchConverter
{
    /// <summary>
    /// Interaction logic for SaveOptionsPopup.xaml
    /// </summary>
    public partial class SaveOptionsPopup : Window, INotifyPropertyChanged
    {
        public RendererModel MyRenderer
        {
            get { return m_renderer; }
            set
            {
                m_renderer = value;
                // The value must not be null, because its Export is read straight away.
                DataContext = MyRenderer.Export;
            }
        }
        private RendererModel m_renderer;
        /// <summary>
        /// Set only by the OK handler, so Window_Closing can tell OK apart from every other way of
        /// closing.
        /// </summary>
        private bool m_confirmed;

        public SaveOptionsPopup()
        {
            InitializeComponent();
        }

        public SaveOptionsPopup(RendererModel renderer)
        {
            InitializeComponent();
            MyRenderer = renderer;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public void ConfirmAllSettings()
        {
            // ConfirmAllSettings is called when we click the Ok button

            if (MyRenderer != null)
            {
                // Any value other than true takes the else branch and applies the chosen folder
                // together with the subfolder setting.
                if (MyRenderer.Export.OutFolderSameAsSource == true)
                {
                    // Subfolder preservation is always passed as false when output goes next to
                    // the source.
                    JobManager.SetExportLocationForRenderer(MyRenderer, Rules.SameAsSource, false);
                }
                else
                {
                    JobManager.SetExportLocationForRenderer(MyRenderer, 
                        MyRenderer.Export.OutFolder, MyRenderer.Export.PreserveSubFolders);
                }

                if (MyRenderer.Export.OutNameSameAsSource == true)
                {
                    JobManager.SetFileNamingForRenderer(MyRenderer, Rules.SameAsSource);
                }
                else
                {
                    // The text to append is passed as the naming rule in place of SameAsSource.
                    JobManager.SetFileNamingForRenderer(MyRenderer, MyRenderer.Export.OutNameAppend);
                }
            }
        }

        public void ResetAllSettings()
        {
            // ResetAllSettings is called when the window closes without OK (Cancel, Escape, title bar)
            JobManager.SetExportLocationForRendererFromJob(MyRenderer);
            // Both the location and the naming are reloaded, which discards whatever the dialog
            // changed in either.
            JobManager.SetFileNamingForRendererFromJob(MyRenderer);
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            ConfirmAllSettings();
            // This must be set before Close, because Close raises Window_Closing, which reads this
            // flag.
            m_confirmed = true;
            this.Close();
        }

        /// <summary>
        /// IsCancel also routes Escape to this handler. Window_Closing restores the settings.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Without this check, a confirmed OK would be undone as the window closes.
            if (!m_confirmed)
            {
                ResetAllSettings();
            }
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            // The using block disposes the WinForms dialog. Only an OK result writes the folder,
            // and it reaches the job only if the user then confirms.
            using (FolderBrowserDialog folderBrowserDialog1 = new FolderBrowserDialog())
            {
                if (folderBrowserDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    MyRenderer.Export.OutFolder = folderBrowserDialog1.SelectedPath;
                }
            }
        }
    }
}
