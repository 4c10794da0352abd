using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using ZaltaRen;
using Microsoft.Win32;

namespace BatchConverter
{
    public static class JobManager
    {
        public static JobModel CurrentJobModel { get; set; }

        public static ArrayList AllAvailableSfEffects { get; set; }
        private static ArrayList excludedNames = new ArrayList();     // list of plugins the user wants to exclude from list

        public static ArrayList AllAvailableSfRenderers { get; set; }
        public static ObservableCollection<EffectModel> AllAvailableEffects { get; private set; }
        public static ObservableCollection<RendererModel> AllAvailableRenderers { get; private set; }

        public static bool addToCM { get; private set; }      // to prevent BBJ from adding jobs to context menu
        public static List<string> fileFormats = new List<string>();
        public static bool IsExportMode { get; set; } = true;        // determines if this is a signal flow process job

        // upgraded from v2.3.13:  for Context Menu method
        public static DirectoryTreeModel fileTree;
        public static string rootDir;


        static JobManager()
        {
            AllAvailableSfEffects = new ArrayList();
            AllAvailableSfRenderers = new ArrayList();

            AllAvailableRenderers = new ObservableCollection<RendererModel>();
            AllAvailableEffects = new ObservableCollection<EffectModel>();
        }

        public static void InitJobManager(IScriptableApp forge)
        {
            // check to see if this method has already been performed
            if (AllAvailableSfEffects.Count > 0 || AllAvailableSfRenderers.Count > 0) return;

            // SPECIAL-CASE EXCLUDED NAMES:  EXCLUDE THESE PLUGINS WITH MORE THAN ONE UNIQUE PRESET LIST
            excludedNames.Add("SpectraLayers Pro");
            excludedNames.Add("Resample 2");
            excludedNames.Add("Loudness Log");
            excludedNames.Add("Mute");

            // Loop through effects and add to list
            bool bitDepthConverterAdded = false;  // hack to add one bit depth converter (this prevents 32f which otherwise wouldn't be available)
            foreach (ISfGenericEffect fx in forge.Effects)
            {
                if (fx.Name == "Bit-Depth Converter")
                {
                    if (!bitDepthConverterAdded)
                    {
                        bitDepthConverterAdded = true;
                        AllAvailableSfEffects.Add(fx);
                    }
                }
                else if (!fx.IsUpsell && !IsARAPlugin(fx) && !IsExcludedPlugin(fx))
                {
                    AllAvailableSfEffects.Add(fx);
                }
            }

            // Loop through renderers and add to list
            foreach (ISfRenderer r in forge.Renderers)
            {
                if (!r.IsUpsell)
                {
                    AllAvailableSfRenderers.Add(r);
                }
            }

            // Sort renderers
            AllAvailableSfRenderers.Sort(new RendererSort());

            // Add the "Same As Source" renderer to model.
            RendererModel sameAsSourceRenderer = new RendererModel();
            sameAsSourceRenderer.Name = Properties.Resources.SameAsSource;
            AllAvailableRenderers.Add(sameAsSourceRenderer);

            // Convert everything over and add to model
            foreach (ISfGenericEffect fx in AllAvailableSfEffects)
            {
                AllAvailableEffects.Add(new EffectModel(fx));
            }

            // Convert everything over and add to model
            foreach (ISfRenderer r in AllAvailableSfRenderers)
            {
                AllAvailableRenderers.Add(new RendererModel(r));
            }

            // add valid file formats
            fileFormats.Add(".wav");
            fileFormats.Add(".mp3");
            fileFormats.Add(".flac");
            fileFormats.Add(".aif");
            fileFormats.Add(".wma");
            fileFormats.Add(".mp4");

            // First setup
            if (CurrentJobModel == null)
            {
                CurrentJobModel = new JobModel();

                AddSameAsSourceRendererToJob();
            }
        }

        // this method is only for unit test code
        public static void ResetEverything()
        {
            AllAvailableSfEffects.Clear();
            AllAvailableEffects.Clear();

            AllAvailableSfRenderers.Clear();
            AllAvailableRenderers.Clear();

            fileFormats.Clear();

            CurrentJobModel = null;
        }

        public static void SetContextMenuIconPath(string filePath)
        {
            CurrentJobModel.SfJob.ContextMenuIconPath = filePath;
        }

        public static void SetInstantActionIconName(string name)
        {
            CurrentJobModel.SfJob.InstantActionIconName = name;
        }

        static bool IsARAPlugin(ISfGenericEffect fx)
        {
            // Both conditions are needed: the plugin must be a VST and its name must carry the
            // 64-bit ARA suffix.
            return fx.IsVST && fx.Name.Contains("(ARA, 64 Bit)");
        }

        static bool IsExcludedPlugin(ISfGenericEffect fx)
        {
            return excludedNames.Contains(fx.Name);
        }

        /// <summary>
        /// Selects chosenPreset for the effect and writes it into ProcessList at the effect's grid
        /// position. An empty name is treated as "(Untitled)"; for a VST it becomes the current
        /// preset's name with a trailing "*" marking an unsaved edit.
        /// </summary>
        public static void SetPresetForEffect(EffectModel currentEffect, ISfGenericPreset chosenPreset)
        {
            int position = CurrentJobModel.EffectPosition(currentEffect);
            Preset preset = new Preset();
            string chosenPresetName = chosenPreset.Name;
            if (string.IsNullOrWhiteSpace(chosenPresetName))
                chosenPresetName = "(Untitled)";

            if (chosenPresetName == "(Untitled)" && currentEffect.IsVst)
            {
                chosenPresetName = currentEffect.SelectedPreset.Name;
                if (!chosenPresetName.EndsWith("*"))
                    chosenPresetName = chosenPresetName + "*";
            }

            // first find out if an untitled preset already exists in the list, find name-only version
            PresetModel untitledPreset = null;
            foreach (PresetModel p in currentEffect.Presets)
            {
                // Matching is tried both with and without the "[Sys] " prefix. The last entry
                // containing "*" is remembered so it can be replaced below.
                string pName = p.Name.Replace("[Sys] ", "");
                if (pName.Contains("*")) untitledPreset = p;
                if (chosenPresetName == pName || chosenPresetName == p.Name)
                {
                    if (p.Name.EndsWith("*"))
                    {
                        // Dev note:  we don't want to save the blob for a preset if the user didn't press OK, but we need it for when they press OK
                        // this is a "save-on-quit" action on the library preset
                        p.SfPreset = chosenPreset;
                    }

                    currentEffect.SelectedPreset = p;

                    preset.OwnerNameText = currentEffect.SfEffect.Name;
                    preset.PresetBlob = p.SfPreset;
                    preset.PresetName = p.Name;

                    // ensure a match so there will never be a gap while iterating through the lists
                    if (position >= CurrentJobModel.SfJob.ProcessList.Count)
                    {
                        CurrentJobModel.SfJob.ProcessList.Add(preset);
                        position = CurrentJobModel.SfJob.ProcessList.Count;
                    }
                    else
                        CurrentJobModel.SfJob.ProcessList[position] = preset;

                    return;
                }
            }

            // we didn't find the name in the list,  delete the OTHER *, don't remove the one that was just created
            if (untitledPreset != null)
            {
                currentEffect.Presets.Remove(untitledPreset);
            }

            // Add a new preset to the list
            PresetModel newPreset = new PresetModel(chosenPreset);
            newPreset.Name = chosenPresetName;
            currentEffect.Presets.Add(newPreset);
            currentEffect.SelectedPreset = newPreset;
            preset.OwnerNameText = currentEffect.SfEffect.Name;
            preset.PresetBlob = newPreset.SfPreset;
            preset.PresetName = newPreset.Name;

            // Unlike the matching branch above, this write has no bounds check, so position must
            // already index an existing ProcessList entry.
            CurrentJobModel.SfJob.ProcessList[position] = preset;
        }

