/*
 * Exercises the job layer without any UI: a BatchJob is saved with BatchJobLoader and read back
 * field by field, and a copy is cleared to show it does not share settings with its source.
 * Metadata's keyword merge and summary application are traced on small inputs. TaskList is checked
 * for moves, removal and the Ordinal each preset carries, and for ReorderRenderers sending the
 * plain same-as-source output to the end. Only the round-trip test touches disk, through a temp
 * file it deletes afterwards.
 */
using System;
using System.IO;
using System.Linq;
using BatchConverter;
using Xunit;
using ZaltaRen;

namespace Forge.Tests
{
    /// <summary>
    /// The non-UI core of Forge.Batch: jobs on disk, metadata and the task lists.
    /// </summary>
    public class BatchJobTests
    {
        /// <summary>
        /// Gives each preset an owner, a name and a three-byte blob, so a round trip can be checked
        /// byte for byte.
        /// </summary>
        private static Preset MakePreset(string owner, string name)
        {
            Preset p = new Preset();
            p.OwnerNameText = owner;
            p.PresetName = name;
            p.PresetData = new byte[] { 1, 2, 3 };
            return p;
        }

        [Fact]
        public void JobSurvivesSaveAndLoad()
        {
            BatchJob job = new BatchJob();
            job.ProcessList.Add(MakePreset("Normalize", "[Sys] Normalize to -0.1 dB"));
            job.ProcessList.Add(MakePreset("Volume", "[Sys] -6 dB"));
            Preset render = MakePreset("Wave (Microsoft)", "44,100 Hz, 16 Bit, Stereo, PCM");
            render.OutFolder = "/out";
            render.OutFileAppend = "_x";
            render.OutPreserveSubfolders = true;
            render.ID = 42;
            job.RenderList.Add(render);
            // An output with no preset blob saves too.
            job.RenderList.Add(new Preset { OwnerNameText = Rules.SameAsSource });
            job.MetadataSet.Title = new Metadata.MetaItem("Title", true);
            job.MetadataSet.Keywords = new Metadata.MetaItem("a; b", false);
            job.ContextMenuIconPath = "icon.png";
            job.Watermark.DoWatermark = true;
            job.Watermark.GainLevel = -12;
            job.Export.GlobalFileAppend = "_g";

            // A fresh GUID name keeps this file apart from any other run in the same temp folder.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bj");
            try
            {
                Assert.True(BatchJobLoader.SaveToFile(job, path));
                // A successful save also clears HasChanged.
                Assert.False(job.HasChanged);
                BatchJob loaded = BatchJobLoader.LoadFromFile(path);

                Assert.Equal(path, loaded.Filename);
                Assert.Equal(new[] { "Normalize", "Volume" }, loaded.ProcessList.Cast<Preset>().Select(p => p.OwnerNameText));
                Assert.Equal("[Sys] -6 dB", loaded.ProcessList[1].PresetName);
                Assert.Equal(new byte[] { 1, 2, 3 }, loaded.ProcessList[0].PresetData);
                Preset r = loaded.RenderList[0];
                Assert.Equal("/out", r.OutFolder);
                Assert.Equal("_x", r.OutFileAppend);
                Assert.True(r.OutPreserveSubfolders);
                Assert.Equal(42, r.ID);
                Assert.Equal(Rules.SameAsSource, loaded.RenderList[1].OwnerNameText);
                Assert.Equal("Title", loaded.MetadataSet.Title.Text);
                Assert.True(loaded.MetadataSet.Title.Force);
                Assert.False(loaded.MetadataSet.Keywords.Force);
                // Artist was never set, so it comes back as null rather than as an empty item.
                Assert.Null(loaded.MetadataSet.Artist);
                Assert.Equal("icon.png", loaded.ContextMenuIconPath);
                Assert.True(loaded.Watermark.DoWatermark);
                Assert.Equal(-12, loaded.Watermark.GainLevel);
                Assert.Equal("_g", loaded.Export.GlobalFileAppend);
                Assert.False(loaded.HasChanged);

                // A read-only target is left alone.
                File.SetAttributes(path, FileAttributes.ReadOnly);
                // Saving over a read-only file returns false instead of throwing, and the reload
                // below still finds the two effects written first.
                Assert.False(BatchJobLoader.SaveToFile(new BatchJob(), path));
                File.SetAttributes(path, FileAttributes.Normal);
                Assert.Equal(2, BatchJobLoader.LoadFromFile(path).ProcessList.Count);
            }
            finally
            {
                // The attribute is reset here as well because File.Delete fails on a read-only
                // file if an assert above threw before the first reset.
                File.SetAttributes(path, FileAttributes.Normal);
                File.Delete(path);
            }
        }

