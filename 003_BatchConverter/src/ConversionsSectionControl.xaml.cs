/*
 * Code-behind for the export processing panel, bound to the current job model's export processing
 * settings, so JobManager.CurrentJobModel must exist before the control is built. The resample and
 * dither sections follow one pattern: a combo box selection is written straight to the effect's
 * SelectedPreset, and an edit button opens BaseWindow's shared preset chooser with the current
 * preset. A returned preset either selects an existing entry with the same name or is added as a
 * new entry and selected.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace BatchConverter
{
    /// <summary>
    /// Interaction logic for ConversionsSectionControl.xaml
    /// </summary>
    public partial class ConversionsSectionControl : UserControl
    {
        public ConversionsSectionControl()
        {
            InitializeComponent();

            //data bind to the current batch converter
            this.DataContext = JobManager.CurrentJobModel.ExportProcessing;
        }


        private void cmbResamplePresets_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;

            // A cleared selection, or an item that is not a PresetModel, gives null through the as
            // cast, and that null is stored as the selected preset.
            PresetModel item = comboBox.SelectedItem as PresetModel;
            JobManager.CurrentJobModel.ExportProcessing.ResampleEffect.SelectedPreset = item;

        }

        /// <summary>
        /// when edit button is pressed, pop up configuration dialog to edit preset
        /// </summary>
        private void btnEditResample_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing without a resample effect. oldPreset stays null when nothing is
            // selected, which for an effect without settings makes guiChoosePreset return a new
            // preset with an empty name.
            if (JobManager.CurrentJobModel.ExportProcessing.ResampleEffect != null && JobManager.CurrentJobModel.ExportProcessing.ResampleEffect.SfEffect != null)
            {
                ZaltaRen.ISfGenericPreset oldPreset = null;
                if (JobManager.CurrentJobModel.ExportProcessing.ResampleEffect.SelectedPreset != null &&
                    JobManager.CurrentJobModel.ExportProcessing.ResampleEffect.SelectedPreset.SfPreset != null)
                {
                     oldPreset = JobManager.CurrentJobModel.ExportProcessing.ResampleEffect.SelectedPreset.SfPreset;
                }

                ZaltaRen.ISfGenericPreset newPreset = BaseWindow.guiChoosePreset(JobManager.CurrentJobModel.ExportProcessing.ResampleEffect.SfEffect.Name, oldPreset);

                // Null means the dialog was cancelled or failed, and the current selection is
                // kept.
                if (newPreset == null)
                    return;

                // Presets are matched by name only: on a match the existing entry is selected and
                // the returned preset object is not stored; otherwise a new entry wraps it and
                // becomes the selection.
                bool preset_exists = false;
                foreach (PresetModel pm in JobManager.CurrentJobModel.ExportProcessing.ResampleEffect.Presets)
                {
                    if (newPreset.Name == pm.Name)
                    {
                        JobManager.CurrentJobModel.ExportProcessing.ResampleEffect.SelectedPreset = pm; // select already exsisting effect
                        preset_exists = true;
                        break;
                    }
                }

                if (!preset_exists)
                {
                    PresetModel presetModel = new PresetModel(newPreset);
                    JobManager.CurrentJobModel.ExportProcessing.ResampleEffect.Presets.Add(presetModel);
                    JobManager.CurrentJobModel.ExportProcessing.ResampleEffect.SelectedPreset = presetModel;
                }
     
            }
        }


        /// <summary>
        /// Same steps as the resample edit handler, applied to the dither effect and its preset
        /// list.
        /// </summary>
        private void btnEditDither_Click(object sender, RoutedEventArgs e)
        {
            if (JobManager.CurrentJobModel.ExportProcessing.DitherEffect != null && JobManager.CurrentJobModel.ExportProcessing.DitherEffect.SfEffect != null)
            {

                ZaltaRen.ISfGenericPreset oldPreset = null;
                if (JobManager.CurrentJobModel.ExportProcessing.DitherEffect.SelectedPreset != null &&
                    JobManager.CurrentJobModel.ExportProcessing.DitherEffect.SelectedPreset.SfPreset != null)
                {
                    oldPreset = JobManager.CurrentJobModel.ExportProcessing.DitherEffect.SelectedPreset.SfPreset;
                }

                ZaltaRen.ISfGenericPreset newPreset = BaseWindow.guiChoosePreset(JobManager.CurrentJobModel.ExportProcessing.DitherEffect.SfEffect.Name, oldPreset);

                if (newPreset == null)
                    return;

                bool preset_exists = false;
                foreach (PresetModel pm in JobManager.CurrentJobModel.ExportProcessing.DitherEffect.Presets)
                {

                    if (newPreset.Name == pm.Name)
                    {
                        JobManager.CurrentJobModel.ExportProcessing.DitherEffect.SelectedPreset = pm; // select already exsisting effect
                        preset_exists = true;
                        break;
                    }

                }

                if (!preset_exists)
                {
                    PresetModel presetModel = new PresetModel(newPreset);
                    JobManager.CurrentJobModel.ExportProcessing.DitherEffect.Presets.Add(presetModel);
                    JobManager.CurrentJobModel.ExportProcessing.DitherEffect.SelectedPreset = presetModel;
                }
            }

        }

        private void cmbDitherPresets_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;

            // Mirrors the resample combo handler, so a null selection also stores null here.
            PresetModel item = comboBox.SelectedItem as PresetModel;
            JobManager.CurrentJobModel.ExportProcessing.DitherEffect.SelectedPreset = item;

        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
