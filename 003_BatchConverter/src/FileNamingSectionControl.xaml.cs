/*
 * Holds the file naming options of the current job. It binds to the same ExportInfoModel from
 * JobManager.CurrentJobModel.Export that the export location control uses, so edits made here land
 * in the shared job model. ExportInfo raises PropertyChanged only when a different model object is
 * assigned.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using System.Windows.Forms;
using System.ComponentModel;


namespace BatchConverter
{
    /// <summary>
    /// Interaction logic for FileNamingSectionControl.xaml
    /// </summary>

    public partial class FileNamingSectionControl : System.Windows.Controls.UserControl, INotifyPropertyChanged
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
                if (this.m_exportInfo != value)
                {
                    this.m_exportInfo = value;
                    OnPropertyChanged("ExportInfo");
                }
            }
        }

        public FileNamingSectionControl()
        {
            InitializeComponent();
            // DataContext and ExportInfo both refer to the same model object.
            DataContext = JobManager.CurrentJobModel.Export;
            ExportInfo = JobManager.CurrentJobModel.Export;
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
