using System.ComponentModel;
using System.Windows;
using Sf = ZaltaRen;

namespace BatchConverter
{
    /// <summary>
    /// Interaction logic for ActionDesignerWindow.xaml: designs and runs batch jobs (.bj), the
    /// counterpart of ExportDialogWindow.
    /// </summary>
    public partial class ActionDesignerWindow : BaseWindow
    {
        public ActionDesignerWindow(Sf.IScriptableApp app) : base(app)
        {
            // When the base constructor flags a failed init, no controls are built.
            if (DoCloseAfterWrongInit == true) return;

            // Set before InitializeComponent so everything it creates sees job mode (.bj files,
            // effect chain, context-menu and instant-action options).
            JobManager.IsExportMode = false;

            InitializeComponent();

            // populate status controls
            m_statusSection = Status;
            m_statusTB = tbStatus;
            m_totalTB = tbTotal;

            // explicitly connect action button
            ActionsSection.SavePreset = SaveBatchJob;

            WindowName = BatchConverter.Properties.Resources.BatchConverter;

            LoadWindowPos(Grid);
            LoadWindowProps();
        }

        public void SaveBatchJob(string jobFullPath)
        {
            // Finalize first so the saved job holds the metadata a run would use.
            MetadataSection.FinalizeMetadata();
            JobManager.SaveBatchJob(jobFullPath);
        }

        private void BtnRun_Click(object sender, RoutedEventArgs e)
        {
            MetadataSection.FinalizeMetadata();
            m_statusSection.Reset();
            RunJob(FileSection.Files, DoCloseFiles);
        }

        /// <summary>
        /// called when user clicks on exit window button ("x"). Save the properties of the windows (width, height, etc.)
        /// for future use.
        /// </summary>
        void OnWindowClose(object sender, CancelEventArgs e)
        {
            PersistWindowPos(Grid);
            PersistWindowProps();

            // always cleanup at the end
            ResetEverything();
        }

        void SaveCommandExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // Ctrl+S goes through the same handler as the save button.
            ActionsSection.btnSavePreset_Click(null, null);
        }
    }
}
