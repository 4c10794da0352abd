/*
 * Drives the batch Engine and the context-menu script against a HostApp and its renderer
 * inventory. Each test gets a fresh temp folder with in/sub and a ScriptHost initialized with the
 * app; Dispose terminates the host and deletes the folder. TwoEffectsTwoRenderers builds the job
 * most tests run: two effects, then an MP3 output into out with "_web" and a same-as-source output
 * beside the input with "_copy". The tests check effect order, output paths, events, which files
 * stay open, failure handling and the folder scan the script starts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BatchConverter;
using Xunit;
using ZaltaRen;
using ZaltaRen.BatchConverter;
using ZaltaRenHost;

namespace Forge.Tests
{
    /// <summary>
    /// The batch engine and the context-menu script, through the host stand-in.
    /// </summary>
    public class EngineTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder name.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "forge-engine-" + Guid.NewGuid().ToString("N"));
        private readonly HostApp m_app = new HostApp();
        private readonly ScriptHost m_host = new ScriptHost();

        public EngineTests()
        {
            Directory.CreateDirectory(Path.Combine(m_dir, "in", "sub"));
            // The host is given this app before any engine run or script in the test.
            m_host.Initialize(m_app);
        }

        public void Dispose()
        {
            m_host.Terminate();
            Directory.Delete(m_dir, true);
        }

        private string Audio(string relative)
        {
            string path = Path.Combine(m_dir, relative);
            // Writes 4000 zero bytes at a path under the test folder and returns that full path.
            File.WriteAllBytes(path, new byte[4000]);
            return path;
        }

        private Preset PresetOf(ISfGenericPreset blob, string owner)
        {
            Preset p = new Preset();
            p.PresetBlob = blob;
            p.OwnerNameText = owner;
            return p;
        }

        private BatchJob TwoEffectsTwoRenderers()
        {
            BatchJob job = new BatchJob();
            job.ProcessList.Add(PresetOf(m_app.FindEffect("Volume").GetPreset(1), "Volume"));
            job.ProcessList.Add(PresetOf(m_app.FindEffect("Normalize").GetPreset(0), "Normalize"));
            Preset mp3 = PresetOf(m_app.FindRenderer("MP3 Audio", "").GetTemplate(0), "MP3 Audio");
            mp3.OutFolder = Path.Combine(m_dir, "out");
            mp3.OutFileAppend = "_web";
            job.RenderList.Add(mp3);
            // With owner, name and folder all same-as-source, this output lands next to the input
            // with the input's extension, as a_copy.wav and b_copy.wav in the in folder show.
            job.RenderList.Add(new Preset { OwnerNameText = Rules.SameAsSource, PresetName = Rules.SameAsSource, OutFolder = Rules.SameAsSource, OutFileAppend = "_copy" });
            job.MetadataSet.Artist = new Metadata.MetaItem("Artist", true);
            return job;
        }

        [Fact]
        public void RunAppliesEffectsInOrderAndRendersEachOutput()
        {
            // Both files are opened first; only a's region passes true as its third argument, and
            // afterwards only a is still open.
            FileHost a = (FileHost)m_app.OpenFile(Audio("in/a.wav"), false, true);
            FileHost b = (FileHost)m_app.OpenFile(Audio("in/b.wav"), false, true);
            FileRegionCollection files = new FileRegionCollection { new FileRegion(b.Filename, SfAudioSelection.All, false), new FileRegion(a.Filename, SfAudioSelection.All, true) };
            Engine engine = new Engine();
            List<Engine.StatusEventArgs> status = new List<Engine.StatusEventArgs>();
            List<int> totals = new List<int>();
            double lastPercent = 0;
            engine.StatusEvent += (s, e) => status.Add(e);
            // Each TotalEvent is packed as index * 10 + total, so 12 and 22 mean indexes 1 and 2,
            // each out of 2 files.
            engine.TotalEvent += (s, e) => totals.Add(e.index * 10 + e.total);
            engine.ProgressEvent += (s, e) => lastPercent = e.dPercentDone;

            Assert.Equal(SfStatus.Success, engine.Run(TwoEffectsTwoRenderers(), files));

            // Only the DoEffect steps recorded on a are kept, and they follow the job's
            // ProcessList order.
            Assert.Equal(new[] { "DoEffect Volume: [Sys] +3 dB", "DoEffect Normalize: [Sys] Normalize to -0.1 dB" }, a.Steps.Where(s => s.StartsWith("DoEffect")));
            Assert.True(File.Exists(Path.Combine(m_dir, "out", "a_web.mp3")));
            Assert.True(File.Exists(Path.Combine(m_dir, "out", "b_web.mp3")));
            Assert.True(File.Exists(Path.Combine(m_dir, "in", "a_copy.wav")));
            Assert.True(File.Exists(Path.Combine(m_dir, "in", "b_copy.wav")));
            Assert.Equal("Artist", a.Summary.Artist);
            // a stays open, b is closed.
            Assert.Same(a, m_app.FindFile(a.Filename));
            Assert.Null(m_app.FindFile(b.Filename));
            Assert.Equal(new[] { 12, 22 }, totals);
            Assert.Equal(100, lastPercent);
            Assert.All(status, e => Assert.Equal("OK", e.Status));
            // Each of the two files yields six status events, plus one more.
            Assert.Equal(2 * 6 + 1, status.Count);
            // The status event for b's MP3 save carries the rendered path in Output.
            Assert.Equal(Path.Combine(m_dir, "out", "b_web.mp3"), status.Single(e => e.Filename == "b.wav" && e.Step.StartsWith("Saving... MP3")).Output);
        }

        [Fact]
        public void MissingFileFailsAndTheNextFileIsStillDone()
        {
            string b = Audio("in/b.wav");
            // The first region names a file that does not exist: Run returns Fail, yet b is still
            // rendered, and the single non-OK event names the missing file as both Filename and
            // Step.
            FileRegionCollection files = new FileRegionCollection { new FileRegion(Path.Combine(m_dir, "in", "gone.wav"), SfAudioSelection.All, false), new FileRegion(b, SfAudioSelection.All, false) };
            Engine engine = new Engine();
            List<Engine.StatusEventArgs> status = new List<Engine.StatusEventArgs>();
            engine.StatusEvent += (s, e) => status.Add(e);

            Assert.Equal(SfStatus.Fail, engine.Run(TwoEffectsTwoRenderers(), files));

            Engine.StatusEventArgs failed = status.Single(e => e.Status != "OK");
            Assert.Equal("gone.wav", failed.Filename);
            Assert.Equal("gone.wav", failed.Step);
            Assert.StartsWith("Unable to open file. Error: ", failed.Status);
            Assert.True(File.Exists(Path.Combine(m_dir, "out", "b_web.mp3")));
        }

        [Fact]
        public void FolderRunNeedsNoInstrumentRenderer()
        {
            Audio("in/a.wav");
            // Inventory.Renderers is shared static state, so the instrument renderer taken out
            // here is put back in finally even if the run fails.
            ISfRenderer dls = Inventory.Renderers.Single(r => r.IsInstrument);
            Inventory.Renderers.Remove(dls);
            try
            {
                // IsFolder makes the region a folder to scan, and the run succeeds with no
                // instrument renderer present.
                FileRegionCollection files = new FileRegionCollection { new FileRegion(Path.Combine(m_dir, "in"), SfAudioSelection.All, false) { IsFolder = true } };
                Assert.Equal(SfStatus.Success, new Engine().Run(TwoEffectsTwoRenderers(), files));
                Assert.True(File.Exists(Path.Combine(m_dir, "out", "a_web.mp3")));
            }
            finally
            {
                Inventory.Renderers.Add(dls);
            }
        }

        [Fact]
        public void OutputPathFollowsGlobalOrPresetSettings()
        {
            string source = Path.Combine(m_dir, "in", "sub", "x.wav");
            string root = Path.Combine(m_dir, "in");
            Preset preset = new Preset { OutFolder = "/p", OutFileAppend = "_p", OutPreserveSubfolders = true };
            ExportInfo export = new ExportInfo { GlobalExportFolder = "/g", GlobalFileAppend = "_g" };

            // Per preset, with the subfolder kept for a file found in a folder, not for a single file.
            Assert.Equal(Path.Combine("/p", "sub", "x_p.mp3"), Engine.OutputPath(export, preset, source, root, ".mp3"));
            // A null root means a single file, so no subfolder is kept.
            Assert.Equal(Path.Combine("/p", "x_p.mp3"), Engine.OutputPath(export, preset, source, null, ".mp3"));
            preset.OutFolder = Rules.SameAsSource;
            preset.OutFileAppend = Rules.SameAsSource;
            // Same-as-source folder and suffix give the source's folder and plain name, with the
            // extension argument as the new extension.
            Assert.Equal(Path.Combine(m_dir, "in", "sub", "x.wav"), Engine.OutputPath(export, preset, source, root, ".wav"));
            preset.OutFolder = "";
            preset.OutFileAppend = null;
            // An empty folder and a null suffix give the same result as same-as-source.
            Assert.Equal(Path.Combine(m_dir, "in", "sub", "x.flac"), Engine.OutputPath(export, preset, source, root, ".flac"));

            // Global settings win over the preset's.
            export.UseGlobalExportSettings = true;
            // The source folder is still used here, since GlobalExportFolderSameAsSource has not
            // been cleared, but the global suffix applies.
            Assert.Equal(Path.Combine(m_dir, "in", "sub", "x_g.mp3"), Engine.OutputPath(export, preset, source, root, ".mp3"));
            export.GlobalExportFolderSameAsSource = false;
            // With the global folder in use and PreserveSubFolders off, sub is dropped; turning it
            // on puts it back.
            Assert.Equal(Path.Combine("/g", "x_g.mp3"), Engine.OutputPath(export, preset, source, root, ".mp3"));
            export.PreserveSubFolders = true;
            Assert.Equal(Path.Combine("/g", "sub", "x_g.mp3"), Engine.OutputPath(export, preset, source, root, ".mp3"));
        }

        [Fact]
        public void ContextMenuScriptRunsTheJobOnAFolderWithAmpersand()
        {
            string folder = Path.Combine(m_dir, "Simon & Garfunkel");
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            Audio("Simon & Garfunkel/a.wav");
            Audio("Simon & Garfunkel/sub/b.mp3");
            Audio("Simon & Garfunkel/notes.txt");
            string jobFile = Path.Combine(m_dir, "Job.bj");
            Assert.True(BatchJobLoader.SaveToFile(TwoEffectsTwoRenderers(), jobFile));
            // The script is found in IAScripts next to the assembly that holds Engine.
            string script = Path.Combine(Path.GetDirectoryName(typeof(Engine).Assembly.Location), "IAScripts", "RunBatchJobDir.cs");

            // The command line as JobManager.writeRegKeys writes it, with the clicked folder for %1%.
            m_host.RunScriptFile(script, "fileordir=" + folder + " & bj_file=" + jobFile, false);

            // The folder name holds an ampersand, the same character that separates the script's
            // arguments, yet no error is logged. notes.txt gets no output, sub/b.mp3 renders to
            // out without its subfolder and is copied in place, and no file is left open.
            Assert.Empty(m_app.Errors);
            Assert.True(File.Exists(Path.Combine(m_dir, "out", "a_web.mp3")));
            Assert.True(File.Exists(Path.Combine(m_dir, "out", "b_web.mp3")));
            Assert.True(File.Exists(Path.Combine(folder, "sub", "b_copy.mp3")));
            Assert.False(File.Exists(Path.Combine(m_dir, "out", "notes_web.mp3")));
            Assert.Empty(m_app.Files);
            Assert.Contains(m_app.Output, line => line.Contains("b.mp3 | Updating metadata... b.mp3 | OK"));
        }
    }
}
