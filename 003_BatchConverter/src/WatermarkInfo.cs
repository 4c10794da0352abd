using System;

namespace BatchConverter
{
    /// <summary>
    /// Watermark settings stored with a job. The defaults below mean no watermark, no file and no
    /// looping.
    /// </summary>
    public class WatermarkInfo
    {
        public Boolean DoWatermark { get; set; }
        public String PathToFile { get; set; }
        /// <summary>
        /// Gain applied to the watermark. It defaults to 0.0.
        /// </summary>
        public Double GainLevel { get; set; }
        public Boolean DoLoopWatermark { get; set; }

        public WatermarkInfo()
        {
            DoWatermark = false;
            PathToFile = "";
            GainLevel = 0.0;
            DoLoopWatermark = false;
        }

        public WatermarkInfo Clone() { return (WatermarkInfo)MemberwiseClone(); }
    }

    /// <summary>
    /// Where and how rendered files are saved. These are the job-wide values that the dialog binds
    /// to.
    /// </summary>
    public class ExportInfo
    {   /// <summary>
        /// if true, the global export settings will be used
        /// 
        /// Bound to UseGlobalExportSettings in ExportDialogWindow
        /// </summary>
        public Boolean UseGlobalExportSettings { get; set; }

        /// <summary>
        /// if true, the rendered items will be saved to the same folder as their source files.
        /// 
        /// Bound to GlobalExportFolderSameAsSource in ExportDialogWindow
        /// </summary>
        public Boolean GlobalExportFolderSameAsSource { get; set; }

        /// <summary>
        /// the path of where to save the rendered items to
        /// 
        /// Bound to GlobalExportFolder in ExportDialogWindow
        /// </summary>
        public String GlobalExportFolder { get; set; }       
               
        /// <summary>
        /// if true, the user is asked every time a new file needs to be saved
        /// because no path has been pre-defined.
        /// 
        /// Bound to AskForFolderLater in ExportDialogWindow
        /// </summary>
        public Boolean AskForFolderLater { get; set; }

        /// <summary>
        /// Value of the saveToFolderCheckBox checkbox
        /// 
        /// Bound to SaveToFolder in ExportDialogWindow
        /// </summary>
        public Boolean SaveToFolder { get; set; }

        /// <summary>
        /// Global setting for whether to preserve the subfolders when outputting results
        /// 
        /// Bound to PreserveSubFolders in ExportDialogWindow
        /// </summary>
        public Boolean PreserveSubFolders { get; set; }

        /// <summary>
        /// Text added to output file names when the global settings are used. Empty means nothing
        /// is added.
        /// </summary>
        public String GlobalFileAppend { get; set; }

        public ExportInfo()
        {
            UseGlobalExportSettings = false;
            GlobalExportFolder = "";
            // The default writes output next to each source file, so a new job needs no folder.
            GlobalExportFolderSameAsSource = true;
            AskForFolderLater = false;
            GlobalFileAppend = "";
            PreserveSubFolders = false;
        }

        public ExportInfo Clone() { return (ExportInfo)MemberwiseClone(); }
    }
}
