/*
 * Edits the watermark settings of the job model that JobManager holds. The data context is taken
 * once at construction, while each handler reads CurrentJobModel again at event time and writes a
 * control's value straight into it. Browse opens a file dialog whose filter offers the extensions
 * listed by Rules.
 */
using ZaltaRen.BatchConverter;
using System;
using System.Windows;
using System.Windows.Controls;

namespace BatchConverter
{
    public partial class WatermarkSectionControl : UserControl
    {
        public WatermarkSectionControl()
        {
            InitializeComponent();
            this.DataContext = JobManager.CurrentJobModel;
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            Rules r = new Rules();

            // "|" separates description and pattern in a dialog filter, so it is removed from the
            // description text.
            string mediaFilesStr = Properties.Resources.bc_KnownMediaFiles.Replace("|", "");
            string ext = r.ExtInclude + ";" + r.ExtIncludeInstrument;
            // If ExtInclude were "*.wav" and ExtIncludeInstrument "*.aif", ext is "*.wav;*.aif",
            // and the filter becomes the description, then " (*.wav;*.aif) |*.wav;*.aif".
            string filter = mediaFilesStr + " (" + ext + ") |" + ext;

            ofd.Filter = filter;
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // A cancelled dialog leaves the current path untouched.
                JobManager.CurrentJobModel.WatermarkFilePath = ofd.FileName;
            }
        }

        private void chkDoWatermark_Click(object sender, RoutedEventArgs e)
        {
            JobManager.CurrentJobModel.DoWatermark = chkDoWatermark.IsChecked.Value;
        }

        private void WatermarkFilePath_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Every edit to the box, one keystroke at a time, overwrites the path in the model.
            JobManager.CurrentJobModel.WatermarkFilePath = tbWatermarkFilePath.Text;
        }

        private void GainSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }

        private void chkDoLoopWatermark_Click(object sender, RoutedEventArgs e)
        {
            JobManager.CurrentJobModel.DoLoopWatermark = chkDoLoopWatermark.IsChecked.Value;
        }
    }
}