        /// <summary>
        /// Looks up the preset by exact name among the renderer's presets, adding it when it is not
        /// there. The export folder and file suffix are copied into the job entry, with "" used
        /// where the source folder or source name is kept.
        /// </summary>
        public static void SetPresetForRenderer(RendererModel currentRenderer, ISfGenericPreset chosenPreset)
        {
            int position = CurrentJobModel.RendererPosition(currentRenderer);
            Preset preset = new Preset();
            PresetModel selected = null;
            foreach (PresetModel p in currentRenderer.Presets)
            {
                if (chosenPreset.Name == p.Name)
                {
                    selected = p;
                    break;
                }
            }

            // not in the list.
            if (selected == null)
            {
                selected = new PresetModel(chosenPreset);
                currentRenderer.Presets.Add(selected);
            }

            currentRenderer.SelectedPreset = selected;
            preset.ID = currentRenderer.ID;
            preset.OwnerNameText = currentRenderer.SfRenderer.Name;
            preset.PresetBlob = selected.SfPreset;
            preset.PresetName = selected.Name;
            preset.OutFolder = currentRenderer.Export.OutFolderSameAsSource ? "" : currentRenderer.Export.OutFolder;
            preset.OutPreserveSubfolders = currentRenderer.Export.PreserveSubFolders;
            preset.OutFileAppend = currentRenderer.Export.OutNameSameAsSource ? "" : currentRenderer.Export.OutNameAppend;
            CurrentJobModel.SfJob.RenderList[position] = preset;
        }

        public static void SetExportLocationForRenderer(RendererModel currentRenderer, string location, bool preserveSubfolders = false)
        {
            int position = CurrentJobModel.RendererPosition(currentRenderer);
            CurrentJobModel.SfJob.RenderList[position].OutFolder = location;
            CurrentJobModel.SfJob.RenderList[position].OutPreserveSubfolders = preserveSubfolders;
        }

        public static void SetFileNamingForRenderer(RendererModel currentRenderer, string append)
        {
            int position = CurrentJobModel.RendererPosition(currentRenderer);
            CurrentJobModel.SfJob.RenderList[position].OutFileAppend = append;
        }

        private static void ResetExportLocationForRendererFromJob(RendererModel currentRenderer)
        {
            currentRenderer.Export.OutFolderSameAsSource = true;
            currentRenderer.Export.OutFolder = "";
            currentRenderer.Export.PreserveSubFolders = false;
            currentRenderer.Export.OutNameSameAsSource = true;
            currentRenderer.Export.OutNameAppend = "";
        }

        /// <summary>
        /// The renderer's job entry has its owner name and ID, so two rows of the same format can
        /// have separate folders. A Same as Source row (named Resources.SameAsSource) owns the
        /// entry that ChangeRenderer names Rules.SameAsSource.
        /// </summary>
        private static bool IsEntryOfRenderer(Preset p, RendererModel renderer)
        {
            string owner = renderer.Name == Properties.Resources.SameAsSource ? Rules.SameAsSource : renderer.Name;
            return p.OwnerNameText == owner && p.ID == renderer.ID;
        }

        /// <summary>
        /// A null folder or Rules.SameAsSource means the output is written next to the source.
        /// </summary>
        public static void SetExportLocationForRendererFromJob(RendererModel currentRenderer)
        {
            foreach (Preset p in CurrentJobModel.SfJob.RenderList)
            {
                if (IsEntryOfRenderer(p, currentRenderer))
                {
                    currentRenderer.Export.OutFolderSameAsSource = (p.OutFolder == null || p.OutFolder == Rules.SameAsSource);
                    if (!currentRenderer.Export.OutFolderSameAsSource)
                    {
                        currentRenderer.Export.OutFolder = p.OutFolder;
                    }
                    else
                    {
                        currentRenderer.Export.OutFolder = "";
                    }
                    currentRenderer.Export.PreserveSubFolders = p.OutPreserveSubfolders;
                    break;
                }
            }
        }

        public static void SetFileNamingForRendererFromJob(RendererModel currentRenderer)
        {
            foreach (Preset p in CurrentJobModel.SfJob.RenderList)
            {
                if (IsEntryOfRenderer(p, currentRenderer))
                {
                    // A null, empty or Rules.SameAsSource suffix all mean the source file name is
                    // kept unchanged.
                    currentRenderer.Export.OutNameSameAsSource = (p.OutFileAppend == null || p.OutFileAppend == "" || p.OutFileAppend == Rules.SameAsSource);
                    if (!currentRenderer.Export.OutNameSameAsSource)
                    {
                        currentRenderer.Export.OutNameAppend = p.OutFileAppend;
                    }
                    else
                    {
                        currentRenderer.Export.OutNameAppend = "";
                    }
                    break;
                }
            }
        }

        // There must be at least one VST in the CurrentJobModel
        private static bool CurrentJobModelContainsVSTs()
        {
            foreach (EffectModel currentEffect in CurrentJobModel.Effects)
            {
                if (currentEffect.IsVst)
                {
                    return true;
                }
            }
            return false;
        }

