/*
 * Holds four optional processing steps for export, namely normalize, limiter, resample and
 * bit-depth conversion, each as an EffectModel plus an on/off flag. SetEffects looks each one up
 * among the effects JobManager lists and wraps it with a PresetModel for each of its presets. It
 * turns a step's flag off when its effect is missing. Reset turns all four flags off first and
 * looks effects up only once that list exists; no code here turns a flag on. Setters raise their
 * events on every assignment, changed or not.
 */
using System;
using BatchConverter.Properties;
using ZaltaRen;

namespace BatchConverter
{
    public class ExportProcessingModel : PropertyChangedBaseClass
    {
        private EffectModel m_normalizeEffect;
        private bool m_isNormActive;
        private EffectModel m_limiterEffect;
        private bool m_isLimiterActive;
        private EffectModel m_resampleEffect;
        private bool m_isResampleActive;
        private EffectModel m_ditherEffect;
        private bool m_isDitherActive;

        public ExportProcessingModel()
        {
            Reset();
        }

        public EffectModel NormalizeEffect
        {
            get
            {
                return m_normalizeEffect;
            }
            set
            {
                m_normalizeEffect = value;
                RaisePropertyChanged(nameof(NormalizeEffect));
            }
        }
        public bool IsNormActive
        {
            get
            {
                return m_isNormActive;
            }
            set
            {
                m_isNormActive = value;
                RaisePropertyChanged(nameof(IsNormActive));
            }
        }


        public EffectModel LimiterEffect
        {
            get { return m_limiterEffect; }
            set
            {
                m_limiterEffect = value;
                RaisePropertyChanged(nameof(LimiterEffect));
            }
        }

        public bool IsLimiterActive
        {
            get { return m_isLimiterActive; }
            set
            {
                m_isLimiterActive = value;
                RaisePropertyChanged(nameof(IsLimiterActive));
            }
        }

        public EffectModel ResampleEffect
        {
            get
            {
                return m_resampleEffect;
            }
            set
            {
                m_resampleEffect = value;
                RaisePropertyChanged(nameof(ResampleEffect));
            }
        }
        public bool IsResampleActive
        {
            get
            {
                return m_isResampleActive;
            }
            set
            {
                m_isResampleActive = value;
                RaisePropertyChanged(nameof(IsResampleActive));
            }
        }

        /// <summary>
        /// Wraps the effect whose name equals Resources.BitDepthConverter.
        /// </summary>
        public EffectModel DitherEffect
        {
            get
            {
                return m_ditherEffect;
            }
            set
            {
                m_ditherEffect = value;
                RaisePropertyChanged(nameof(DitherEffect));
            }
        }
        public bool IsDitherActive
        {
            get
            {
                return m_isDitherActive;
            }
            set
            {
                m_isDitherActive = value;
                RaisePropertyChanged(nameof(IsDitherActive));
            }
        }
        /// <summary>
        /// Three lookups match Resources strings by exact name, and the limiter comes from
        /// JobModel.FetchLimiterVST. The loops do not stop at a match, so if two effects share the
        /// name, the later one in the list is used.
        /// </summary>
        public void SetEffects()
        {
            ISfGenericEffect normEffect = null;
            foreach (ISfGenericEffect effect in JobManager.AllAvailableSfEffects)
            {
                if (effect.Name == Resources.Normalize)
                    normEffect = effect;
            }
            if (normEffect != null)
            {                 
                // A fresh EffectModel on each call, so presets are never added twice to an earlier
                // one.
                NormalizeEffect = new EffectModel(normEffect);
                foreach (ISfGenericPreset preset in normEffect.Presets)
                {
                    PresetModel presetModel = new PresetModel(preset);
                    NormalizeEffect.Presets.Add(presetModel);
                }
            }
            else
            {
                // A missing effect only forces the flag off; an EffectModel set by an earlier
                // call, if any, is kept.
                IsNormActive = false;
            }

            // FetchLimiterVST tries its known names in a fixed order and returns null when none is
            // listed.
            ISfGenericEffect normLimiterEffect = JobModel.FetchLimiterVST();
            if (normLimiterEffect != null)
            {
                LimiterEffect = new EffectModel(normLimiterEffect);
                foreach (ISfGenericPreset preset in normLimiterEffect.Presets)
                {
                    PresetModel presetModel = new PresetModel(preset);
                    LimiterEffect.Presets.Add(presetModel);
                }
            }
            else
            {
                IsLimiterActive = false;
            }

            ISfGenericEffect resampleEffect = null;
            foreach (ISfGenericEffect effect in JobManager.AllAvailableSfEffects)
            {
                if (effect.Name == Resources.Resample)
                    resampleEffect = effect;
            }
            if (resampleEffect != null)
            {
                ResampleEffect = new EffectModel(resampleEffect);
                foreach (ISfGenericPreset preset in resampleEffect.Presets)
                {
                    PresetModel presetModel = new PresetModel(preset);
                    ResampleEffect.Presets.Add(presetModel);
                }
            }
            else
            {
                IsResampleActive = false;
            }

            ISfGenericEffect ditherEffect = null;
            foreach (ISfGenericEffect effect in JobManager.AllAvailableSfEffects)
            {
                if (effect.Name == Resources.BitDepthConverter)
                    ditherEffect = effect;
            }
            if (ditherEffect != null)
            {
                DitherEffect = new EffectModel(ditherEffect);
                foreach (ISfGenericPreset preset in ditherEffect.Presets)
                {
                    PresetModel presetModel = new PresetModel(preset);
                    DitherEffect.Presets.Add(presetModel);
                }
            }
            else
            {
                IsDitherActive = false;
            }
        }
        /// <summary>
        /// Flags go off before SetEffects, so a step whose effect is found stays off until set
        /// again, and a step whose effect is missing is off either way.
        /// </summary>
        public void Reset()
        {
            IsNormActive = false;
            IsResampleActive = false;
            IsDitherActive = false;
            IsLimiterActive = false;

            // When JobManager has no effect list, no lookup is made and the effect properties keep
            // their values, which are null on a new object.
            if (JobManager.AllAvailableSfEffects != null)
            {
                SetEffects();
            }
        }
    }
}
