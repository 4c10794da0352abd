/*
 * Exercises JobManager, the static layer between a job's BatchJob and the row models a job is
 * edited through, using the HostApp inventory. JobManager keeps its state in statics, so the
 * constructor and Dispose both call ResetEverything, and each test calls Init to choose normal or
 * export mode before InitJobManager. Edits to effect and output rows are checked against the job's
 * ProcessList and RenderList, which stay in step with the grid rows plus one trailing blank row.
 * Loading a saved job fills the model in either mode, and in export mode the Finalize calls turn
 * the four processing slots into ProcessList steps.
 */
using System;
using System.IO;
using System.Linq;
using BatchConverter;
using Xunit;
using ZaltaRen;
using ZaltaRenHost;

namespace Forge.Tests
{
    /// <summary>
    /// The job editing rules that the two WPF dialogs rest on, with the host stand-in's inventory.
    /// </summary>
    public class JobManagerTests : IDisposable
    {
        private readonly HostApp m_app = new HostApp();
        private readonly ScriptHost m_host = new ScriptHost();
        /// <summary>
        /// A unique temp path for SavedJob's file, deleted in Dispose.
        /// </summary>
        private readonly string m_job = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bj");

        public JobManagerTests()
        {
            m_host.Initialize(m_app);
            // Clears JobManager's static state so nothing carries over between tests.
            JobManager.ResetEverything();
        }

        public void Dispose()
        {
            JobManager.ResetEverything();
            m_host.Terminate();
            File.Delete(m_job);
        }

        private void Init(bool exportMode)
        {
            // The mode is set before InitJobManager; export mode changes where a loaded job's
            // effects go.
            JobManager.IsExportMode = exportMode;
            JobManager.InitJobManager(m_app);
        }

        private static EffectModel Available(string name)
        {
            // Single fails the test if the name is missing or listed twice among the available
            // effects.
            return JobManager.AllAvailableEffects.Single(e => e.Name == name);
        }

        private Preset PresetOf(ISfGenericPreset blob, string owner)
        {
            return new Preset { PresetBlob = blob, OwnerNameText = owner };
        }

        private string[] ProcessOwners()
        {
            return JobManager.CurrentJobModel.SfJob.ProcessList.Cast<Preset>().Select(p => p.OwnerNameText).ToArray();
        }

        private string[] GridNames()
        {
            // Includes the trailing blank row, whose Name is empty.
            return JobManager.CurrentJobModel.Effects.Select(e => e.Name).ToArray();
        }

        [Fact]
        public void InitFiltersEffectsAndSortsRenderers()
        {
            Init(false);

            // Five effects are offered in this order, and the fifth is the very object at the
            // app's index 4; renderers start with Same as Source and the rest follow by name.
            Assert.Equal(new[] { "Normalize", "Volume", "Export Size", "Bitdepth converter", "Bit-Depth Converter" },
                JobManager.AllAvailableSfEffects.Cast<ISfGenericEffect>().Select(e => e.Name));
            Assert.Same(m_app.Effects[4], JobManager.AllAvailableSfEffects[4]);
            Assert.Equal(new[] { "Same as Source", "AIFF", "DLS Instrument", "FLAC Audio", "MP3 Audio", "Wave (Microsoft)" },
                JobManager.AllAvailableRenderers.Select(r => r.Name));
            // A new job starts with the "Same As Source" output.
            Assert.Equal("Same as Source", JobManager.CurrentJobModel.Renderers.Single().Name);
            Assert.Equal(Rules.SameAsSource, JobManager.CurrentJobModel.SfJob.RenderList[0].OwnerNameText);
        }

