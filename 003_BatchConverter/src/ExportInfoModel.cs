/*
 * Holds the export settings edited for a batch job: output folder choices, keeping subfolders and
 * how output files are named. Each setter acts only on a real change. It then copies the value
 * into the owning BatchJob's Export settings, sets the job's ExportInfoChange flag and raises its
 * change event. With no OwnerJob, as after the parameterless constructor, values stay in this
 * model only.
 */
namespace BatchConverter
{
    public class ExportInfoModel : PropertyChangedBaseClass
    {
        private string m_outFolder;
        private bool m_outFolderSameAsSource;
        private bool m_preserverSubFolders;
        private bool m_outFolderSaveTo;
        private bool m_outFolderAskLater;
        private bool m_outNameSameAsSource;
        private string m_outNameAppend;

        /// <summary>
        /// The job that setters write through to; when it is null, nothing is written beyond this
        /// model.
        /// </summary>
        public BatchJob OwnerJob { get; set; }
        public ExportInfoModel()
        {
            Reset();
        }
        /// <summary>
        /// Reset runs before OwnerJob is set, so the defaults it applies are not written into the
        /// job here.
        /// </summary>
        public ExportInfoModel(BatchJob owner)
        {
            Reset();
            OwnerJob = owner;
        }
        public string OutFolder
        {
            get { return m_outFolder; }
            set
            {
                if (m_outFolder != value)
                {
                    m_outFolder = value;
                    if (OwnerJob != null)
                    {
                        // The value goes to the job as given, empty string included.
                        OwnerJob.Export.GlobalExportFolder = value;
                        OwnerJob.ExportInfoChange = true;
                    }

                    RaisePropertyChanged(nameof(OutFolder));
                }
            }
        }
        public bool OutFolderSameAsSource
        {
            get { return m_outFolderSameAsSource; }
            set
            {
                if (m_outFolderSameAsSource != value)
                {
                    m_outFolderSameAsSource = value;
                    if (OwnerJob != null)
                    {
                        OwnerJob.Export.GlobalExportFolderSameAsSource = value;
                        OwnerJob.ExportInfoChange = true;
                    }
                    RaisePropertyChanged(nameof(OutFolderSameAsSource));
                }
            }
        }
        public bool OutFolderAskLater
        {
            get { return m_outFolderAskLater; }
            set
            {
                if (m_outFolderAskLater != value)
                {
                    m_outFolderAskLater = value;
                    if(OwnerJob != null)
                    {
                        OwnerJob.Export.AskForFolderLater = value;
                        OwnerJob.ExportInfoChange = true;
                    }    
                    RaisePropertyChanged(nameof(OutFolderAskLater));
                }
            }
        }
        public bool OutFolderSaveTo
        {
            get { return m_outFolderSaveTo; }
            set
            {
                if (m_outFolderSaveTo != value)
                {
                    m_outFolderSaveTo = value;
                    if (OwnerJob != null)
                    {
                        OwnerJob.Export.SaveToFolder = value;
                        OwnerJob.ExportInfoChange = true;
                    }    
                    RaisePropertyChanged(nameof(OutFolderSaveTo));
                }
            }
        }
        public bool PreserveSubFolders
        {
            get { return m_preserverSubFolders; }
            set
            {
                if (m_preserverSubFolders != value)
                {
                    m_preserverSubFolders = value;
                    if (OwnerJob != null)
                    {
                        OwnerJob.Export.PreserveSubFolders = value;
                        OwnerJob.ExportInfoChange = true;
                    }    
                    RaisePropertyChanged(nameof(PreserveSubFolders));
                }
            }
        }
        public bool OutNameSameAsSource
        {
            get { return m_outNameSameAsSource; }
            set
            {
                if (m_outNameSameAsSource != value)
                {
                    m_outNameSameAsSource = value;
                    if (OwnerJob != null)
                    {
                        OwnerJob.ExportInfoChange = true;
                        // Turning this on clears the job's append text, while OutNameAppend keeps
                        // its value; turning it off puts OutNameAppend back.
                        OwnerJob.Export.GlobalFileAppend = m_outNameSameAsSource ? "" : m_outNameAppend;
                    }
                    RaisePropertyChanged(nameof(OutNameSameAsSource));
                }
            }
        }
        /// <summary>
        /// Sent to the job without looking at OutNameSameAsSource.
        /// </summary>
        public string OutNameAppend
        {
            get { return m_outNameAppend; }
            set
            {
                if (m_outNameAppend != value)
                {
                    m_outNameAppend = value;
                    if (OwnerJob != null)
                    {
                        OwnerJob.Export.GlobalFileAppend = value;
                        OwnerJob.ExportInfoChange = true;
                    }
                    RaisePropertyChanged(nameof(OutNameAppend));
                }
            }
        }

        /// <summary>
        /// Because setters skip unchanged values, only settings that differ from these defaults are
        /// written to the job and raise events. On a new object that means OutFolder,
        /// OutFolderSameAsSource, OutNameAppend and OutNameSameAsSource, since the fields start as
        /// null or false and PreserveSubFolders and OutFolderAskLater are already false.
        /// </summary>
        public void Reset()
        {
            OutFolder = "";
            OutFolderSameAsSource = true;
            PreserveSubFolders = false;
            OutFolderAskLater = false;
            OutNameAppend = "";
            OutNameSameAsSource = true;
        }

    }
}
