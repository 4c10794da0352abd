// An example script: writes a batch job (.bj) with two effects, two outputs (MP3 into the folder
// "out", and a copy in the source's own format beside the source), metadata and, with "mark", a
// watermark. Arguments: job=<.bj file>&out=<folder>[&mark=<audio file>]
using System;
using ZaltaRen;
using BatchConverter;

public class EntryPoint
{
    public void FromZaltaRen(IScriptableApp app, ScriptArgs args)
    {
        BatchJob job = new BatchJob();
        job.ProcessList.Add(MakePreset(app.FindEffect("Normalize").GetPreset(0)));
        job.ProcessList.Add(MakePreset(app.FindEffect("Volume").GetPreset("-6 dB")));

        Preset mp3 = MakePreset(app.FindRenderer("MP3 Audio", "").GetTemplate(0));
        mp3.OutFolder = args.ValueOf("out");
        mp3.OutPreserveSubfolders = true;
        mp3.OutFileAppend = "_mp3";
        job.RenderList.Add(mp3);

        Preset same = new Preset();
        same.OwnerNameText = Rules.SameAsSource;
        same.PresetName = Rules.SameAsSource;
        same.OutFileAppend = "_copy";
        job.RenderList.Add(same);

        job.MetadataSet.Artist = new Metadata.MetaItem("The Band", true);
        job.MetadataSet.Keywords = new Metadata.MetaItem("batch; example", false);
        if (args.Exists("mark"))
        {
            job.Watermark.DoWatermark = true;
            job.Watermark.PathToFile = args.ValueOf("mark");
            job.Watermark.GainLevel = -20;
            job.Watermark.DoLoopWatermark = true;
        }
        job.ContextMenuIconPath = "icon.ico";

        app.OutputText(BatchJobLoader.SaveToFile(job, args.ValueOf("job")) ? "saved " + args.ValueOf("job") : "not saved");
    }

    private static Preset MakePreset(ISfGenericPreset blob)
    {
        Preset p = new Preset();
        p.PresetBlob = blob;
        p.OwnerNameText = (blob.Owner is ISfGenericEffect) ? ((ISfGenericEffect)blob.Owner).Name : ((ISfRenderer)blob.Owner).Name;
        return p;
    }
}