        [Fact]
        public void EffectChainEditsKeepProcessListAndGridInStep()
        {
            Init(false);
            // AddEmptyEffect appends a blank row; ChangeEffect on that row gives it an effect and
            // adds a matching ProcessList entry, while the blank row itself never reaches the job.
            JobManager.AddEmptyEffect();
            JobModel model = JobManager.CurrentJobModel;

            JobManager.ChangeEffect(model.Effects[0], Available("Volume"));
            JobManager.AddEmptyEffect();
            JobManager.ChangeEffect(model.Effects[1], Available("Normalize"));
            JobManager.AddEmptyEffect();
            Assert.Equal(new[] { "Volume", "Normalize", "" }, GridNames());
            Assert.Equal(new[] { "Volume", "Normalize" }, ProcessOwners());
            // A newly chosen effect starts with a preset already selected, here "[Sys] -6 dB" for
            // Volume.
            Assert.Equal("[Sys] -6 dB", model.Effects[0].SelectedPreset.Name);

            // Setting a preset updates both the job entry's PresetName and the row's
            // SelectedPreset.
            JobManager.SetPresetForEffect(model.Effects[0], m_app.FindEffect("Volume").GetPreset(1));
            Assert.Equal("[Sys] +3 dB", model.SfJob.ProcessList[0].PresetName);
            Assert.Equal("[Sys] +3 dB", model.Effects[0].SelectedPreset.Name);

            // A preset the effect's list does not have is added to it.
            JobManager.SetPresetForEffect(model.Effects[1], new SfGenericPreset("Custom", m_app.FindEffect("Normalize")));
            Assert.Equal("Custom", model.Effects[1].SelectedPreset.Name);
            Assert.Equal("Custom", model.SfJob.ProcessList[1].PresetName);

            // Moves act on the grid and ProcessList together, so both read Normalize, Volume
            // afterwards.
            JobManager.EffectMoveDown(model.Effects[0]);
            Assert.Equal(new[] { "Normalize", "Volume", "" }, GridNames());
            Assert.Equal(new[] { "Normalize", "Volume" }, ProcessOwners());
            // The last effect does not move below the blank row, nor the first above the top.
            JobManager.EffectMoveDown(model.Effects[1]);
            JobManager.EffectMoveUp(model.Effects[0]);
            Assert.Equal(new[] { "Normalize", "Volume" }, ProcessOwners());
            // The CanMove checks agree with the no-op moves just made: the first row cannot go up
            // and the last filled row cannot go down past the blank row.
            Assert.False(JobManager.EffectCanMoveUp(model.Effects[0]));
            Assert.False(JobManager.EffectCanMoveDown(model.Effects[1]));
            JobManager.EffectMoveUp(model.Effects[1]);
            Assert.Equal(new[] { "Volume", "Normalize", "" }, GridNames());
            Assert.Equal(new[] { "Volume", "Normalize" }, ProcessOwners());

            // Changing the effect of a filled row replaces its job entry in place rather than
            // adding one.
            JobManager.ChangeEffect(model.Effects[0], Available("Export Size"));
            Assert.Equal(new[] { "Export Size", "Normalize", "" }, GridNames());
            Assert.Equal(new[] { "Export Size", "Normalize" }, ProcessOwners());

            JobManager.DeleteEffect(model.Effects[0]);
            Assert.Equal(new[] { "Normalize", "" }, GridNames());
            Assert.Equal(new[] { "Normalize" }, ProcessOwners());
            // Deleting renumbers the remaining entries, so Normalize now has Ordinal 0.
            Assert.Equal(0, model.SfJob.ProcessList[0].Ordinal);

            // The same effect twice: each row acts on its own entry of the job.
            JobManager.ChangeEffect(model.Effects[1], Available("Volume"));
            JobManager.AddEmptyEffect();
            JobManager.ChangeEffect(model.Effects[2], Available("Normalize"));
            JobManager.AddEmptyEffect();
            // Trace: the grid is Normalize (Custom), Volume, Normalize (Third), blank; moving row
            // 2 up gives Normalize, Normalize (Third), Volume. Deleting row 1 then removes the
            // Third entry, not the first Normalize, so rows map to job entries by position, not by
            // effect.
            JobManager.SetPresetForEffect(model.Effects[2], new SfGenericPreset("Third", m_app.FindEffect("Normalize")));
            JobManager.EffectMoveUp(model.Effects[2]);
            Assert.Equal(new[] { "Normalize", "Normalize", "Volume", "" }, GridNames());
            Assert.Equal(new[] { "Normalize", "Normalize", "Volume" }, ProcessOwners());
            Assert.Equal("Third", model.SfJob.ProcessList[1].PresetName);
            JobManager.DeleteEffect(model.Effects[1]);
            Assert.Equal(new[] { "Normalize", "Volume" }, ProcessOwners());
            Assert.Equal("Custom", model.SfJob.ProcessList[0].PresetName);

            // Deleting the blank row leaves the grid with a blank row to add an effect.
            JobManager.DeleteEffect(model.Effects[2]);
            Assert.Equal(new[] { "Normalize", "Volume", "" }, GridNames());
        }

        /// <summary>
        /// Saves a job with two effects, an MP3 output with ID 7, folder and suffix, a
        /// same-as-source output with ID 8 and "_copy", a forced Title, watermark gain -18 and a
        /// global folder and suffix, then returns it.
        /// </summary>
        private BatchJob SavedJob()
        {
            BatchJob job = new BatchJob();
            job.ProcessList.Add(PresetOf(m_app.FindEffect("Normalize").GetPreset(1), "Normalize"));
            job.ProcessList.Add(PresetOf(m_app.FindEffect("Export Size").GetPreset(1), "Export Size"));
            Preset mp3 = PresetOf(m_app.FindRenderer("MP3 Audio", "").GetTemplate(1), "MP3 Audio");
            mp3.OutFolder = "/out";
            mp3.OutFileAppend = "_web";
            mp3.ID = 7;
            job.RenderList.Add(mp3);
            job.RenderList.Add(new Preset { OwnerNameText = Rules.SameAsSource, PresetName = Rules.SameAsSource, ID = 8, OutFileAppend = "_copy" });
            job.MetadataSet.Title = new Metadata.MetaItem("Title", true);
            job.Watermark.GainLevel = -18;
            job.Export.GlobalExportFolderSameAsSource = false;
            job.Export.GlobalExportFolder = "/global";
            job.Export.GlobalFileAppend = "_all";
            Assert.True(BatchJobLoader.SaveToFile(job, m_job));
            return job;
        }

