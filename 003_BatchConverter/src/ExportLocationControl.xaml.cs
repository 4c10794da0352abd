/*
 * Shows and edits the output folder of the current job's export settings. It binds to the
 * ExportInfoModel held in JobManager.CurrentJobModel.Export. The constructor reads that model
 * once, so the current job must exist before the control is built. The Browse button writes the
 * chosen folder straight into the shared model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using System.Windows.Forms;
using System.ComponentModel;

namespace BatchConverter
{
    /// <summary>
    /// Interaction logic for ExportLocationControl.xaml
    /// </summary>

    public partial class ExportLocationControl : System.Windows.Controls.UserControl, INotifyPropertyChanged

    {
        private ExportInfoModel m_exportInfo;
        public ExportInfoModel ExportInfo
        {
            get
            {
                return this.m_exportInfo;
            }

            set
            {
                // Notifies only when a different object is set, so assigning the same model again
                // raises no PropertyChanged.
                if (this.m_exportInfo != value)
                {
                    this.m_exportInfo = value;
                    OnPropertyChanged("ExportInfo");
                }
            }
        }

        public ExportLocationControl()
        {
            InitializeComponent();
            DataContext = JobManager.CurrentJobModel.Export;
            ExportInfo = JobManager.CurrentJobModel.Export;
        }
        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new FolderBrowserDialog();
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // A cancelled dialog leaves OutFolder unchanged.
                JobManager.CurrentJobModel.Export.OutFolder = dialog.SelectedPath;
            }

        }

        // Implement dynamic text-changing events for window
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
