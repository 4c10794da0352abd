using System.Windows;
using System.Windows.Controls;
using Sf = ZaltaRen;


namespace BatchConverter
{
    /// <summary>
    /// Interaction logic for ExportSectionControl.xaml
    /// </summary>

    public partial class ExportSectionControl : UserControl
    {
        public bool canCustomize { get; set; }
        public ExportSectionControl()
        {
            InitializeComponent();
            // Bound to the whole job model; the item template reads its Renderers and
            // AvailableRenderers.
            DataContext = JobManager.CurrentJobModel;

            // initialize renderers with a blank one
            JobManager.AddEmptyRenderer();
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            // Each row's button gets its renderer from the DataContext set by the ItemsControl
            // template.
            RendererModel myRenderer = (sender as Button).DataContext as RendererModel;

            if (myRenderer != null && myRenderer.SfRenderer != null)
            {
                Sf.ISfGenericPreset preset = null;
                // With no preset selected on the row, null is passed to the template chooser.
                if (myRenderer.SelectedPreset != null && myRenderer.SelectedPreset.SfPreset != null)
                {
                    preset = myRenderer.SelectedPreset.SfPreset;
                }

                Sf.ISfGenericPreset dialogPreset = BaseWindow.guiChooseTemplate(myRenderer.SfRenderer.Name, myRenderer.SfRenderer.Extension, preset);

                // A null result from the chooser leaves the renderer's preset unchanged.
                if (dialogPreset != null)
                {
                    JobManager.SetPresetForRenderer(myRenderer, dialogPreset);
                }
            }
        }


        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            RendererModel myRenderer = (sender as Button).DataContext as RendererModel;

            if (myRenderer == null)
            {
                return;
            }
            JobManager.DeleteRenderer(myRenderer);
        }

        private void cmbRenderers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The combo box's DataContext is the row's current renderer, and SelectedItem is the
            // newly picked one. The binding selects the row's own format when the row is shown,
            // which must not reset its template, folder and naming.
            RendererModel oldRenderer = (sender as ComboBox).DataContext as RendererModel;
            RendererModel renderer = (sender as ComboBox).SelectedItem as RendererModel;

            if (oldRenderer == null || renderer == null || renderer.Name == oldRenderer.Name)
            {
                return;
            }
            JobManager.ChangeRenderer(oldRenderer, renderer);
            // After each change another blank row is added so a further format can be picked.
            JobManager.AddEmptyRenderer();
        }    

        private void cmbTemplates_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RendererModel myRenderer = (sender as ComboBox).DataContext as RendererModel;
            string text = (sender as ComboBox).Text;
            PresetModel preset = (sender as ComboBox).SelectedItem as PresetModel;

            // A cleared selection gives a null preset and is ignored.
            if (myRenderer != null && preset != null)
            {   
                JobManager.SetPresetForRenderer(myRenderer, preset.SfPreset);
            }

        }
        
        /// <summary>
        /// called when user clicks on Options "..." button of a renderer. This function will open the save options popup for that renderer.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOptions_Click(object sender, RoutedEventArgs e)
        {
            RendererModel rendererModel = (sender as Button).DataContext as RendererModel;

            SaveOptionsPopup saveOptions = new SaveOptionsPopup(rendererModel);

            saveOptions.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            saveOptions.ShowDialog();
        }
    }
}