        [Fact]
        public void NewJobSelectedFillsTheJobModel()
        {
            SavedJob();
            Init(false);

            // Loading rebuilds both grids from the file with a blank row after each, copies each
            // output's ID, folder and suffix into its row's Export, and the job's global folder
            // and suffix into model.Export.
            JobManager.NewJobSelected(m_job);

            JobModel model = JobManager.CurrentJobModel;
            Assert.Equal(new[] { "Normalize", "Export Size", "" }, GridNames());
            Assert.Equal("[Sys] Normalize RMS to -16 dB", model.Effects[0].SelectedPreset.Name);
            Assert.Equal(new[] { "MP3 Audio", "Same as Source", "" }, model.Renderers.Select(r => r.Name));
            Assert.Equal("128 Kbps, CD Quality Audio", model.Renderers[0].SelectedPreset.Name);
            Assert.Equal(7, model.Renderers[0].ID);
            Assert.Equal("/out", model.Renderers[0].Export.OutFolder);
            Assert.Equal("_web", model.Renderers[0].Export.OutNameAppend);
            Assert.Equal("Title", model.Metadata.Title);
            Assert.Equal(-18, model.WatermarkGain);
            Assert.Equal("/global", model.Export.OutFolder);
            Assert.Equal("_all", model.Export.OutNameAppend);
            // Outside export mode Normalize stays a grid row, so the normalize slot is left
            // inactive.
            Assert.False(model.ExportProcessing.IsNormActive);

            // New output ids differ within one millisecond and from the same time on other days.
            Assert.NotEqual(IDGenerator.GenerateNewId(), IDGenerator.GenerateNewId());
            Assert.True(IDGenerator.GenerateNewId() > DateTime.Today.Ticks / 1000);

            // After a reset the watermark settings reach the new job.
            model.DoWatermark = true;
            // Reset replaces the job, and a DoWatermark set afterwards has to reach the new job's
            // Watermark rather than the old one.
            model.Reset();
            model.DoWatermark = true;
            Assert.True(model.SfJob.Watermark.DoWatermark);
        }

        [Fact]
        public void OutputRowsOfALoadedJobKeepTheirSettingsAndDelete()
        {
            SavedJob();
            Init(false);
            JobManager.NewJobSelected(m_job);
            JobModel model = JobManager.CurrentJobModel;

            // The Same as Source output's own suffix is shown on its row.
            Assert.False(model.Renderers[1].Export.OutNameSameAsSource);
            Assert.Equal("_copy", model.Renderers[1].Export.OutNameAppend);

            // A template from Edit... that is not in the row's list keeps the row's folder and suffix.
            JobManager.SetPresetForRenderer(model.Renderers[0], new SfGenericPreset { Name = "Custom", Owner = m_app.FindRenderer("MP3 Audio", "") });
            Preset custom = model.SfJob.RenderList[0];
            // ID is compared as 7L because Preset.ID is a long; the custom template's name is
            // taken while ID, folder and suffix stay.
            Assert.Equal(new object[] { "Custom", 7L, "/out", "_web" }, new object[] { custom.PresetName, custom.ID, custom.OutFolder, custom.OutFileAppend });

            // Deleting the same-as-source output removes its RenderList entry and its row;
            // deleting the blank row next does nothing; deleting the last output leaves RenderList
            // empty.
            JobManager.DeleteRenderer(model.Renderers[1]);
            Assert.Equal(new[] { "MP3 Audio" }, model.SfJob.RenderList.Cast<Preset>().Select(p => p.OwnerNameText));
            Assert.Equal(new[] { "MP3 Audio", "" }, model.Renderers.Select(r => r.Name));
            JobManager.DeleteRenderer(model.Renderers[1]);
            Assert.Equal(new[] { "MP3 Audio", "" }, model.Renderers.Select(r => r.Name));
            JobManager.DeleteRenderer(model.Renderers[0]);
            Assert.Empty(model.SfJob.RenderList);

            // Same as source naming clears the job's suffix, and turning it off puts it back.
            model.Export.OutNameSameAsSource = true;
            // The earlier suffix "_all" is held while same-as-source naming is on and restored
            // when it goes off.
            Assert.Equal("", model.SfJob.Export.GlobalFileAppend);
            model.Export.OutNameSameAsSource = false;
            Assert.Equal("_all", model.SfJob.Export.GlobalFileAppend);
        }

