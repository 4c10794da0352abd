/*
 * Runs a batch job file by file. A folder in the input is expanded to every file below it that
 * passes Rules' extension check. Each file is found or opened in the host, passed through the
 * job's effects, watermark and metadata, and rendered once per render preset to a path that
 * OutputPath builds. It is then closed unless it is marked to stay open. The three events report
 * each step, the file count and the progress to any subscriber. A failure moves the run on to the
 * next file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BatchConverter;
using BatchConverter.Properties;

namespace ZaltaRen.BatchConverter
{
    /// <summary>
    /// Runs a batch job over files through the host: the job's effects in order, the watermark, the
    /// metadata, then one output per renderer. Uses no WPF type.
    /// </summary>
    public class Engine
    {
        /// <summary>
        /// One step of the run, as the status list shows it.
        /// </summary>
        public class StatusEventArgs : EventArgs
        {
            public string Time { get; set; }
            public string Filename { get; set; }
            public string Output { get; set; }
            public string Step { get; set; }
            public string Status { get; set; }
        }

        public class TotalEventArgs : EventArgs
        {
            /// <summary>
            /// index is 1-based: the first file raises 1 of total.
            /// </summary>
            public int index;
            public int total;
        }

        public class ProgressEventArgs : EventArgs
        {
            /// <summary>
            /// A whole number from 0 to 100, because Report rounds it.
            /// </summary>
            public double dPercentDone;
            public string strTask;
        }

        public event EventHandler<StatusEventArgs> StatusEvent;
        public event EventHandler<TotalEventArgs> TotalEvent;
        public event EventHandler<ProgressEventArgs> ProgressEvent;

        /// <summary>
        /// A failed step is reported and the run goes on with the next file; the result is then Fail.
        /// A job whose global export folder is asked later asks once, before the first file; a
        /// cancelled prompt processes no file and gives Cancel.
        /// </summary>
        public SfStatus Run(BatchJob job, FileRegionCollection files)
        {
            IScriptableApp app = Script.Application;
            // regions and roots are parallel lists. roots[i] is null for a file that was given
            // directly, and it is the expanded folder for a file found in a folder; OutputPath
            // uses it to rebuild subfolders.
            List<FileRegion> regions = new List<FileRegion>();
            List<string> roots = new List<string>();
            Rules rules = null;
            foreach (FileRegion region in files)
            {
                if (!region.IsFolder)
                {
                    regions.Add(region);
                    roots.Add(null);
                    continue;
                }
                // Rules is created only when at least one folder entry needs filtering.
                if (rules == null)
                    rules = new Rules();
                // Searches every subdirectory. Each accepted file becomes a new region built from
                // the folder entry and keeps its DoNotClose.
                foreach (string path in Directory.GetFiles(region.Filename, "*", SearchOption.AllDirectories))
                {
                    if (rules.IsValidFileExtension(path))
                    {
                        regions.Add(new FileRegion(path, region, region.DoNotClose));
                        roots.Add(region.Filename);
                    }
                }
            }

            string askedFolder = null;
            // The folder is asked for once for the whole run, starting from the first file's
            // folder. The Count check keeps an empty input from prompting.
            if (job.Export.UseGlobalExportSettings && job.Export.AskForFolderLater && regions.Count > 0)
            {
                askedFolder = SfHelpers.ChooseDirectory(Resources.bc_chooseFolder_Desc, Path.GetDirectoryName(Path.GetFullPath(regions[0].Filename)));
                if (askedFolder == null)
                {
                    RaiseStatus("", "", "", Resources.bc_Engine_BatchCancelled);
                    return SfStatus.Cancel;
                }
            }

            SfStatus result = SfStatus.Success;
            for (int i = 0; i < regions.Count; i++)
            {
                FileRegion region = regions[i];
                // Counts the open, each effect, each render and the close when the file will be
                // closed. For example, 2 effects, 1 render and a closed file give 5 steps.
                int steps = job.ProcessList.Count + job.RenderList.Count + (region.DoNotClose ? 1 : 2);
                string name = Path.GetFileName(region.Filename);
                string step = name;
                // failFormat follows the current stage, so the catch reports which kind of step
                // failed.
                string failFormat = Resources.bc_Engine_OpenFailedFmt;
                string output = "";
                int done = 0;
                if (TotalEvent != null)
                    TotalEvent(this, new TotalEventArgs { index = i + 1, total = regions.Count });
                try
                {
                    // A file that is already open in the host is used as it is; the open counts as
                    // the first done step.
                    ISfFileHost file = app.FindFile(region.Filename);
                    if (file == null)
                        file = app.OpenFile(region.Filename, false, true);
                    Report(name, "", step, i, regions.Count, ++done, steps);

                    failFormat = Resources.bc_Engine_ProcessFailedFmt;
                    foreach (Preset p in job.ProcessList)
                    {
                        step = String.Format(Resources.bc_Engine_ProcessFmt, p.OwnerNameText + " - " + p.PresetName);
                        file.DoEffect(p.PresetOwner, p.PresetBlob, region, EffectOptions.EffectOnly);
                        // Waits for each effect before starting the next, so the effects apply in
                        // list order.
                        file.WaitForDoneOrCancel();
                        Report(name, "", step, i, regions.Count, ++done, steps);
                    }

                    if (job.Watermark.DoWatermark)
                    {
                        step = String.Format(Resources.bc_Engine_ProcessFmt, Resources.Watermark + " - " + job.Watermark.PathToFile);
                        AddWatermark(app, file, job.Watermark);
                        // The watermark and metadata steps report without raising done, because
                        // steps counts neither of them.
                        Report(name, "", step, i, regions.Count, done, steps);
                    }

                    if (job.MetadataSet.Count > 0)
                    {
                        step = String.Format(Resources.bc_Engine_UpdateMetadata, name);
                        failFormat = Resources.bc_Engine_UpdateMetaFailFmt;
                        // GetSummaryInfo receives the file's current summary, and its result
                        // replaces that summary.
                        file.Summary = job.MetadataSet.GetSummaryInfo(file.Summary);
                        Report(name, "", step, i, regions.Count, done, steps);
                    }

                    foreach (Preset p in job.RenderList)
                    {
                        step = String.Format(Resources.bc_Engine_SaveFmt, p.OwnerNameText + " - " + p.PresetName);
                        failFormat = Resources.bc_Engine_FormatErrFmt;
                        // A render entry whose owner name equals Rules.SameAsSource renders with
                        // the file's own save format and extension, and passes no preset data.
                        bool sameAsSource = (p.OwnerNameText == Rules.SameAsSource);
                        ISfRenderer renderer = sameAsSource ? file.SaveFormat : app.FindRenderer(p.PresetOwner, "");
                        // An unknown renderer fails this file; the message is the owner name,
                        // formatted through the format-error text.
                        if (renderer == null)
                            throw new ApplicationException(p.OwnerNameText);
                        string ext = sameAsSource ? Path.GetExtension(region.Filename) : "." + renderer.Extension;
                        output = OutputPath(job.Export, p, region.Filename, roots[i], ext, askedFolder);
                        // The added " {0}" places the exception message after the save-failure
                        // text.
                        failFormat = Resources.bc_Engine_SaveFailFmt + " {0}";
                        // Creates the output folder and any missing parents; an existing folder is
                        // left as it is.
                        Directory.CreateDirectory(Path.GetDirectoryName(output));
                        file.RenderAs(output, renderer.Guid ?? renderer.Name, sameAsSource ? null : p.PresetBlob, region,
                            RenderOptions.RenderOnly | RenderOptions.OverwriteExisting);
                        file.WaitForDoneOrCancel();
                        Report(name, output, step, i, regions.Count, ++done, steps);
                        // Cleared so that a later failure on this file does not report this
                        // render's output path.
                        output = "";
                    }

                    if (!region.DoNotClose)
                    {
                        step = Resources.bc_Engine_Closed;
                        failFormat = Resources.bc_Engine_ProcessFailedFmt;
                        // Closing discards the effect and metadata edits in the host; only the
                        // rendered files carry them.
                        file.Close(CloseOptions.DiscardChanges);
                        Report(name, "", step, i, regions.Count, ++done, steps);
                    }
                }
                catch (Exception e)
                {
                    // The loop continues with the next file, but the run's result stays Fail.
                    result = SfStatus.Fail;
                    RaiseStatus(name, output, step, String.Format(failFormat, e.Message));
                }
            }
            return result;
        }

        /// <summary>
        /// Mixes the watermark file into the file at its gain, once or repeated over the file's length.
        /// </summary>
        private static void AddWatermark(IScriptableApp app, ISfFileHost file, WatermarkInfo watermark)
        {
            // A watermark file that is already open is reused and left open; only a file opened
            // here is closed at the end.
            ISfFileHost mark = app.FindFile(watermark.PathToFile);
            bool opened = (mark == null);
            if (opened)
                mark = app.OpenFile(watermark.PathToFile, true, true);

            double gain = SfHelpers.dBToRatio(watermark.GainLevel);
            long pos = 0;
            do
            {
                // Each pass is clipped to what remains of the target. For example, with a file of
                // 10000 samples and a looped mark of 4000, passes mix at 0 (4000), 4000 (4000) and
                // 8000 (2000), then stop at 12000. Without looping, only the pass at 0 runs.
                long length = Math.Min(mark.Length, file.Length - pos);
                file.MixAudio(new SfAudioSelection(pos, length), 1.0, gain, mark, new SfAudioSelection(0, length));
                file.WaitForDoneOrCancel();
                pos += mark.Length;
            }
            while (watermark.DoLoopWatermark && mark.Length > 0 && pos < file.Length);

            if (opened)
                mark.Close(CloseOptions.DiscardChanges);
        }

        /// <summary>
        /// The output file of one render: folder and name suffix from the job's global export settings
        /// when it uses them (the folder that was asked for, if any), else from the render preset; an
        /// empty or "Same As Source" folder is the source's own folder, and such a suffix none. With
        /// PreserveSubFolders, a file found in a folder keeps its subfolder below the output folder.
        /// </summary>
        public static string OutputPath(ExportInfo export, Preset preset, string source, string root, string ext, string askedFolder = null)
        {
            string sourceDir = Path.GetDirectoryName(source);
            string folder, append;
            bool preserve;
            if (export.UseGlobalExportSettings)
            {
                // A folder asked for at run start overrides the stored global folder.
                folder = askedFolder ?? (export.GlobalExportFolderSameAsSource ? null : export.GlobalExportFolder);
                append = export.GlobalFileAppend;
                preserve = export.PreserveSubFolders;
            }
            else
            {
                folder = preset.OutFolder;
                append = preset.OutFileAppend;
                preserve = preset.OutPreserveSubfolders;
            }

            // Subfolders are rebuilt only when the output folder differs from the source's folder.
            // For example, root C:\in, source C:\in\a\b\x.wav and folder D:\out give sourceDir
            // C:\in\a\b; trimming the root's length leaves a\b, so the folder becomes D:\out\a\b.
            if (String.IsNullOrEmpty(folder) || folder == Rules.SameAsSource)
                folder = sourceDir;
            else if (preserve && root != null)
                folder = Path.Combine(folder, sourceDir.Substring(root.TrimEnd(Path.DirectorySeparatorChar).Length).TrimStart(Path.DirectorySeparatorChar));

            // Together with the previous example, an append of "_mp3" and an ext of ".mp3" give
            // D:\out\a\b\x_mp3.mp3.
            if (append == null || append == Rules.SameAsSource)
                append = "";

            return Path.Combine(folder, Path.GetFileNameWithoutExtension(source) + append + ext);
        }

        private void Report(string filename, string output, string step, int index, int total, int done, int steps)
        {
            // Every reported step is an OK status line followed by a progress update.
            RaiseStatus(filename, output, step, Resources.OK);
            if (ProgressEvent != null)
                ProgressEvent(this, new ProgressEventArgs { dPercentDone = Math.Round(100.0 * (index + (double)done / steps) / total), strTask = step });
        }

        private void RaiseStatus(string filename, string output, string step, string status)
        {
            if (StatusEvent != null)
                StatusEvent(this, new StatusEventArgs { Time = DateTime.Now.ToString("HH:mm:ss"), Filename = filename, Output = output, Step = step, Status = status });
        }
    }
}
