/*
 * Holds everything a batch job needs and tracks whether it has unsaved edits. Presets live in two
 * TaskLists, each with its own change flag. Metadata and export edits are reported from outside
 * through the write-only MetaChange and ExportInfoChange, since neither Metadata nor ExportInfo
 * keeps such a flag. HasChanged combines all four flags, and Loaded and Saved clear them again;
 * BatchJobLoader calls these after a successful read or write. Filename is not part of the XML,
 * and the loader sets it from the path it read.
 */
using System;
using System.Xml.Serialization;
using ZaltaRen;

namespace BatchConverter
{
    /// <summary>
    /// Container for all information required for a batch job
    /// </summary>
    [Serializable]
    public class BatchJob
    {
        protected Metadata metadataSet;

        protected TaskList processList;
        protected TaskList renderList;

        protected String filename;
        protected String instantActionIconName;
        protected String contextMenuIconPath;
        
        protected WatermarkInfo watermark;
        protected ExportInfo export;

        protected long id;

        /// <summary>
        /// Read only through HasChanged; MetaChange and ExportInfoChange are the only setters.
        /// </summary>
        private Boolean metaHasChanged;
        private Boolean exportInfoHasChanged;
        
        public TaskList ProcessList { get { return processList; } }
        public TaskList RenderList { get { return renderList; } }
        public Metadata MetadataSet {
            get { return metadataSet; }
            set { metadataSet = value; }
        }

        public String ContextMenuIconPath
        {
            get { return contextMenuIconPath; }
            set { contextMenuIconPath = value; }
        }

        public String InstantActionIconName
        {
            get { return instantActionIconName; }
            set { instantActionIconName = value; }
        }

        public WatermarkInfo Watermark
        {
            get { return watermark; }
            set { watermark = value; }
        }

        public ExportInfo Export
        {
            get { return export; }
            set { export = value; }
        }

        public Boolean MetaChange
        {
            set { metaHasChanged = value; }
        }

        public Boolean ExportInfoChange
        {
            set { exportInfoHasChanged = value; }
        }

        public Boolean HasChanged
        {
            get
            {
                // True when either list was edited or a metadata or export change was reported.
                // Both lists are created in each constructor, so they are not null here.
                return processList.HasChanged | 
                    renderList.HasChanged |
                    metaHasChanged |
                    exportInfoHasChanged;
            }
        }

        /// <summary>
        /// Loaded and Saved clear the same four flags, so a job fresh from disk or just written
        /// reports no changes.
        /// </summary>
        public void Loaded()
        {
            processList.HasChanged = false;
            renderList.HasChanged = false;
            metaHasChanged = false;
            exportInfoHasChanged = false;
        }

        public void Saved()
        {
            processList.HasChanged = false;
            renderList.HasChanged = false;
            metaHasChanged = false;
            exportInfoHasChanged = false;
        }

        [XmlIgnore]
        public String Filename
        {
            get { return filename; }
            set { filename  = value; }
        }

        /// <summary>
        /// Empties both lists and the metadata and leaves the job reporting no changes.
        /// contextMenuIconPath, the watermark file path and gain, and the other export fields keep
        /// their values.
        /// </summary>
        public void Clear()
        {
            processList.Clear();
            renderList.Clear();
            metadataSet.Clear();
            renderList.HasChanged = false;
            processList.HasChanged = false;

            metaHasChanged = false;
            exportInfoHasChanged = false;
            
            filename = "";
            instantActionIconName = "";
            watermark.DoWatermark = false;
            watermark.DoLoopWatermark = false;
            export.UseGlobalExportSettings = false;
            export.GlobalFileAppend = "";
        }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor when loading, and then fills the
        /// properties from the XML. filename and contextMenuIconPath start as null, unlike
        /// instantActionIconName.
        /// </summary>
        public BatchJob()
        {
            processList = new TaskList();
            renderList = new TaskList();
            metadataSet = new Metadata();
            renderList.HasChanged = false;
            processList.HasChanged = false;

            metaHasChanged = false;
            exportInfoHasChanged = false;

            instantActionIconName = "";

            watermark = new WatermarkInfo();
            export = new ExportInfo();
        }

        /// <summary>
        /// Copy constructor. The lists, metadata, watermark and export settings are cloned, so the
        /// two jobs change independently.
        /// </summary>
        public BatchJob(BatchJob job)
        {
            processList = job.processList.Clone();
            renderList = job.renderList.Clone();
            metadataSet = job.metadataSet.Clone();
            renderList.HasChanged = false;
            processList.HasChanged = false;
            
            // The copy starts with HasChanged false, whatever the state of the source.
            metaHasChanged = false;
            exportInfoHasChanged = false;

            filename = job.filename;
            instantActionIconName = job.instantActionIconName;
            contextMenuIconPath = job.contextMenuIconPath;

            watermark = job.watermark.Clone();
            export = job.export.Clone();
        }
    }
}