        [Fact]
        public void NewJobSelectedInExportModeFillsTheProcessingSlots()
        {
            SavedJob();
            Init(true);

            // In export mode the saved effects fill processing slots instead of rows: Normalize
            // becomes the normalize slot and Export Size the resample slot, dither stays off with
            // no bit-depth step, and the effect grid is left with no rows at all.
            JobManager.NewJobSelected(m_job);

            ExportProcessingModel processing = JobManager.CurrentJobModel.ExportProcessing;
            Assert.True(processing.IsNormActive);
            Assert.Equal("[Sys] Normalize RMS to -16 dB", processing.NormalizeEffect.SelectedPreset.Name);
            Assert.True(processing.IsResampleActive);
            Assert.Equal("[Sys] 48,000 Hz", processing.ResampleEffect.SelectedPreset.Name);
            Assert.False(processing.IsDitherActive);
            Assert.Empty(JobManager.CurrentJobModel.Effects);
        }

        [Fact]
        public void JobTreeListsOnlyJobsAtEveryDepth()
        {
            string root = Path.Combine(Path.GetTempPath(), "forge-tree-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "sub"));
            foreach (string name in new[] { "Job.bj", "notes.txt", "sub/Inner.BJ", "sub/desktop.ini" })
                File.WriteAllText(Path.Combine(root, name), "");
            try
            {
                // As the Action designer's jobs tree sets it up.
                DirectoryTreeModel tree = new DirectoryTreeModel(root);
                // GetFileTypeFilter(".bj") matches Inner.BJ as well, so the extension check
                // ignores case; notes.txt and desktop.ini are left out at both depths.
                tree.SetFilters(DirectoryTreeModel.GetFileTypeFilter(".bj"), null);
                tree.Update();

                Assert.Equal(new[] { "Job.bj" }, tree.RootDirectory.Files.Select(f => Path.GetFileName(f.FilePath)));
                Assert.Equal(new[] { "Inner.BJ" }, tree.RootDirectory.Subfolders.Single().Files.Select(f => Path.GetFileName(f.FilePath)));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void FinalizeAddsReplacesAndRemovesEachProcessingStep()
        {
            Init(true);
            JobModel model = JobManager.CurrentJobModel;
            ExportProcessingModel processing = model.ExportProcessing;
            // After SetEffects, the limiter slot is replaced by hand with an effect of id 99 and
            // IsVST set, and each slot gets its first preset, adding preset 0 of its effect when
            // its list is empty.
            processing.SetEffects();
            processing.LimiterEffect = new EffectModel(new Effect(99, "cFX_Limiter_x64\t(VST3, 64 Bit)", "[Sys] Default") { IsVST = true });
            foreach (EffectModel effect in new[] { processing.NormalizeEffect, processing.LimiterEffect, processing.ResampleEffect, processing.DitherEffect })
            {
                if (effect.Presets.Count == 0)
                    effect.Presets.Add(new PresetModel(effect.SfEffect.GetPreset(0)));
                effect.SelectedPreset = effect.Presets[0];
            }
            processing.IsNormActive = processing.IsLimiterActive = processing.IsResampleActive = processing.IsDitherActive = true;

            // Each pass runs the four Finalize calls in this order, and the ProcessList order seen
            // below matches it.
            Action finalizeAll = () =>
            {
                JobManager.FinalizeNormalization();
                JobManager.FinalizeLimiter();
                JobManager.FinalizeResample();
                JobManager.FinalizeBitDepthConversion();
            };
            finalizeAll();
            Assert.Equal(new[] { "Normalize", "cFX_Limiter_x64\t(VST3, 64 Bit)", "Export Size", "Bitdepth converter" }, ProcessOwners());

            processing.NormalizeEffect.SelectedPreset = processing.NormalizeEffect.Presets[1];
            processing.DitherEffect.SelectedPreset = processing.DitherEffect.Presets[1];
            // A second pass with other presets selected keeps four steps and updates the normalize
            // and bit-depth entries in place.
            finalizeAll();
            Assert.Equal(4, model.SfJob.ProcessList.Count);
            Assert.Equal("[Sys] Normalize RMS to -16 dB", model.SfJob.ProcessList[0].PresetName);
            Assert.Equal("[Sys] 24 bit", model.SfJob.ProcessList[3].PresetName);

            processing.IsLimiterActive = false;
            processing.IsDitherActive = false;
            // With limiter and dither inactive, the third pass removes their steps and leaves the
            // other two.
            finalizeAll();
            Assert.Equal(new[] { "Normalize", "Export Size" }, ProcessOwners());
        }
    }
}
