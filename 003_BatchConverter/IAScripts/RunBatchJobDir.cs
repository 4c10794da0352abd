// Runs a batch job on the file or folder that was clicked in the Explorer context menu. The menu
// command (JobManager.writeRegKeys) starts the host with this script and the arguments
// "fileordir=<clicked path> & bj_file=<job>".
using System;
using System.IO;
using ZaltaRen;
using BatchConverter;

public class EntryPoint
{
    public void FromZaltaRen(IScriptableApp app, ScriptArgs args)
    {
        string target = args.ValueOf("fileordir");
        string jobFile = args.ValueOf("bj_file");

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

        if (engine.Run(job, list) != SfStatus.Success)
            throw new ApplicationException("The batch job '" + Path.GetFileName(jobFile) + "' failed on " + target);
    }
}
