// Runs a batch job on the file or folder that was clicked in the Explorer context menu. The menu
// command (JobManager.writeRegKeys) starts the host with this script and the arguments
// "fileordir=<clicked path> & bj_file=<job>". The clicked path may hold "&" itself, so both are
// taken from the raw arguments around the last "& bj_file=".
using System;
using System.IO;
using ZaltaRen;
using BatchConverter;

public class EntryPoint
{
    public void FromZaltaRen(IScriptableApp app, ScriptArgs args)
    {
        string raw = Script.RawArgs;
        int start = raw.IndexOf("fileordir=") + "fileordir=".Length;
        int split = raw.LastIndexOf("& bj_file=");
        string target = raw.Substring(start, split - start).Trim();
        string jobFile = raw.Substring(split + "& bj_file=".Length).Trim();

        BatchJob job = BatchJobLoader.LoadFromFile(jobFile);
        if (job == null)
            throw new ApplicationException("The batch job could not be read: " + jobFile);

        FileRegion region = new FileRegion(target, SfAudioSelection.All, false);
        region.IsFolder = Directory.Exists(target);
        FileRegionCollection list = new FileRegionCollection();
        list.Add(region);

        ZaltaRen.BatchConverter.Engine engine = new ZaltaRen.BatchConverter.Engine();
        engine.TotalEvent += delegate(object sender, ZaltaRen.BatchConverter.Engine.TotalEventArgs e)
        {
            app.SetStatusText(String.Format("File {0} of {1}", e.index, e.total));
        };
        engine.StatusEvent += delegate(object sender, ZaltaRen.BatchConverter.Engine.StatusEventArgs e)
        {
            app.OutputText(String.Format("{0} {1} | {2} | {3} | {4}", e.Time, e.Filename, e.Step, e.Status, e.Output));
        };

        SfStatus status = engine.Run(job, list);
        if (status != SfStatus.Success && status != SfStatus.Cancel)
            throw new ApplicationException("The batch job '" + Path.GetFileName(jobFile) + "' failed on " + target);
    }
}
