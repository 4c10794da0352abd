/*
 * Models one batch job for binding: an ordered effect chain, a renderer list, export settings,
 * export processing, metadata and watermark options, all backed by a BatchJob. The watermark
 * setters copy each value into SfJob.Watermark, and the ExportInfoModel is built with the same
 * BatchJob, so its setters write there too. SfJob is created on first read, so any of these writes
 * makes a job if none exists. Effects and renderers are found and removed by a field-by-field
 * match, not by their Equals, which compares names only.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using ZaltaRen;

namespace BatchConverter
{
    public class JobModel : PropertyChangedBaseClass
    {
        #region Members

        /// <summary>
        /// Read only through SfJob, which fills it on demand.
        /// </summary>
        private BatchJob m_job;
        private ExportInfoModel m_exportInfo;
        private ExportProcessingModel m_exportProcessing;
        private MetadataModel m_metadataModel;
        private bool m_doWatermark;
        private string m_watermarkFilePath = "";
        private double m_watermarkGain;
        private bool m_loopWatermark;

        #endregion

        #region Properties

        public ObservableCollection<EffectModel> Effects { get; private set; }
        public ObservableCollection<RendererModel> Renderers { get; private set; }

        /// <summary>
        /// Each watermark setter writes through the lazy SfJob getter, so the value always reaches
        /// a job, even right after Reset.
        /// </summary>
        public string WatermarkFilePath
        {
            get { return m_watermarkFilePath; }
            set
            {
                if (m_watermarkFilePath != value)
                {
                    m_watermarkFilePath = value;
                    SfJob.Watermark.PathToFile = value;
                    RaisePropertyChanged("WatermarkFilePath");
                }
            }
        }

        public bool DoWatermark
        {
            get { return m_doWatermark; }
            set
            {
                if (m_doWatermark != value)
                {
                    m_doWatermark = value;
                    SfJob.Watermark.DoWatermark = value;
                    RaisePropertyChanged("DoWatermark");
                }
            }
        }
        /// <summary>
        /// Copied into the job's watermark settings like the others; it raises even when unchanged.
        /// </summary>
        public double WatermarkGain
        {
            get { return m_watermarkGain; }
            set
            {
                m_watermarkGain = value;
                SfJob.Watermark.GainLevel = value;
                RaisePropertyChanged("WatermarkGain");
            }
        }
        public bool DoLoopWatermark
        {
            get { return m_loopWatermark; }
            set
            {
                if (m_loopWatermark != value)
                {
                    m_loopWatermark = value;
                    SfJob.Watermark.DoLoopWatermark = value;
                    RaisePropertyChanged("DoLoopWatermark");
                }
            }
        }

        public ExportInfoModel Export
        {
            get { return m_exportInfo; }
            set
            {
                if (m_exportInfo != value)
                {
                    m_exportInfo = value;
                    RaisePropertyChanged(nameof(Export));
                }
            }
        }

        public ExportProcessingModel ExportProcessing
        {
            get { return m_exportProcessing; }
            set
            {
                if (m_exportProcessing != value)
                {
                    m_exportProcessing = value;
                    RaisePropertyChanged(nameof(ExportProcessing));
                }
            }
        }

        public MetadataModel Metadata
        {
            get { return m_metadataModel; }
            set
            {
                if (m_metadataModel != value)
                {
                    m_metadataModel = value;
                    RaisePropertyChanged(nameof(Metadata));
                }
            }
        }
        /// <summary>
        /// A null job, before first use or after Reset, becomes a new BatchJob on the next read.
        /// </summary>
        public BatchJob SfJob
        {
            get
            {
                if (m_job == null)
                {
                    m_job = new BatchJob();
                }
                return m_job;
            }
            set { m_job = value; }
        }

        /// <summary>
        /// Shared lists owned by JobManager; every JobModel sees the same collections.
        /// </summary>
        public static ObservableCollection<EffectModel> AllAvailableEffects
        {
            get
            {
                return JobManager.AllAvailableEffects;
            }
        }
        public static ObservableCollection<RendererModel> AllAvailableRenderers
        {
            get
            {
                return JobManager.AllAvailableRenderers;
            }
        }
        #endregion

        public JobModel()
        {
            Effects = new ObservableCollection<EffectModel>();
            Renderers = new ObservableCollection<RendererModel>();
            // Reading SfJob here creates the job, so Export and this model share it from the
            // start.
            Export = new ExportInfoModel(SfJob);
            ExportProcessing = new ExportProcessingModel();
            Metadata = new MetadataModel();
        }
        public void Reset()
        {
            Effects.Clear();
            Renderers.Clear();
            Export.Reset();
            ExportProcessing.Reset();
            Metadata.Reset();
            SfJob = null;
            // The watermark settings go back to a new job's, so a later change reaches the job.
            DoWatermark = false;
            WatermarkFilePath = "";
            WatermarkGain = 0.0;
            DoLoopWatermark = false;
        }

        #region Methods

        /// <summary>
        /// Returns the index of the first entry matching by EffectsAreEqual, or -1. Two entries
        /// with the same name, the same SfEffect object and the same selected preset cannot be told
        /// apart, so the earlier one is found.
        /// </summary>
        public int EffectPosition(EffectModel effect)
        {
            for (int i = 0; i < Effects.Count; ++i)
            {
                if(EffectsAreEqual(effect, Effects[i]))
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// The effect must be in the list, because a position of -1 makes RemoveAt throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void RemoveEffect(EffectModel effect)
        {
            Effects.RemoveAt(EffectPosition(effect));
        }
        /// <summary>
        /// Compares name, wrapped effect and selected preset with ==, so a model with the same name
        /// but another preset object does not match, unlike EffectModel.Equals.
        /// </summary>
        public static bool EffectsAreEqual(EffectModel e1, EffectModel e2)
        {
            return e1.Name == e2.Name && e1.SfEffect == e2.SfEffect && e1.SelectedPreset == e2.SelectedPreset;
        }
        /// <summary>
        /// Tries the four names in array order and returns the first one found in
        /// JobManager.AllAvailableSfEffects, so the two VST3 spellings win over the VST2 ones;
        /// returns null when none is listed. The spellings differ only by a space before the tab.
        /// </summary>
        public static ISfGenericEffect FetchLimiterVST()
        {
            
            StringCollection limiterEffectNames = new StringCollection();
            string[] knownNames = {
                "cFX_Limiter_x64\t(VST3, 64 Bit)",
                "cFX_Limiter_x64 \t(VST3, 64 Bit)",
                "cFX_Limiter_x64\t(VST2, 64 Bit)",
                "cFX_Limiter_x64 \t(VST2, 64 Bit)"
            };
            limiterEffectNames.AddRange(knownNames);
            foreach (var effectName in knownNames)           
            {
                ISfGenericEffect limiter = JobManager.AllAvailableSfEffects.Cast<ISfGenericEffect>().FirstOrDefault((ISfGenericEffect effect) => { return effect.Name == effectName; });
                if (limiter != null)
                {
                    return limiter;
                }               
            }
            return null;
        }

        /// <summary>
        /// Exact, case-sensitive match against the same four names that FetchLimiterVST tries.
        /// </summary>
        public static bool IsLimiter(string name)
        {
            StringCollection limiterEffectNames = new StringCollection();
            string[] knownNames = {
                "cFX_Limiter_x64\t(VST3, 64 Bit)",
                "cFX_Limiter_x64\t(VST2, 64 Bit)",
                "cFX_Limiter_x64 \t(VST3, 64 Bit)",
                "cFX_Limiter_x64 \t(VST2, 64 Bit)"

            };
            limiterEffectNames.AddRange(knownNames);
            if (limiterEffectNames.Contains(name))
                return true;
            return false;
        }

        /// <summary>
        /// Same search as EffectPosition, except that the match goes through RenderersAreEqual,
        /// which also compares ID.
        /// </summary>
        public int RendererPosition(RendererModel renderer)
        {
            for (int i = 0; i < Renderers.Count; ++i)
            {
                if (RenderersAreEqual(renderer, Renderers[i]))
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// As with RemoveEffect, the renderer must be present.
        /// </summary>
        public void RemoveRenderer(RendererModel renderer)
        {
            Renderers.RemoveAt(RendererPosition(renderer));
        }
        /// <summary>
        /// Comparing ID as well lets two entries with the same name, renderer and preset be told
        /// apart when their IDs differ.
        /// </summary>
        public static bool RenderersAreEqual(RendererModel r1, RendererModel r2)
        {
            return r1.Name == r2.Name && r1.SfRenderer == r2.SfRenderer &&  r1.SelectedPreset == r2.SelectedPreset && r1.ID == r2.ID;
        }
        #endregion
    }
}
