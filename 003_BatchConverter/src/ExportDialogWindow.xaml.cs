using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using System.ComponentModel;
using Sf = ZaltaRen;

namespace BatchConverter
{
    /// <summary>
    /// Interaction logic for ExportDialogWindow.xaml
    /// </summary>

    public partial class ExportDialogWindow : BaseWindow
    {

        public ExportDialogWindow(Sf.IScriptableApp app) : base(app)
        {
            // When the base constructor flags a failed init, no controls are built.
            if (DoCloseAfterWrongInit == true) return;

            // Set before InitializeComponent so everything it creates sees export mode. It also
            // makes SaveBatchJobPopup use ".sfexp" and hide the icon options.
            JobManager.IsExportMode = true;

            InitializeComponent();

            // populate status controls
            m_statusTB = tbStatus;
            m_totalTB = tbTotal;

            // explicitly connect action button
            ActionsSection.SavePreset = SaveExportPreset;

            // Name used by the base window when persisting its position and properties.
            WindowName = BatchConverter.Properties.Resources.ExportDialog;

            DataContext = this;

            LoadWindowPos(Grid);
            LoadWindowProps();
        }

        public void SaveExportPreset(string presetFullPath)
        {
            // Finalize first so the saved preset holds the same settings an export would use.
            FinalizeJobInfo();
            JobManager.SaveExportPreset(presetFullPath);
        }

        private void FinalizeJobInfo()
        {
            // This dialog always exports with the global export settings.
            JobManager.CurrentJobModel.SfJob.Export.UseGlobalExportSettings = true;
            MetadataSection.FinalizeMetadata();
            JobManager.FinalizeNormalization();
            JobManager.FinalizeLimiter();
            JobManager.FinalizeResample();
            JobManager.FinalizeBitDepthConversion();
        }
        private void BtnExport_Click(object sender, RoutedEventArgs e)
        {
            FinalizeJobInfo();

            // Stays NotAvailable when the file list is empty, so the dialog does not close.
            Sf.SfStatus status = Sf.SfStatus.NotAvailable;

            // process according to the files
            if (FileSection.Files.Count > 0)
            {
                status = RunJob(FileSection.Files, DoCloseFiles);
            }

            // Closes only when the user asked for it and the run returned status 0.
            if (DoCloseDialog == true && status == 0)
            {
                Close();
                return;
            }
        }

        /// <summary>
        /// called when user clicks on exit window button ("x"). Save the properties of the windows (width, height, etc.)
        /// for future use.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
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