        private static bool JobContainsVSTs(BatchJob job)
        {
            foreach (Preset p in job.ProcessList)
            {
                if (p.OwnerNameText.Contains("(VST"))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool SaveBatchJob(string pathToFile)
        {
            bool savedOK = BatchJobLoader.SaveToFile(CurrentJobModel.SfJob, pathToFile);

            // The job is added to the context menu only when setAddToCM was requested and the save
            // succeeded. The flag is reset either way so the next save does not register again.
            if (savedOK && addToCM)
            {
                AddJobToContextMenu(pathToFile);
            }
            addToCM = false;

            // now clear out the paths and temporary info
            SetContextMenuIconPath("");  // this is the preferred way for clearing the iconpath
            SetInstantActionIconName("");

            return savedOK;
        }

        public static bool SaveExportPreset(string pathToFile)
        {
            return BatchJobLoader.SaveToFile(CurrentJobModel.SfJob, pathToFile);
        }

        /// <summary>
        /// The order matters: the model is reset and the job attached before the loaders run,
        /// because the renderer loaders read CurrentJobModel.SfJob.RenderList. In export mode, the
        /// process list fills the four export-processing slots instead of the effect grid.
        /// </summary>
        public static void NewJobSelected(string jobPath)
        {
            BatchJob newJob = BatchJobLoader.LoadFromFile(jobPath);

            CurrentJobModel.Reset();
            CurrentJobModel.SfJob = newJob;

            // General Export
            UpdateExportInfoFromNewJob(newJob);

            if (IsExportMode)
            {
                UpdateExportPostProcessingFromNewJob(newJob);
            }
            else
            {
                UpdateEffectsInModelFromNewJob(newJob);
            }

            UpdateRenderersInModelFromNewJob(newJob);
            UpdateMetadataFromNewJob(newJob);

            CurrentJobModel.DoWatermark = newJob.Watermark.DoWatermark;
            CurrentJobModel.WatermarkFilePath = newJob.Watermark.PathToFile;
            CurrentJobModel.DoLoopWatermark = newJob.Watermark.DoLoopWatermark;
            CurrentJobModel.WatermarkGain = newJob.Watermark.GainLevel;
        }

        private static void UpdateExportPostProcessingFromNewJob(BatchJob newJob)
        {
            if (newJob.ProcessList.Count > 0)
            {
                foreach (Preset p in newJob.ProcessList)
                {
                    ISfGenericEffect currentEffect = GetSfGenericEffectFromPreset(p);
                    // Stop at effects that don't apply to Signal Flow mode (these are the strict "Generate" only processes)
                    if (currentEffect == null) return;

                    ISfGenericPreset activePreset = GetSfGenericPresetFromPreset(currentEffect, p);
                    EffectModel effectModel = new EffectModel(currentEffect);

                    foreach (ISfGenericPreset sfp in currentEffect.Presets)
                    {
                        PresetModel pm = new PresetModel(sfp);
                        effectModel.Presets.Add(pm);

                        if (activePreset != null)
                        {
                            // Matches names with or without the "[Sys] " prefix on either side,
                            // because system and user copies of a preset differ only by that
                            // prefix.
                            if (sfp.Name == activePreset.Name || // normal preset name
                                "[Sys] " + sfp.Name == activePreset.Name || // sys preset vs. user preset
                                sfp.Name == "[Sys] " + activePreset.Name) // user preset vs. sys preset
                            {
                                effectModel.SelectedPreset = pm;
                            }
                        }
                    }

                    // Unsaved preset in the library but it's not "Verb"?
                    if (effectModel.SelectedPreset == null)
                    {
                        PresetModel pm = new PresetModel(activePreset);
                        effectModel.Presets.Add(pm);
                        effectModel.SelectedPreset = pm;
                    }


                    // It is one of the 4 special process effects
                    if (p.OwnerNameText == Properties.Resources.Normalize)
                    {
                        CurrentJobModel.ExportProcessing.NormalizeEffect = effectModel;
                        CurrentJobModel.ExportProcessing.IsNormActive = true;
                    }
                    else if (JobModel.IsLimiter(p.OwnerNameText))
                    {
                        CurrentJobModel.ExportProcessing.LimiterEffect = effectModel;
                        CurrentJobModel.ExportProcessing.IsLimiterActive = true;
                    }
                    else if (p.OwnerNameText == Properties.Resources.Resample)
                    {
                        CurrentJobModel.ExportProcessing.ResampleEffect = effectModel;
                        CurrentJobModel.ExportProcessing.IsResampleActive = true;
                    }
                    else if (p.OwnerNameText == Properties.Resources.BitDepthConverter)
                    {
                        CurrentJobModel.ExportProcessing.DitherEffect = effectModel;
                        CurrentJobModel.ExportProcessing.IsDitherActive = true;
                    }
                }
            }
        }

        private static void UpdateExportInfoFromNewJob(BatchJob newJob)
        {
            CurrentJobModel.Export.OwnerJob = newJob;
            CurrentJobModel.Export.OutFolderSameAsSource = newJob.Export.GlobalExportFolderSameAsSource;
            CurrentJobModel.Export.OutFolderSaveTo = newJob.Export.SaveToFolder;
            CurrentJobModel.Export.OutFolderAskLater = newJob.Export.AskForFolderLater;

            // Figure out Sub-folder Options
            CurrentJobModel.Export.PreserveSubFolders = newJob.Export.PreserveSubFolders;

            CurrentJobModel.Export.OutFolder = CurrentJobModel.Export.OutFolderSameAsSource ? "" : newJob.Export.GlobalExportFolder;
            // Read first: turning OutNameSameAsSource off puts the model's old append into the job.
            string append = newJob.Export.GlobalFileAppend;
            CurrentJobModel.Export.OutNameSameAsSource = (append == null || append == "" || append == Rules.SameAsSource);
            CurrentJobModel.Export.OutNameAppend = CurrentJobModel.Export.OutNameSameAsSource ? "" : append;
        }

        private static void UpdateEffectsInModelFromNewJob(BatchJob newJob)
        {
            if (newJob.ProcessList.Count > 0)
            {
                foreach (Preset p in newJob.ProcessList)
                {
                    ISfGenericEffect currentEffect = GetSfGenericEffectFromPreset(p);

                    if (currentEffect != null)
                    {

                        EffectModel effectModel = new EffectModel(currentEffect);

                        // We need to check the firstPreset is null for VST's. 
                        // The "VST Plug-in Preset" is a blank slate which isn't valid in our model, yet SF doesn't allow us to assign a Preset to it.
                        // If it's null, it's not a valid VST preset (i.e. it's the blank slate)
                        ISfGenericPreset firstPreset = GetSfGenericPresetFromPreset(currentEffect, p);
                        // Effects without settings are kept with an empty preset list. An effect
                        // that has settings but whose preset could not be resolved is left out.
                        if (firstPreset != null || !currentEffect.HasSettings)
                        {
                            // We've got only one preset now, but we need the whole collection
                            if (firstPreset != null)
                            {
                                bool selectedPresetFound = false;

                                // add collection now, checking during the process IF WE'VE FOUND THE RIGHT ONE
                                foreach (ISfGenericPreset presetInEffect in currentEffect.Presets)
                                {
                                    PresetModel pm = new PresetModel(presetInEffect);
                                    // Separator entries "-" and "[Sys] -" are skipped so they
                                    // never appear in the preset list.
                                    if (pm.Name != "-" && pm.Name != "[Sys] -")
                                    {
                                        effectModel.Presets.Add(pm);
                                        if (presetInEffect.Name == firstPreset.Name)
                                        {
                                            effectModel.SelectedPreset = pm;
                                            selectedPresetFound = true;
                                        }
                                    }
                                }

                                if (!selectedPresetFound && firstPreset != null)
                                {
                                    PresetModel specialPreset = new PresetModel(firstPreset);
                                    effectModel.Presets.Add(specialPreset);
                                    effectModel.SelectedPreset = specialPreset;
                                }
                            }

                            // Finally add it to the list
                            CurrentJobModel.Effects.Add(effectModel);
                        }
                    }
                }
            }
            // The grid always ends with one blank row for adding an effect. AddEmptyEffect does
            // not add a second one.
            AddEmptyEffect();
        }

        private static void UpdateRenderersInModelFromNewJob(BatchJob newJob)
        {
            if (newJob.RenderList.Count > 0)
            {
                foreach (Preset p in newJob.RenderList)
                {
                    // "Same As Source" entries are matched by preset name, because they have no
                    // SfRenderer behind them.
                    if (p.PresetName.Equals(Rules.SameAsSource))
                    {
                        RendererModel rendererModel = new RendererModel();

                        // An ID of zero or less means the file predates IDs. A new ID is written
                        // back into the loaded job so it matches rendererModel.ID for the lookups
                        // by name and ID below.
                        if (p.ID <= 0) p.ID = IDGenerator.GenerateNewId();
                        rendererModel.ID = p.ID;

                        rendererModel.Name = Properties.Resources.SameAsSource;

                        SetExportLocationForRendererFromJob(rendererModel);
                        SetFileNamingForRendererFromJob(rendererModel);
                        CurrentJobModel.Renderers.Add(rendererModel);
                    }
                    else
                    {
                        ISfRenderer currentRenderer = GetSfRendererFromPreset(p);

                        if (currentRenderer != null)
                        {

                            ISfGenericPreset firstPreset = GetSfGenericPresetFromPreset(currentRenderer, p);
                            if (firstPreset != null)
                            {
                                RendererModel rendererModel = new RendererModel(currentRenderer);

                                // each job needs an ID for unique "NODES" in the BBJ process
                                if (p.ID <= 0) p.ID = IDGenerator.GenerateNewId();
                                rendererModel.ID = p.ID;

                                // We've got only one preset now, but we need the whole collection
                                bool selectedPresetFound = false;

                                foreach (ISfGenericPreset templates in currentRenderer.Templates)
                                {
                                    PresetModel pm = new PresetModel(templates);
                                    rendererModel.Presets.Add(pm);       // add collection now
                                    if (templates.Name == firstPreset.Name)
                                    {
                                        rendererModel.SelectedPreset = pm;
                                        selectedPresetFound = true;
                                    }
                                }

                                // Do a little special work with "special" presets, that is, presets that are on the Renderer Info Collection
                                if (!selectedPresetFound)
                                {
                                    PresetModel specialPreset = new PresetModel(firstPreset);
                                    rendererModel.Presets.Add(specialPreset);
                                    rendererModel.SelectedPreset = specialPreset;
                                }

                                SetExportLocationForRendererFromJob(rendererModel);
                                SetFileNamingForRendererFromJob(rendererModel);
                                CurrentJobModel.Renderers.Add(rendererModel);
                            }
                        }
                    }
                }
            }
            AddEmptyRenderer();
        }

        private static void UpdateMetadataFromNewJob(BatchJob newJob)
        {
            // Missing metadata items become "" rather than null. The job's Album field is loaded
            // into Metadata.Source.
            CurrentJobModel.Metadata.Title = newJob.MetadataSet.Title != null ? newJob.MetadataSet.Title.Text : "";
            CurrentJobModel.Metadata.Artist = newJob.MetadataSet.Artist != null ? newJob.MetadataSet.Artist.Text : "";
            CurrentJobModel.Metadata.Engineer = newJob.MetadataSet.Engineer != null ? newJob.MetadataSet.Engineer.Text : "";
            CurrentJobModel.Metadata.Source = newJob.MetadataSet.Album != null ? newJob.MetadataSet.Album.Text : "";
            CurrentJobModel.Metadata.Copyright = newJob.MetadataSet.Copyright != null ? newJob.MetadataSet.Copyright.Text : "";
            CurrentJobModel.Metadata.Keywords = newJob.MetadataSet.Keywords != null ? newJob.MetadataSet.Keywords.Text : "";
            CurrentJobModel.Metadata.CreationDate = newJob.MetadataSet.CreationDate != null ? newJob.MetadataSet.CreationDate.Text : "";
            CurrentJobModel.Metadata.TrackNr = newJob.MetadataSet.TrackNo != null ? newJob.MetadataSet.TrackNo.Text : "";
            CurrentJobModel.Metadata.Genre = newJob.MetadataSet.Genre != null ? newJob.MetadataSet.Genre.Text : "";
            CurrentJobModel.Metadata.Subject = newJob.MetadataSet.Subject != null ? newJob.MetadataSet.Subject.Text : "";
            CurrentJobModel.Metadata.URL = newJob.MetadataSet.WebPage != null ? newJob.MetadataSet.WebPage.Text : "";
            CurrentJobModel.Metadata.Location = newJob.MetadataSet.Location != null ? newJob.MetadataSet.Location.Text : "";
            CurrentJobModel.Metadata.Comments = newJob.MetadataSet.Comments != null ? newJob.MetadataSet.Comments.Text : "";
        }

        /// <summary>
        /// Returns as soon as any row is blank or has no SfEffect, so there is at most one
        /// placeholder row.
        /// </summary>
        public static void AddEmptyEffect()
        {
            foreach (EffectModel effect in CurrentJobModel.Effects)
            {
                // Name == "" => Empty separator between part 4 and 3
                // effect.SfEffect == null => empty row in treeview.
                if (effect.Name == "" || effect.SfEffect == null) return;
            }
            CurrentJobModel.Effects.Add(new EffectModel());
        }

        private static Preset FindPresetFromEffectModel(EffectModel effect)
        {
            // The row's entry is the one at its grid position, as SetPresetForEffect writes it.
            int position = CurrentJobModel.EffectPosition(effect);
            if (position < 0 || position >= CurrentJobModel.SfJob.ProcessList.Count)
            {
                return null;
            }
            return CurrentJobModel.SfJob.ProcessList[position];
        }

        /// <summary>
        /// A blank row is removed from the model first; the grid then ends with a blank row again.
        /// </summary>
        public static void DeleteEffect(EffectModel currentEffect)
        {
            // Special case
            if (currentEffect.Name == "")
            {
                CurrentJobModel.RemoveEffect(currentEffect);
            }

            Preset thisPreset = FindPresetFromEffectModel(currentEffect);
            if (thisPreset != null)
            {
                // Remove both because we need to be in sync.
                CurrentJobModel.SfJob.ProcessList.RemoveAt(thisPreset);
                CurrentJobModel.RemoveEffect(currentEffect);
            }
            AddEmptyEffect();
        }

        public static void EffectMoveUp(EffectModel effect)
        {
            int position = CurrentJobModel.EffectPosition(effect);

            // Both the process entry and the grid row are moved together, so the two lists keep
            // the same order.
            if (position == 0) return;

            Preset effectPreset = FindPresetFromEffectModel(effect);

            if (effectPreset != null)
            {
                CurrentJobModel.SfJob.ProcessList.MoveUp(effectPreset);
                CurrentJobModel.Effects.Move(position, position - 1);
            }
        }

        public static bool EffectCanMoveUp(EffectModel effect)
        {
            return (!String.IsNullOrEmpty(effect.Name) && CurrentJobModel.EffectPosition(effect) > 0);
        }

        public static void EffectMoveDown(EffectModel effect)
        {
            int position = CurrentJobModel.EffectPosition(effect);

            // We add one new row on the grid by default, no need to move that one.
            if (position == CurrentJobModel.Effects.Count - 2) return;

            Preset effectPreset = FindPresetFromEffectModel(effect);

            if (effectPreset != null)
            {
                CurrentJobModel.SfJob.ProcessList.MoveDown(effectPreset);
                CurrentJobModel.Effects.Move(position, position + 1);
            }
        }

        public static bool EffectCanMoveDown(EffectModel effect)
        {
            return (!String.IsNullOrEmpty(effect.Name) && CurrentJobModel.EffectPosition(effect) < CurrentJobModel.Effects.Count - 2);
        }

        public static void ChangeEffect(EffectModel oldEffect, EffectModel newEffect)
        {
            bool addNewPreset = false;
            // special case, add new row in grid
            if (oldEffect.SfEffect == null && oldEffect.Name == "")
            {
                addNewPreset = true;
            }
            int position = CurrentJobModel.EffectPosition(oldEffect);

            // Update model
            oldEffect.Name = newEffect.Name;
            oldEffect.SfEffect = newEffect.SfEffect;
            oldEffect.Presets.Clear();


            ISfGenericPreset firstPreset = null;

            try
            {
                bool hasUntitled = false;
                foreach (ISfGenericPreset collectionEntry in oldEffect.SfEffect.Presets)
                {
                    if (firstPreset == null)
                        firstPreset = collectionEntry;

                    // String.Contains is used in reverse here, so any substring of "(Untitled)",
                    // including "", counts as untitled, and only the first such entry is kept. The
                    // separators "[Sys] -" and " - " are filtered the same way.
                    bool isUntitled = "(Untitled)".Contains(collectionEntry.Name);
                    if (!"[Sys] -".Contains(collectionEntry.Name) && !" - ".Contains(collectionEntry.Name))
                    {
                        // hasUntitled variable eliminates excess (Untitled) entries
                        if (!isUntitled || !hasUntitled)
                        {
                            oldEffect.Presets.Add(new PresetModel(collectionEntry));
                            hasUntitled |= isUntitled;
                        }
                    }
                }
            }
            catch (System.InvalidOperationException)
            {
                // This doesn't happen to regular plug-ins, but it does to VSTs that don't have presets
            }


            ISfGenericPreset preset = null;
            if (newEffect.SelectedPreset != null && newEffect.SelectedPreset.SfPreset != null)
            {
                preset = newEffect.SelectedPreset.SfPreset;
            }
            else
            {
                preset = firstPreset;
            }

            // If there are no settings available for "this" effect, i.e. Denoiser.dll
            if (!newEffect.SfEffect.HasSettings)
            {
                // create an empty preset. This can't be overly simplified or a "halt on exit" issue occurs.
                preset = new SfGenericPreset("", newEffect.SfEffect );
            }

            // for build 104 error, i.e. reverb module gets dice roll, will auto-correct to a happy reverb (part of original,pre-scripted idea)
            if (preset != null)
            {
                Preset processPreset = new Preset();
                processPreset.OwnerNameText = oldEffect.SfEffect.Name;
                processPreset.PresetBlob = preset;
                processPreset.PresetName = preset.Name;
                if (addNewPreset || CurrentJobModel.SfJob.ProcessList.Count == 0)
                {
                    CurrentJobModel.SfJob.ProcessList.Add(processPreset);
                }
                else
                {
                    CurrentJobModel.SfJob.ProcessList[position] = processPreset;
                }

                foreach (PresetModel testPreset in oldEffect.Presets)
                {
                    // An empty preset name selects the first entry in the list.
                    if (preset.Name == "" || preset.Name == testPreset.Name || "[Sys] " + preset.Name == testPreset.Name)
                    {
                        oldEffect.SelectedPreset = testPreset;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Nothing happens unless a normalize effect with a selected preset exists. If the effect
        /// is inactive, its entry is removed; otherwise the entry is replaced in place or appended
        /// at the end. The three Finalize methods below follow the same rule for the limiter,
        /// resample and dither slots.
        /// </summary>
        public static void FinalizeNormalization()
        {
            ExportProcessingModel processModel = CurrentJobModel.ExportProcessing;
            if (processModel.NormalizeEffect != null &&
                processModel.NormalizeEffect.SelectedPreset != null &&
                processModel.NormalizeEffect.SelectedPreset.SfPreset != null)
            {
                ISfGenericPreset currentPreset = processModel.NormalizeEffect.SelectedPreset.SfPreset;

                // After the loop, i is either the index of the match or ProcessList.Count. It is
                // used only when foundInJob is true.
                int i = 0;
                bool foundInJob = false;
                for (; i < CurrentJobModel.SfJob.ProcessList.Count; i++)
                {
                    Preset p = CurrentJobModel.SfJob.ProcessList[i];
                    if (p.OwnerNameText == processModel.NormalizeEffect.Name)
                    {
                        foundInJob = true;
                        break;
                    }
                }

                if (!processModel.IsNormActive)
                {
                    if (foundInJob)
                    {
                        // Remove it from job.
                        CurrentJobModel.SfJob.ProcessList.RemoveAt(i);
                    }
                    return;
                }

                Preset preset = new Preset();
                preset.OwnerNameText = processModel.NormalizeEffect.SfEffect.Name;
                preset.PresetBlob = currentPreset;
                preset.PresetName = currentPreset.Name;

                if (foundInJob)
                {
                    CurrentJobModel.SfJob.ProcessList[i] = preset;
                }
                else
                {
                    CurrentJobModel.SfJob.ProcessList.Add(preset);
                }
            }
        }

        public static void FinalizeLimiter()
        {
            ExportProcessingModel processModel = CurrentJobModel.ExportProcessing;
            if (processModel.LimiterEffect != null &&
                processModel.LimiterEffect.SelectedPreset != null &&
                processModel.LimiterEffect.SelectedPreset.SfPreset != null)
            {
                ISfGenericPreset currentPreset = processModel.LimiterEffect.SelectedPreset.SfPreset;

                int i = 0;
                bool foundInJob = false;
                for (; i < CurrentJobModel.SfJob.ProcessList.Count; i++)
                {
                    Preset p = CurrentJobModel.SfJob.ProcessList[i];
                    if (p.OwnerNameText == processModel.LimiterEffect.Name)
                    {
                        foundInJob = true;
                        break;
                    }
                }
                if (!processModel.IsLimiterActive)
                {
                    if (foundInJob)
                    {
                        // Remove it from job.
                        CurrentJobModel.SfJob.ProcessList.RemoveAt(i);
                    }
                    return;
                }

                Preset preset = new Preset();
                preset.OwnerNameText = processModel.LimiterEffect.SfEffect.Name;
                preset.PresetBlob = currentPreset;
                preset.PresetName = currentPreset.Name;

                if (foundInJob)
                {
                    CurrentJobModel.SfJob.ProcessList[i] = preset;
                }
                else
                {
                    CurrentJobModel.SfJob.ProcessList.Add(preset);
                }
            }
        }

        public static void FinalizeResample()
        {
            ExportProcessingModel processModel = CurrentJobModel.ExportProcessing;
            if (processModel.ResampleEffect != null &&
                processModel.ResampleEffect.SelectedPreset != null &&
                processModel.ResampleEffect.SelectedPreset.SfPreset != null)
            {
                ISfGenericPreset currentPreset = processModel.ResampleEffect.SelectedPreset.SfPreset;

                int i = 0;
                bool foundInJob = false;
                for (; i < CurrentJobModel.SfJob.ProcessList.Count; i++)
                {
                    Preset p = CurrentJobModel.SfJob.ProcessList[i];
                    if (p.OwnerNameText == processModel.ResampleEffect.Name)
                    {
                        foundInJob = true;
                        break;
                    }
                }
                if (!processModel.IsResampleActive)
                {
                    if (foundInJob)
                    {
                        // Remove it from job.
                        CurrentJobModel.SfJob.ProcessList.RemoveAt(i);
                    }
                    return;
                }

                Preset preset = new Preset();
                preset.OwnerNameText = processModel.ResampleEffect.SfEffect.Name;
                preset.PresetBlob = currentPreset;
                preset.PresetName = currentPreset.Name;

                if (foundInJob)
                {
                    CurrentJobModel.SfJob.ProcessList[i] = preset;
                }
                else
                {
                    CurrentJobModel.SfJob.ProcessList.Add(preset);
                }
            }
        }

        public static void FinalizeBitDepthConversion()
        {
            ExportProcessingModel processModel = CurrentJobModel.ExportProcessing;
            if (processModel.DitherEffect != null &&
                processModel.DitherEffect.SelectedPreset != null &&
                processModel.DitherEffect.SelectedPreset.SfPreset != null)
            {
                ISfGenericPreset currentPreset = processModel.DitherEffect.SelectedPreset.SfPreset;

                int i = 0;
                bool foundInJob = false;
                for (; i < CurrentJobModel.SfJob.ProcessList.Count; i++)
                {
                    Preset p = CurrentJobModel.SfJob.ProcessList[i];
                    if (p.OwnerNameText == processModel.DitherEffect.Name)
                    {
                        foundInJob = true;
                        break;
                    }
                }
                if (!processModel.IsDitherActive)
                {
                    if (foundInJob)
                    {
                        // Remove it from job.
                        CurrentJobModel.SfJob.ProcessList.RemoveAt(i);
                    }
                    return;
                }

                Preset preset = new Preset();
                preset.OwnerNameText = processModel.DitherEffect.SfEffect.Name;
                preset.PresetBlob = currentPreset;
                preset.PresetName = currentPreset.Name;

                if (foundInJob)
                {
                    CurrentJobModel.SfJob.ProcessList[i] = preset;
                }
                else
                {
                    CurrentJobModel.SfJob.ProcessList.Add(preset);
                }
            }
        }

        public static void AddEmptyRenderer()
        {
            // Last item isn't an empty item, add one new at the end.
            foreach (RendererModel renderer in CurrentJobModel.Renderers)
            {
                // At most one blank renderer row may exist; it is the place for entering a new
                // output.
                if (renderer.Name == "") return;   // only one place to enter empty values
            }
            CurrentJobModel.Renderers.Add(new RendererModel());
        }

        // As ZaltaRen App is single-threaded, unlike BBJLoadWindow which already has a check before calling this
        // function  (i.e. it isn't in there due to asynchronous CheckBox.IsChecked + single-threaded CurrentJobModel.Renderers
        // access), so here we put a helper here to make sure the default renderer is still added, if not being used.
        public static void AddSameAsSourceRendererToJob()
        {
            // If the Same As Source renderer was available from ZaltaRen's list it will get added here
            RendererModel newModel = new RendererModel();
            newModel.Name = Properties.Resources.SameAsSource;

            // Check the CurrentJobModel list, don't add a second instance.
            foreach (RendererModel rm in CurrentJobModel.Renderers)
            {
                if (rm.Name == Properties.Resources.SameAsSource)
                {
                    return;
                }
            }

            // newModel was created above, so this condition is always true.
            if (newModel != null)
            {
                RendererModel rendererModel = new RendererModel();
                ChangeRenderer(rendererModel, newModel);
                CurrentJobModel.Renderers.Add(rendererModel);
            }
        }

        private static Preset FindPresetFromRendererModel(RendererModel renderer)
        {
            foreach (Preset x in CurrentJobModel.SfJob.RenderList)
            {
                if (IsEntryOfRenderer(x, renderer))
                {
                    return x;
                }
            }
            return null;
        }

        public static void DeleteRenderer(RendererModel currentRenderer)
        {
            // Special case
            if (currentRenderer.Name == "")
            {
                CurrentJobModel.RemoveRenderer(currentRenderer);
            }

            Preset thisPreset = FindPresetFromRendererModel(currentRenderer);
            if (thisPreset != null)
            {
                // Remove both because we need to be in sync.
                CurrentJobModel.SfJob.RenderList.RemoveAt(thisPreset);
                CurrentJobModel.RemoveRenderer(currentRenderer);
            }
            AddEmptyRenderer();
        }

        public static void ChangeRenderer(RendererModel activeRenderer, RendererModel newRenderer)
        {
            bool addNewPreset = false;

            // special case, add new row in grid
            if (activeRenderer.SfRenderer == null && activeRenderer.Name == "")
            {
                addNewPreset = true;
            }
            // The position must be read before the name changes, because RendererPosition looks up
            // the row being changed.
            int position = CurrentJobModel.RendererPosition(activeRenderer);

            // Update model
            activeRenderer.Name = newRenderer.Name;
            activeRenderer.Presets.Clear();
            // Switching the format resets the row's export folder and naming back to the source
            // defaults.
            ResetExportLocationForRendererFromJob(activeRenderer);

            // this is a special case:  "Same as Source" will not have an SfRenderer object in any of the next steps, so handle it here
            if (newRenderer.Name == Properties.Resources.SameAsSource)
            {
                Preset tmpPreset = new Preset();
                // The job stores Rules.SameAsSource as both owner and preset name; the model row
                // keeps the resource string as its name.
                tmpPreset.OwnerNameText = Rules.SameAsSource;
                tmpPreset.PresetName = Rules.SameAsSource;

                // Dev note:  each Preset has a unique ID for individual nodes during BBJ process
                tmpPreset.ID = IDGenerator.GenerateNewId();
                activeRenderer.ID = tmpPreset.ID;

                if (addNewPreset)
                {
                    CurrentJobModel.SfJob.RenderList.Add(tmpPreset);
                }
                else
                {
                    CurrentJobModel.SfJob.RenderList[position] = tmpPreset;
                }

                return;
            }



            // else "Same as Source" wasn't our source, continue updating model
            activeRenderer.SfRenderer = newRenderer.SfRenderer;
            foreach (ISfGenericPreset collectionEntry in activeRenderer.SfRenderer.Templates)
            {
                activeRenderer.Presets.Add(new PresetModel(collectionEntry));
            }

            ISfGenericPreset preset = null;
            // Get first preset out, set index to 0 for now as reasonable default value

            preset = activeRenderer.SfRenderer.GetTemplate(0);


            if (preset != null)
            {
                Preset rendererPreset = new Preset();

                rendererPreset.OwnerNameText = activeRenderer.SfRenderer.Name;
                rendererPreset.PresetBlob = preset;
                rendererPreset.PresetName = preset.Name;

                // Dev note:  each Preset has a unique ID for individual nodes during BBJ process
                rendererPreset.ID = IDGenerator.GenerateNewId();
                activeRenderer.ID = rendererPreset.ID;

                if (addNewPreset)
                {
                    CurrentJobModel.SfJob.RenderList.Add(rendererPreset);
                }
                else
                {
                    CurrentJobModel.SfJob.RenderList[position] = rendererPreset;
                }

                foreach (PresetModel testPreset in activeRenderer.Presets)
                {
                    if (preset.Name == testPreset.Name || "[Sys] " + preset.Name == testPreset.Name)//"[Sys] " fixes a Build 121 error.
                    {
                        activeRenderer.SelectedPreset = testPreset;
                        break;
                    }
                }
            }
        }

        // Helper method for metadata, to reduce messy code lines
        public static void FinalizeMetadataHelper( TextBox tb , CheckBox cb, uint fcc )
        {
            Metadata.MetaItem item = CurrentJobModel.SfJob.MetadataSet[fcc];
            if ( item == null )
            {
                if( cb.IsChecked.Value || tb.Text != "" )
                {
                    CurrentJobModel.SfJob.MetadataSet[fcc] = new Metadata.MetaItem(tb.Text, cb.IsChecked.Value);
                }
            }
            else
            {
                if( cb.IsChecked.Value || tb.Text != "")
                {
                    item.Text = tb.Text;
                    item.Force = cb.IsChecked.Value;
                }
                else
                {
                    CurrentJobModel.SfJob.MetadataSet[fcc] = null;
                }
            }
        }

        public static ISfGenericPreset GetSfGenericPresetFromPreset(ISfGenericEffect e, Preset p)
        {
            foreach (ISfGenericPreset x in e.Presets)
            {
                if (x.Name == p.PresetName)
                {
                    return x;
                }
            }

            // Edge case prevention
            if (p.PresetName != "" && p.OwnerNameText != "" && p.PresetOwner != null && p.PresetBlob != null)
            {
                return p.PresetBlob;
            }

            return null;
        }

        public static ISfGenericPreset GetSfGenericPresetFromPreset(ISfRenderer r, Preset p)
        {
            foreach (ISfGenericPreset t in r.Templates)
            {
                if (t.Name == p.PresetName)
                {
                    return t;
                }
            }

            // Edge case prevention
            if (p.PresetName != "" && p.OwnerNameText != "" && p.PresetOwner != null && p.PresetBlob != null)
            {
                return p.PresetBlob;
            }

            return null;
        }

        public static ISfGenericEffect GetSfGenericEffectFromPreset(Preset p)
        {
            foreach (ISfGenericEffect e in AllAvailableSfEffects)
            {
                // Matching is by exact effect name among filtered effects only; the first match
                // wins.
                if (e.Name == p.OwnerNameText)
                {
                    return e;
                }
            }
            return null;
        }

        /// <summary>
        /// The saved owner name may lack the " (MP3s)" and/or " (Internal)" suffixes that the
        /// renderer's name carries, in that order. For example, "X" matches "X (MP3s) (Internal)".
        /// </summary>
        public static ISfRenderer GetSfRendererFromPreset(Preset p)
        {
            string name = p.OwnerNameText;
            string mp3Ending = " (MP3s)";
            string internalEnding = " (Internal)";

            foreach (ISfRenderer r in AllAvailableSfRenderers)
            {
                if (r.Name == name
                    || r.Name == name + mp3Ending
                    || r.Name == name + internalEnding
                    || r.Name == name + mp3Ending + internalEnding)
                {
                    return r;
                }
            }
            return null;
        }

        public static void AddJobToContextMenu(string pathToJob)
        {
            BatchJob job = BatchJobLoader.LoadFromFile(pathToJob);
            // Check to see if this job uses VSTs
            bool containsVSTs = JobContainsVSTs(job);

            string iconPath = job.ContextMenuIconPath;

            // Drops the last three characters, so the menu name assumes a two-letter extension
            // plus its dot, as in "job.bj" becoming "job". The file name is then taken from after
            // the last backslash.
            string menuName = pathToJob.Substring(0, pathToJob.Length - 3); // trim file extension
            menuName = menuName.Substring(menuName.LastIndexOf("\\") + 1);

            // This can be shared between jobs
            string MainMenu = BaseWindow.m_appName + " Custom Actions";

            string scriptsDir = BaseWindow.m_IAScriptDir;
            // Trailing backslashes are trimmed so the path joins with a single separator. For
            // example, "C:\\Scripts\\\\" becomes "C:\\Scripts".
            while (scriptsDir.EndsWith("\\"))
                scriptsDir = scriptsDir.Substring(0, scriptsDir.Length - 1);
            string pathToScript = "\"" + scriptsDir + "\\RunBatchJobDir.cs\"";

            string contextMenuKeyPath = "";

            // loop through fileFormats list to add job and modify existing formats as needed
            foreach (string strFileFormat in fileFormats)
            {
                contextMenuKeyPath = "SOFTWARE\\Classes\\SystemFileAssociations\\"
                        + strFileFormat + "\\shell\\" + BaseWindow.m_appName + "CMCustom";
                // Each extension in fileFormats gets its own SystemFileAssociations key. A job is
                // registered only for the formats listed when InitJobManager ran; if the list is
                // empty, only the folder entry written below is created.
                writeRegKeys(contextMenuKeyPath, BaseWindow.m_pathToForgeExe, MainMenu, menuName, iconPath, pathToJob, pathToScript, containsVSTs);
            }

            // Folders get their own copy of the same menu, so the job also runs on a whole
            // directory.
            contextMenuKeyPath = "SOFTWARE\\Classes\\Directory\\shell\\" + BaseWindow.m_appName + "CMCustom";
            writeRegKeys(contextMenuKeyPath, BaseWindow.m_pathToForgeExe, MainMenu, menuName, iconPath, pathToJob, pathToScript, containsVSTs);
        }

        public static void writeRegKeys(string keyPath, string pathToForgeExe, string mainMenuName, string jobName, string pathToIcon, string pathToJob, string pathToScript, bool jobContainsVSTs)
        {

            // Add the main menu and job-specific icon, write directly to registry
            RegistryKey tmpKey = Registry.CurrentUser.CreateSubKey(keyPath);
            // The parent key always gets the executable as its icon, whatever pathToForgeExe
            // holds. Setting "subcommands" to empty makes Explorer build the submenu from the
            // child "shell" keys.
            tmpKey.SetValue("icon", BaseWindow.m_pathToForgeExe);       // Main Menu Icon
            tmpKey.SetValue("MUIVerb", mainMenuName);
            tmpKey.SetValue("MultiSelectModel", "Single");
            tmpKey.SetValue("subcommands", "");
            tmpKey.Close();



            // Add submenu name and icon
            RegistryKey jobKey = Registry.CurrentUser.CreateSubKey(keyPath + "\\shell\\" + jobName);
            jobKey.SetValue("MUIVerb", jobName);                     // Sub Menu Name
            jobKey.SetValue("icon", pathToIcon);                // Sub Menu Icon
            jobKey.Close();


            // If the job is Instant Action then build up the string.
            string IA = " -CONTEXTMENU";
            // JobContainsVSTs decides this by looking for "(VST" in each process entry's owner
            // name.
            if (!jobContainsVSTs)
                IA += " -NOPLUGINMAN";

            // Add the command, and write to registry
            RegistryKey commandKey = Registry.CurrentUser.CreateSubKey(keyPath + "\\shell\\" + jobName + "\\command");
            // The command line starts ZaltaRen with the run script, passing the clicked file or
            // folder (%1%) and the job path as script arguments. " -NOPLUGINMAN" is appended only
            // when the job has no VST entries.
            commandKey.SetValue("", BaseWindow.m_pathToForgeExe + " -SCRIPTARGS:\"fileordir=%1% & bj_file=" + pathToJob + "\" -SCRIPT:" + pathToScript + IA);
            commandKey.Close();

        }

        public static void DeleteRegKeys(string pathToJob)
        {
            // same method as the AddJobToContextMenu function to handle multiple formats
            string menuName = pathToJob.Substring(0, pathToJob.Length - 3); // trim file extension
            menuName = menuName.Substring(menuName.LastIndexOf("\\") + 1);

            // The count is read from the job files on disk before any key is deleted. It is zero
            // only when no job file in the actions folder still has a context-menu icon path.
            bool isLastCMJob = (CountCMJobs() == 0);

            string contextMenuKeyPath = "";

            // loop through fileFormats list to add job and modify existing formats as needed
            foreach (string strFileFormat in fileFormats)
            {
                contextMenuKeyPath = "SOFTWARE\\Classes\\SystemFileAssociations\\"
                        + strFileFormat + "\\shell\\" + BaseWindow.m_appName + "CMCustom";
                if (KeyExists(contextMenuKeyPath + "\\shell\\" + menuName))
                {
                    Registry.CurrentUser.DeleteSubKeyTree(contextMenuKeyPath + "\\shell\\" + menuName);
                }

                // special case:  delete Custom Actions Submenu since no more are present in context menu
                if (isLastCMJob && KeyExists(contextMenuKeyPath))
                {
                    Registry.CurrentUser.DeleteSubKeyTree(contextMenuKeyPath);
                }
            }

            // the following is essentially a copy of the above, with unique formatting so as to be its own Context Menu
            contextMenuKeyPath = "SOFTWARE\\Classes\\Directory\\shell\\" + BaseWindow.m_appName + "CMCustom";
            if (KeyExists(contextMenuKeyPath + "\\shell\\" + menuName))
            {
                Registry.CurrentUser.DeleteSubKeyTree(contextMenuKeyPath + "\\shell\\" + menuName);
            }

            // special case:  delete Custom Actions Submenu since no more are present in context menu
            if (isLastCMJob && KeyExists(contextMenuKeyPath))
            {
                Registry.CurrentUser.DeleteSubKeyTree(contextMenuKeyPath);
            }
        }

        public static void DeleteContextMenu()
        {
            string contextMenuKeyPath;

            // Remove the entire context menu, iterate through formats and
            //  this is a design reset so custom should be all there is
            foreach (string strFileFormat in fileFormats)
            {
                contextMenuKeyPath = "SOFTWARE\\Classes\\SystemFileAssociations\\"
                        + strFileFormat + "\\shell\\" + BaseWindow.m_appName + "CMCustom";
                if (KeyExists(contextMenuKeyPath))
                {
                    Registry.CurrentUser.DeleteSubKeyTree(contextMenuKeyPath);
                }
            }
            contextMenuKeyPath = "SOFTWARE\\Classes\\Directory\\shell\\" + BaseWindow.m_appName + "CMCustom";
            if (KeyExists(contextMenuKeyPath))
            {
                Registry.CurrentUser.DeleteSubKeyTree(contextMenuKeyPath);
            }
        }

        public static void RebuildContextMenu()
        {
            // first, remove old context menu
            DeleteContextMenu();

            // now get a list of every file in actions directory
            BatchJob tmpJob;
            int cmJobCount = 0;
            rootDir = BaseWindow.m_actionsDir;
            fileTree = new DirectoryTreeModel(rootDir);
            fileTree.RootDirectory = new UserDirectory(rootDir, null);
            fileTree.SetFilters(DirectoryTreeModel.GetFileTypeFilter("bj"), null);
            fileTree.Update();

            // iterate through all files in the root directory and build context menu from any if they exist
            foreach (UserFile jobFile in fileTree.RootDirectory.Files)
            {
                tmpJob = BatchJobLoader.LoadFromFile(jobFile.FilePath);
                // A non-empty context-menu icon path is what marks a job file as a context-menu
                // job, both here and in CountCMJobs.
                if (tmpJob.ContextMenuIconPath != "" && tmpJob.ContextMenuIconPath != null)
                {
                    AddJobToContextMenu(jobFile.FilePath);
                    cmJobCount++;
                }

                // We (currently) cannot display more than this many ZaltaRen Instant Action Jobs (a registry limitation)
                if (cmJobCount == 16)
                {
                    System.Windows.Forms.MessageBox.Show(Properties.Resources.MaximumCMJobsExceededWarning, "ZALTAREN");
                    return;
                }
            }

            // Also iterate through sub-folder files, as they aren't done recursively in the above root-directory method
            foreach (UserDirectory aSubFolder in fileTree.RootDirectory.Subfolders)
            {
                fileTree.RootDirectory = aSubFolder;
                fileTree.Update();
                foreach (UserFile jobFile in aSubFolder.Files)
                {
                    tmpJob = BatchJobLoader.LoadFromFile(jobFile.FilePath);
                    if (tmpJob.ContextMenuIconPath != "" && tmpJob.ContextMenuIconPath != null)
                    {
                        AddJobToContextMenu(jobFile.FilePath);
                        cmJobCount++;
                    }

                    // We (currently) cannot display more than this many ZaltaRen Instant Action Jobs (a registry limitation)
                    if (cmJobCount == 16)
                    {
                        System.Windows.Forms.MessageBox.Show(Properties.Resources.MaximumCMJobsExceededWarning, "ZALTAREN");
                        return;
                    }
                }
            }
        }

        public static bool KeyExists(string subKeyName)
        {
            // The opened key is only tested for null, then closed.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(subKeyName))
                return key != null;
        }

        public static void setAddToCM(bool check)
        {
            addToCM = check;
        }

        /// <summary>
        /// Uses the same rule and folder depth as RebuildContextMenu but has no 16-job cap. It also
        /// overwrites the shared rootDir and fileTree.
        /// </summary>
        public static int CountCMJobs()
        {
            // now get a list of every job file in /actions directory
            BatchJob tmpJob;
            int cmJobCount = 0;
            rootDir = BaseWindow.m_actionsDir;
            fileTree = new DirectoryTreeModel(rootDir);
            fileTree.RootDirectory = new UserDirectory(rootDir, null);
            fileTree.SetFilters(DirectoryTreeModel.GetFileTypeFilter("bj"), null);
            fileTree.Update();

            // iterate through all job files in the root directory and increment count from any if they exist
            foreach (UserFile jobFile in fileTree.RootDirectory.Files)
            {
                tmpJob = BatchJobLoader.LoadFromFile(jobFile.FilePath);
                if (tmpJob.ContextMenuIconPath != "" && tmpJob.ContextMenuIconPath != null)
                {
                    cmJobCount++;
                }
            }

            // Also iterate through sub-folder files, as they aren't done recursively in the above root-directory method
            foreach (UserDirectory aSubFolder in fileTree.RootDirectory.Subfolders)
            {
                fileTree.RootDirectory = aSubFolder;
                fileTree.Update();
                foreach (UserFile jobFile in aSubFolder.Files)
                {
                    tmpJob = BatchJobLoader.LoadFromFile(jobFile.FilePath);
                    if (tmpJob.ContextMenuIconPath != "" && tmpJob.ContextMenuIconPath != null)
                    {
                        cmJobCount++;
                    }
                }
            }

            return cmJobCount;
        }
    }
}
