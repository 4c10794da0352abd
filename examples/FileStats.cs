// An example script: prints the format and length of each open file, and a gain from the
// script's arguments as a ratio.
using System;
using System.IO;
using ZaltaRen;

public class EntryPoint
{
    public void FromZaltaRen(IScriptableApp app, ScriptArgs args)
    {
        double gain = args.AsDouble("gain", 0.0);
        app.OutputText(Script.Name + " with arguments: " + Script.RawArgs);
        foreach (ISfFileHost file in app.Files)
        {
            app.OutputText(String.Format("{0}: {1} channels, {2} Hz, {3:0.000} s; {4} = ratio {5:0.000}",
                Path.GetFileName(file.Filename), file.Channels, file.SampleRate,
                file.PositionToSeconds(file.Length), SfHelpers.dBToString(gain), SfHelpers.dBToRatio(gain)));
        }
    }
}
