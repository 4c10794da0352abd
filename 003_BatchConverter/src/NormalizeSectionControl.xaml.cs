/*
 * Handles the normalize and limiter preset pickers of the current job's export processing. The
 * edit buttons open guiChoosePreset, seeded with the preset already selected. The returned preset
 * is then matched by name against the effect's Presets list, or appended to it as a new entry, and
 * is then selected. The combo box handlers write the picked PresetModel straight into
 * SelectedPreset. All state is reached through JobManager.CurrentJobModel.ExportProcessing, so the
 * two sections share no fields of their own.
 */
using System.Windows;
using System.Windows.Controls;

namespace BatchConverter
{
    /// <summary>
    /// Interaction logic for NormalizeSectionControl.xaml
    /// </summary>
    public partial class NormalizeSectionControl : UserControl
    {
        public NormalizeSectionControl()
        {
            InitializeComponent();
            // Bindings in this panel resolve against the export-processing object, not the whole
            // job.
            DataContext = JobManager.CurrentJobModel.ExportProcessing;
        }

        private void btnEditNorm_Click(object sender, RoutedEventArgs e)
        {
            // The chooser needs the effect's name, so without an effect object the click does
            // nothing.
            if (JobManager.CurrentJobModel.ExportProcessing.NormalizeEffect != null &&
                JobManager.CurrentJobModel.ExportProcessing.NormalizeEffect.SfEffect != null)
            {
                // oldPreset stays null when no preset is selected or the selection has no
                // SfPreset, and the chooser is then opened without a current preset.
                ZaltaRen.ISfGenericPreset oldPreset = null;
                if (JobManager.CurrentJobModel.ExportProcessing.NormalizeEffect.SelectedPreset != null &&
                    JobManager.CurrentJobModel.ExportProcessing.NormalizeEffect.SelectedPreset.SfPreset != null)
                {
                    oldPreset = JobManager.CurrentJobModel.ExportProcessing.NormalizeEffect.SelectedPreset.SfPreset;
                }
                ZaltaRen.ISfGenericPreset p = BaseWindow.guiChoosePreset(
                    JobManager.CurrentJobModel.ExportProcessing.NormalizeEffect.SfEffect.Name, oldPreset);
                // A null result means the chooser was dismissed, so the current selection is left
                // unchanged.
                if (p == null)
                {
                    return;
                }
                bool found = false;
                // Matching is by exact name and the first match wins, so duplicate names always
                // resolve to the earlier entry.
                foreach (PresetModel preset in JobManager.CurrentJobModel.ExportProcessing.NormalizeEffect.Presets)
                {
                    if (p.Name == preset.Name)
                    {
                        JobManager.CurrentJobModel.ExportProcessing.NormalizeEffect.SelectedPreset = preset;
                        found = true;
                        break;
                    }
                }
                if (found == false)
                {
                    // This very likely is a new preset, since it was not found via enumerating through all existing presets.
                    // Hence we need to add it to the combo box...
                    PresetModel newPreset = new PresetModel(p);
                    JobManager.CurrentJobModel.ExportProcessing.NormalizeEffect.Presets.Add(newPreset);
                    JobManager.CurrentJobModel.ExportProcessing.NormalizeEffect.SelectedPreset = newPreset;
                }
            }
        }

        /// <summary>
        /// A null or non-PresetModel selection sets SelectedPreset to null.
        /// </summary>
        private void cmbNormPresets_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            PresetModel p = (sender as ComboBox).SelectedItem as PresetModel;
            JobManager.CurrentJobModel.ExportProcessing.NormalizeEffect.SelectedPreset = p;
        }

        private void btnEditLimiter_Click(object sender, RoutedEventArgs e)
        {
            if (JobManager.CurrentJobModel.ExportProcessing.LimiterEffect != null &&
                JobManager.CurrentJobModel.ExportProcessing.LimiterEffect.SfEffect != null)
            {
                ZaltaRen.ISfGenericPreset oldPreset = null;
                if (JobManager.CurrentJobModel.ExportProcessing.LimiterEffect.SelectedPreset != null &&
                    JobManager.CurrentJobModel.ExportProcessing.LimiterEffect.SelectedPreset.SfPreset != null)
                {
                    oldPreset = JobManager.CurrentJobModel.ExportProcessing.LimiterEffect.SelectedPreset.SfPreset;
                }
                ZaltaRen.ISfGenericPreset p = BaseWindow.guiChoosePreset(
                    JobManager.CurrentJobModel.ExportProcessing.LimiterEffect.SfEffect.Name, oldPreset);
                if (p == null)
                {
                    return;
                }
                bool found = false;
                foreach (PresetModel preset in JobManager.CurrentJobModel.ExportProcessing.LimiterEffect.Presets)
                {
                    // Unlike the normalize loop, a "[Sys] " prefix on either side is ignored here.
                    // For example, a chooser result "Soft" matches a list entry "[Sys] Soft", and
                    // "[Sys] Soft" matches "Soft".
                    if (p.Name == preset.Name || "[Sys] " + p.Name == preset.Name || p.Name == "[Sys] " + preset.Name)
                    {
                        JobManager.CurrentJobModel.ExportProcessing.LimiterEffect.SelectedPreset = preset;
                        found = true;
                        break;
                    }
                }
                if (found == false)
                {
                    // This very likely is a new preset, since it was not found via enumerating through all existing presets.
                    // Hence we need to add it to the combo box...
                    PresetModel newPreset = new PresetModel(p);
                    JobManager.CurrentJobModel.ExportProcessing.LimiterEffect.Presets.Add(newPreset);
                    JobManager.CurrentJobModel.ExportProcessing.LimiterEffect.SelectedPreset = newPreset;
                }
            }
        }

        private void cmbLimiterPresets_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            PresetModel p = (sender as ComboBox).SelectedItem as PresetModel;
            // The entry to prune is looked up by the combo box's Text, not by the new SelectedItem
            // p.
            string txt = (sender as ComboBox).Text;
            // If the selected preset has an * in its name, remove it as it seems not to be 'real' preset
            PresetModel old = JobManager.CurrentJobModel.ExportProcessing.LimiterEffect.FindPresetByName(txt);
            // Only entries whose names contain "*" are removed, and only when a preset with that
            // text exists.
            if (old != null && old.Name.Contains("*"))
            {
                JobManager.CurrentJobModel.ExportProcessing.LimiterEffect.Presets.Remove(old);
            }
            // p is assigned even when an entry was just removed, and it may be null.
            JobManager.CurrentJobModel.ExportProcessing.LimiterEffect.SelectedPreset = p;
        }
    }
}
