/*
 * Wraps one ZaltaRen renderer for binding, with its name, an ID, its presets and the one picked,
 * plus export settings of its own. Equals compares Name only, while JobModel.RenderersAreEqual
 * also checks the renderer, the selected preset and ID.
 */
using System.Collections.ObjectModel;

namespace BatchConverter
{
    public class RendererModel : PropertyChangedBaseClass
    {
        private string m_name;
        private long m_id;
        private PresetModel m_selectedPreset;

        /// <summary>
        /// Built without an owner job, so its setters write to no BatchJob.
        /// </summary>
        public ExportInfoModel Export { get; set; }

        public ObservableCollection<PresetModel> Presets { get; set; }

        public ObservableCollection<RendererModel> AllAvailableRenderers
        {
            get { return JobModel.AllAvailableRenderers; }
        }
        public override bool Equals(object obj)
        {
            RendererModel rM = obj as RendererModel;
            if (rM != null && rM.Name == Name)
                return true;
            return false;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// Returns the instance itself, under the same name EffectModel uses.
        /// </summary>
        public RendererModel CurrentEffect
        {
            get { return this; }
        }
        public string Name
        {
            get { return m_name; }
            set
            {
                if (m_name != value)
                {
                    m_name = value;
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }

        /// <summary>
        /// Raises no change event, unlike Name, so bindings do not see a new ID.
        /// </summary>
        public long ID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public ZaltaRen.ISfRenderer SfRenderer { get; set; }

        public PresetModel SelectedPreset
        {
            get { return m_selectedPreset; }
            set
            {
                if (m_selectedPreset != value)
                {
                    m_selectedPreset = value;
                    RaisePropertyChanged(nameof(SelectedPreset));
                }
            }
        }

        public RendererModel()
        {
            Name = "";
            Presets = new ObservableCollection<PresetModel>();
            Export = new ExportInfoModel();
        }
        /// <summary>
        /// Name is read from the argument after SfRenderer is stored, so a null argument throws at
        /// that read.
        /// </summary>
        public RendererModel(ZaltaRen.ISfRenderer effect)
        {
            SfRenderer = effect;
            Name = effect.Name;
            Presets = new ObservableCollection<PresetModel>();
            Export = new ExportInfoModel();
        }
        /// <summary>
        /// Keeps SfRenderer, ID and Export; only name, presets and selection are cleared.
        /// </summary>
        public void Reset()
        {
            Presets.Clear();
            Name = "";
            SelectedPreset = null;
        }
    }
}
