/*
 * Wraps one ZaltaRen.ISfGenericEffect for data binding, with a display name, its presets and the
 * one picked, and whether it can move in a job's effect list. The move flags are not stored but
 * asked of JobManager on each read, so UpdateCanMove or a new SfEffect must raise their change
 * events for bindings to read them again. Equality goes by Name alone.
 */
using System.Collections.ObjectModel;

namespace BatchConverter
{
    public class EffectModel : PropertyChangedBaseClass
    {
        private string m_name;
        private PresetModel m_selectedPreset;
        private ZaltaRen.ISfGenericEffect sfEffect;

        public ObservableCollection<PresetModel> Presets { get; set; }
        public ObservableCollection<EffectModel> AllAvailableEffects
        {
            get { return JobModel.AllAvailableEffects; }
        }
        /// <summary>
        /// Two models with the same Name are equal even when they wrap different SfEffect objects
        /// or pick different presets; JobModel.EffectsAreEqual is the stricter test.
        /// </summary>
        public override bool Equals(object obj)
        {
            EffectModel eM = obj as EffectModel;
            if (eM != null && eM.Name == Name)
                return true;
            return false;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// Returns the instance itself, which CanMoveUp and CanMoveDown hand to JobManager.
        /// </summary>
        public EffectModel CurrentEffect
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

        public ZaltaRen.ISfGenericEffect SfEffect
        {
            get
            {
                return sfEffect;
            }
            set
            {
                // HasDialog reads SfEffect, so it is raised here with the move flags and bindings
                // read all three again; there is no change check, so assigning the same value
                // still raises them.
                sfEffect = value;
                RaisePropertyChanged("HasDialog");
                RaisePropertyChanged("CanMoveUp");
                RaisePropertyChanged("CanMoveDown");
            }
        }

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


        /// <summary>
        /// Neither flag depends on a field of this model, so only this call or a new SfEffect tells
        /// bindings they may have changed.
        /// </summary>
        public void UpdateCanMove()
        {
            RaisePropertyChanged("CanMoveUp");
            RaisePropertyChanged("CanMoveDown");
        }

        public bool CanMoveUp
        {
            get { return JobManager.EffectCanMoveUp(this.CurrentEffect); } 
        }

        public bool CanMoveDown
        {
            get { return JobManager.EffectCanMoveDown(this.CurrentEffect); } 
        }

        /// <summary>
        /// False when no effect is wrapped, as after the parameterless constructor.
        /// </summary>
        public bool HasDialog
        {
            get
            {
                if (SfEffect == null)
                    return false;

                return SfEffect.HasDialog;
            }
        }
        public bool IsVst
        {
            get { return SfEffect == null ? false : SfEffect.IsVST; }

            private set {  }
        }
        public EffectModel()
        {
            Name = "";
            Presets = new ObservableCollection<PresetModel>();
        }
        public EffectModel(ZaltaRen.ISfGenericEffect effect)
        {
            SfEffect = effect;
            Name = effect.Name;
            Presets = new ObservableCollection<PresetModel>();
        }
        /// <summary>
        /// Clears presets, name and selection but keeps SfEffect.
        /// </summary>
        public void Reset()
        {
            Presets.Clear();
            Name = "";
            SelectedPreset = null;
        }

        /// <summary>
        /// Linear search with exact, case-sensitive comparison; the first match wins, and null
        /// means no preset has that name.
        /// </summary>
        public PresetModel FindPresetByName(string presetName)
        {
            foreach(PresetModel p in Presets)
            {
                if (p.Name == presetName)
                    return p;
            }
            return null;
        }
    }
}