        [Fact]
        public void CopiedJobHasItsOwnSettings()
        {
            BatchJob job = new BatchJob();
            job.ContextMenuIconPath = "icon.ico";
            job.Watermark.DoWatermark = true;
            job.Export.GlobalFileAppend = "_g";
            // After Clear on the copy, the source keeps its watermark and suffix, so the copy
            // holds its own Watermark and Export; the icon path survives Clear.
            BatchJob copy = new BatchJob(job);

            copy.Clear();

            Assert.True(job.Watermark.DoWatermark);
            Assert.Equal("_g", job.Export.GlobalFileAppend);
            Assert.Equal("icon.ico", copy.ContextMenuIconPath);
        }

        [Fact]
        public void MergeKeywordsSortsAndDropsDuplicates()
        {
            // Both lists are split on ';' and trimmed, duplicates are dropped and the rest sorted:
            // "b;a" and "a; c" give a, b, c joined with "; ". When no non-blank entry remains the
            // result is null.
            Assert.Equal("a; b; c", Metadata.MergeKeywords("b;a", "a; c"));
            Assert.Equal("x", Metadata.MergeKeywords("x", null));
            Assert.Equal("y", Metadata.MergeKeywords("", "y"));
            Assert.Null(Metadata.MergeKeywords("", ""));
            Assert.Null(Metadata.MergeKeywords(";", " ; "));
        }

        [Fact]
        public void SummaryInfoAppliesForcedEmptyAndMergedItems()
        {
            SfSummaryInfo file = new SfSummaryInfo();
            file.Title = "Old title";
            file.Artist = "Old artist";
            file.Keywords = "b;a";
            file.Comments = "remove me";

            Metadata meta = new Metadata();
            meta.Title = new Metadata.MetaItem("New title", true);
            meta.Artist = new Metadata.MetaItem("Other artist", false);
            meta.Album = new Metadata.MetaItem("Album", false);
            meta.Keywords = new Metadata.MetaItem("c; a", false);
            meta.Comments = new Metadata.MetaItem("", true);
            meta.Genre = new Metadata.MetaItem("", false);

            // A forced item overwrites (Title), an unforced one only fills an empty field (Album
            // set, Artist kept), Keywords merge to "a; b; c", and a forced empty item clears
            // Comments to null while the unforced empty Genre stays null; those four changes give
            // ChangeCount 4.
            SfSummaryInfo result = meta.GetSummaryInfo(file);

            Assert.Equal("New title", result.Title);
            Assert.Equal("Old artist", result.Artist);
            Assert.Equal("Album", result.Album);
            Assert.Equal("a; b; c", result.Keywords);
            Assert.Null(result.Comments);
            Assert.Null(result.Genre);
            Assert.Equal(4, meta.ChangeCount);
            // The file's own summary is not touched.
            Assert.Equal("Old title", file.Title);
        }

        [Fact]
        public void TaskListKeepsOrdinalsInStep()
        {
            TaskList list = new TaskList();
            Preset a = MakePreset("A", "a"), b = MakePreset("B", "b"), c = MakePreset("C", "c");
            list.Add(a);
            list.Add(b);
            list.Add(c);

            // From [a, b, c], moving c up gives [a, c, b]; moving the first up or the last down
            // changes nothing, and every move rewrites Ordinal to match the position.
            list.MoveUp(c);
            Assert.Equal(new[] { a, c, b }, list.Cast<Preset>());
            Assert.Equal(new[] { 0, 1, 2 }, list.Cast<Preset>().Select(p => p.Ordinal));
            list.MoveUp(a);
            list.MoveDown(b);
            Assert.Equal(new[] { a, c, b }, list.Cast<Preset>());
            list.MoveDown(a);
            Assert.Equal(new[] { c, a, b }, list.Cast<Preset>());
            Assert.Equal(new[] { 0, 1, 2 }, list.Cast<Preset>().Select(p => p.Ordinal));

            // RemoveAt returns the item before the removed one, or the new first item when the
            // first is removed, and null once the list is empty; the survivors' ordinals close the
            // gap.
            Assert.Same(c, list.RemoveAt(a));
            Assert.Equal(1, b.Ordinal);
            Assert.Same(b, list.RemoveAt(c));
            Assert.Equal(0, b.Ordinal);
            Assert.Null(list.RemoveAt(b));
        }

        [Fact]
        public void ReorderRenderersMovesPlainSameAsSourceLast()
        {
            string same = Rules.SameAsSource;
            // Only a same-as-source output whose folder and suffix are also same-as-source counts
            // as plain; custom differs in its suffix and keeps its place ahead of wave.
            Preset plain = new Preset { OwnerNameText = same, OutFileAppend = same, OutFolder = same };
            Preset custom = new Preset { OwnerNameText = same, OutFileAppend = "_x", OutFolder = same };
            Preset wave = new Preset { OwnerNameText = "Wave (Microsoft)" };
            TaskList list = new TaskList();
            list.Add(plain);
            list.Add(custom);
            list.Add(wave);
            // HasChanged is cleared after the adds so the check below sees only the reorder.
            list.HasChanged = false;

            list.ReorderRenderers();

            Assert.Equal(new[] { custom, wave, plain }, list.Cast<Preset>());
            Assert.True(list.HasChanged);
        }
    }
}
