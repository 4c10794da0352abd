using System.Windows;
using System.Windows.Controls;

namespace BatchConverter
{
    /// <summary>
    /// Interaction logic for ProcessingSectionControl.xaml
    /// </summary>
    public partial class ProcessingSectionControl : UserControl
    {
        public ProcessingSectionControl()
        {
            InitializeComponent();
            DataContext = JobManager.CurrentJobModel;

            // As we start with an empty list, we will always need to have one empty combobox to be able
            // to add something
            // This needs to be done _after_ the DataContext has been set: Otherwise we may see the default item
            // ("None") twice in list.
            JobManager.AddEmptyEffect();
        }
        /// <summary>
        /// Moving or deleting one row changes its neighbours' positions, so every row is recomputed
        /// rather than just the one clicked.
        /// </summary>
        private void UpdateMoveButtonStates()
        {
            // when the EffectModel list changes we want to make sure that the list returns the correct can move
            // up / can move down property on all of our list indexes
            foreach (EffectModel m in JobManager.CurrentJobModel.Effects)
            {
                m.UpdateCanMove();
            }
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            // Inside the ItemTemplate, each button inherits its row's EffectModel as DataContext.
            EffectModel model = (sender as Button).DataContext as EffectModel;
            if (model != null && model.SfEffect != null)
            {
                ZaltaRen.ISfGenericPreset oldPreset = null;
                if (model.SelectedPreset != null && model.SelectedPreset.SfPreset != null)
                {
                    oldPreset = model.SelectedPreset.SfPreset;
                }
                ZaltaRen.ISfGenericPreset p = BaseWindow.guiChoosePreset(model.SfEffect.Name, oldPreset);
                if (p == null)
                {
                    return;
                }
                // Update the combo box for the current effect
                JobManager.SetPresetForEffect(model, p);
            }
        }

        private void btnMoveUp_Click(object sender, RoutedEventArgs e)
        {
            EffectModel model = (sender as Button).DataContext as EffectModel;
            if (model != null)
            {
                JobManager.EffectMoveUp(model);
            }
            // This runs even when no model was found, which only refreshes the flags.
            UpdateMoveButtonStates();
        }

        private void btnMoveDown_Click(object sender, RoutedEventArgs e)
        {
            EffectModel model = (sender as Button).DataContext as EffectModel;
            if (model != null)
            {
                JobManager.EffectMoveDown(model);
            }
            UpdateMoveButtonStates();
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            EffectModel model = (sender as Button).DataContext as EffectModel;
            if (model != null)
            {
                JobManager.DeleteEffect(model);
            }
            UpdateMoveButtonStates();
        }

        private void cmbEffects_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // model is the row being edited, and m is the effect picked in its first combo box.
            // Both must be present, and m another effect: the binding selects the row's own
            // effect when the row is shown, which must not reset its preset.
            EffectModel model = (sender as ComboBox).DataContext as EffectModel;
            EffectModel m = (sender as ComboBox).SelectedItem as EffectModel;
            if (model == null || m == null || m.Name == model.Name)
            {
                return;
            }
            JobManager.ChangeEffect(model, m);
            // The empty slot has now been used, so we need to add a new empty slot
            JobManager.AddEmptyEffect();
            UpdateMoveButtonStates();
        }

        private void cmbPresets_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            EffectModel model = (sender as ComboBox).DataContext as EffectModel;
            if (model != null)
            {
                // The "*" preset is removed before the new selection is applied. A cleared
                // selection (p null) leaves the effect's preset as it was.
                string txt = (sender as ComboBox).Text;
                // If the selected preset has an * in its name, remove it as it seems not to be 'real' preset
                PresetModel old = model.FindPresetByName(txt);
                if (old != null && old.Name.Contains("*"))
                {
                    model.Presets.Remove(old);
                }
                PresetModel p = (sender as ComboBox).SelectedItem as PresetModel;
                if ( p != null)
                {
                    // This passes the underlying SfPreset, which is the same kind of value the
                    // Edit path gets from the chooser.
                    JobManager.SetPresetForEffect(model, p.SfPreset);
                }
            }
        }
    }
}
