/*
 * Supporting types for the batch converter. Metadata maps the host's summary codes to text values
 * and applies them onto a copy of a file's summary, merging keyword lists along the way. A
 * TaskList is an ordered list of Presets, each pairing a host preset blob with an owner and output
 * settings. The list keeps every Preset's Ordinal equal to its index and raises a change flag on
 * edits. Rules builds the accepted file extensions from the host's renderers, and BatchJobLoader
 * writes and reads a BatchJob as XML, clearing its change flags on success.
 */
using System;
using System.Resources;
using System.Text;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using ZaltaRen;

namespace BatchConverter
{
    /// <summary>
    /// Wraps a renderer; ToString gives its display text.
    /// </summary>
    public class RenderWrapper
    {
        private ISfRenderer rend;

        public ISfRenderer RenderObject { get { return rend; } }

        public RenderWrapper(ISfRenderer rendIn)
        {
            rend = rendIn;
        }

        public override string ToString()
        {
             // A null renderer shows the bc_null resource text. Otherwise the name and extension
             // go into the resource format, and an empty result falls back to the NoName text.
             if (rend == null)
                 return BatchConverter.Properties.Resources.bc_null;

             string str = String.Format(BatchConverter.Properties.Resources.bc_RenderWrapper_ToStrFmt, rend.Name, rend.Extension);

             if ((str == "") || (str == null))
                 return BatchConverter.Properties.Resources.bc_RenderWrapper_NoName;

             return str;
        }
    }

    /// <summary>
    /// An audio selection tied to a file or folder name; DoNotClose starts true and FileExt starts
    /// empty.
    /// </summary>
    public class FileRegion : SfAudioSelection
    {
        private String filename;
        private Boolean isFolder;
        private int walkDepth;
        private String fileExt = "";
        private Boolean doNotClose = true;

        public Boolean DoNotClose { get { return doNotClose; } set { doNotClose = value; } }
        private int WalkDepth
        {
            get { return walkDepth; }
            set { walkDepth = value; }
        }
        public String Filename
        {
            get { return filename; }
            set { filename = value; }
        }

        public Boolean IsFolder
        {
            get { return isFolder; }
            set { isFolder = value; }
        }
        public String FileExt
        {
            get { return fileExt; }
            set { fileExt = value; }
        }

        public FileRegion(String fname, SfAudioSelection asel) : base(asel)
        {
            filename = fname;
            walkDepth = 0;
        }
        /// <summary>
        /// A call with only two arguments binds to the constructor above, because C# prefers the
        /// overload that needs no default. Both leave DoNotClose true unless false is passed here.
        /// </summary>
        public FileRegion(String fname, SfAudioSelection asel, Boolean doNotCloseIn = true) : base(asel)
        {
            doNotClose = doNotCloseIn;
            filename = fname;
            walkDepth = 0;
        }
    }

    /// <summary>
    /// Adds nothing to ArrayList, so it accepts any object type.
    /// </summary>
    public class FileRegionCollection : ArrayList
    {
        public FileRegionCollection() : base() { }
    }

    #region Metadata

    public class Metadata
    {
        /// <summary>
        /// A value and its Force flag. In GetSummaryInfo, Force writes the text over an existing
        /// value, and Force with empty text clears the field.
        /// </summary>
        public class MetaItem
        {
            public MetaItem() {}
            public MetaItem(String val, Boolean forceUpdate)
            {
                force = forceUpdate;
                text = val;
            }

            public MetaItem(MetaItem item)
            {
                this.force = item.force;
                this.text = item.text;
            }
            Boolean force;
            String text;

            public Boolean Force
            {
                get { return force; }
                set { force = value; }
            }
            public String Text
            {
                get { return text; }
                set { text = value; }
            }
        }

        /// <summary>
        /// Keys are boxed UInt32 values. The indexer's UInt32 parameter keeps them to one type,
        /// since a boxed int with the same value would not find the entry.
        /// </summary>
        Hashtable list = new Hashtable();
        /// <summary>
        /// Set only by GetSummaryInfo; it stays zero until that runs.
        /// </summary>
        int changeCount;

        public int ChangeCount { get { return changeCount; } }
        public int Count { get { return list.Count; } }
        public Metadata() {  }

        /// <summary>
        /// A missing code reads as null, and setting null removes the entry, so the named
        /// properties below delete an item when given null.
        /// </summary>
        public MetaItem this[UInt32 fcc]
        {
            get { return (MetaItem)list[fcc]; }
            set { if(value == null) { list.Remove(fcc); } else { list[fcc] = value; } }
        }

        public static UInt32 fccArtist { get { return SfSummaryInfo.fccArtist; } }
        public static UInt32 fccAlbum { get { return SfSummaryInfo.fccAlbum; } }
        public static UInt32 fccTrackNo { get { return SfSummaryInfo.fccTrackNo; } }
        public static UInt32 fccTitle { get { return SfSummaryInfo.fccTitle; } }
        public static UInt32 fccGenre { get { return SfSummaryInfo.fccGenre; } }
        public static UInt32 fccSubject { get { return SfSummaryInfo.fccSubject; } }
        public static UInt32 fccEngineer { get { return SfSummaryInfo.fccEngineer; } }
        public static UInt32 fccCopyright { get { return SfSummaryInfo.fccCopyright; } }
        public static UInt32 fccCreationDate { get { return SfSummaryInfo.fccCreationDate; } }
        public static UInt32 fccComments { get { return SfSummaryInfo.fccComments; } }
        public static UInt32 fccLocation { get { return SfSummaryInfo.fccLocation; } }
        public static UInt32 fccWebPage { get { return SfSummaryInfo.fccWebPage; } }
        public static UInt32 fccKeywords { get { return SfSummaryInfo.fccKeywords; } }
        
        
        public MetaItem Artist { get { return this[fccArtist]; } set { this[fccArtist] = value; } }
        public MetaItem Album { get { return this[fccAlbum]; } set { this[fccAlbum] = value; } }
        public MetaItem TrackNo { get { return this[fccTrackNo]; } set { this[fccTrackNo] = value; } }
        public MetaItem Title   { get { return this[fccTitle  ]; } set { this[fccTitle  ] = value; } }
        public MetaItem Genre  { get  { return this[fccGenre  ]; } set { this[fccGenre] = value; } }
        public MetaItem Subject { get { return this[fccSubject]; } set { this[fccSubject] = value; } }
        public MetaItem Engineer { get { return  this[fccEngineer  ]; } set { this[fccEngineer] = value; } }
        public MetaItem Copyright { get { return this[fccCopyright]; } set { this[fccCopyright] = value; } }
        public MetaItem CreationDate { get { return this[fccCreationDate]; } set { this[fccCreationDate] = value; } }
        public MetaItem Comments { get { return this[fccComments]; } set { this[fccComments] = value; } }
        public MetaItem Location { get { return this[fccLocation]; } set { this[fccLocation] = value; } }
        public MetaItem WebPage { get { return this[fccWebPage]; } set { this[fccWebPage] = value; } }
        public MetaItem Keywords { get { return this[fccKeywords]; } set { this[fccKeywords] = value; } }

        /// <summary>
        /// Merges two semicolon-separated keyword lists: entries are trimmed, sorted, stripped of
        /// blanks and duplicates, and joined with "; ". Example: "rock; pop" and "jazz;rock;" give
        /// the entries rock, pop, jazz, rock and an empty one. These sort to "", jazz, pop, rock,
        /// rock and come out as "jazz; pop; rock".
        /// </summary>
        public static String MergeKeywords(String szKeys1, String szKeys2)
        {
            String[] keys1 = null;
            String[] keys2 = null;

            // If the second list is null or empty, the first is returned as it stands, untrimmed
            // and with any duplicates; if the first is null or empty as well, the result is null.
            if( szKeys2 == null || szKeys2 == "")
            {
                if(szKeys1 != "") 
                {
                    return szKeys1;
                }
                else
                {
                    return null;
                }
            }

            // Likewise, the second list is returned untouched when the first is null or empty.
            if ( szKeys1 == null || szKeys1 == "")
            {
                return szKeys2;
            }

            keys1 = szKeys1.Split(';');
            keys2 = szKeys2.Split(';');

            String[] keys = new String[keys1.Length + keys2.Length];
            for (int i = 0; i < keys1.Length; i++)
            {
                keys[i] = keys1[i].Trim();
            }
            for (int j = 0; j < keys2.Length; j++)
            {
                keys[j + keys1.Length] = keys2[j].Trim();
            }
            // Split yields no nulls, so after sorting any empty entries come first; the loop below
            // skips past them.
            Array.Sort(keys);
            int zero = 0;
            for (zero = 0; zero < keys.Length; zero++)
            {
                if (keys[zero] != null && keys[zero].Length > 0)
                    break;
            }

            if (zero >= keys.Length)
            { // no non-empty entries in strings
                return null;
            }

            // The capacity is only a first guess of 16 characters per entry; the builder grows as
            // needed.
            StringBuilder outKeys = new StringBuilder((keys.Length - zero) * 16);
            outKeys.Append(keys[zero]);
            for (int i = zero + 1; i < keys.Length; i++)
            {
                // Sorting puts equal entries next to each other, so comparing with the previous
                // one drops repeats. The comparison is case-sensitive, so "Rock" and "rock" are
                // both kept.
                if (String.Compare(keys[i - 1], keys[i]) != 0 && keys[i].Length > 0)
                {
                    outKeys.AppendFormat("; {0}", keys[i]);
                }
            }
            return outKeys.ToString();
        }

        public void Clear()
        {
            list.Clear();
        }

        /// <summary>
        /// Returns a copy of summaryIn with this set's values applied. changeCount counts how many
        /// keys were written.
        /// </summary>
        public SfSummaryInfo GetSummaryInfo(ISfFileSummaryInfo summaryIn)
        {
            // Entries with empty text and no Force are skipped. Example: the file has Title "A"
            // and the set has Title "B" without Force, so "A" stays and nothing is counted. With
            // Force, "B" is written and changeCount becomes 1.
            changeCount = 0;
            SfSummaryInfo summaryInfo = new SfSummaryInfo();
            summaryInfo.SetFrom(summaryIn);
            foreach (UInt32 k in list.Keys)
            {
                MetaItem entry = (MetaItem)list[k];
                if (entry.Text != "" || entry.Force)
                {
                    // Unforced keywords are merged with the file's own, and they are counted even
                    // when the merge leaves the text unchanged.
                    if (k == Metadata.fccKeywords && !entry.Force)
                    {
                        changeCount++;
                        summaryInfo[k] = MergeKeywords(summaryInfo[k], entry.Text);
                    }
                    else if (entry.Force || summaryInfo[k] == null)
                    {
                        // Other fields are written only when forced or when the file has no value
                        // yet; a forced empty text stores null, which clears the field.
                        changeCount++;
                        summaryInfo[k] = ((entry.Text != "") ? entry.Text : null);
                    }
                }
            }
            return summaryInfo;
        }

        /// <summary>
        /// Each MetaItem is copied, so edits to the clone's items do not reach this set;
        /// changeCount starts at zero in the clone.
        /// </summary>
        public Metadata Clone()
        {
            Metadata newMeta = new Metadata();
            foreach (UInt32 code in list.Keys)
            {
                newMeta[code] = new MetaItem(this[code]);
            }

            return newMeta;
        }
    }

    #endregion

    /// <summary>
    /// One step of a task list: a host preset blob, the name of its owner, and output folder and
    /// file append settings. Ordinal mirrors the position in its TaskList, and ID starts at -1.
    /// </summary>
    public class Preset
    {
        int ordinal;

        String ownerNameText; // e.g. ACM, MPEG, CD, whatever - for Type
        
        ISfGenericPreset presetBlob; // preset as saved by Forge
        String loadFailure; // null if loaded correctly, otherwise a failure description
        
        String outFolder;
        Boolean outPreserveSubfolders;
        String outFileAppend;

        /// <summary>
        /// Not saved; TaskList sets it whenever presets are added, inserted, removed or moved.
        /// </summary>
        [XmlIgnore]
        public int Ordinal { get { return ordinal; } set { ordinal = value; } }

        /// <summary>
        /// True while a failure text is held. It is set when PresetOwner cannot find an owner and
        /// cleared when a non-null blob is assigned through PresetBlob. Being read-only, it is not
        /// written to the XML.
        /// </summary>
        public Boolean LoadFailure { get { return loadFailure != null; } }

        [XmlIgnore]
        public ISfGenericPreset PresetBlob
        {
            get { return presetBlob; }
            set
            {
                presetBlob = value;
                if (presetBlob != null)
                    loadFailure = null;
            }
        }

        public String OwnerNameText
        {
            get { return ownerNameText; }
            set { ownerNameText = value; }
        }

        /// <summary>
        /// True only for an effect preset with data whose owner reports VST; the owner of an effect
        /// preset is taken to be an ISfGenericEffect.
        /// </summary>
        [XmlIgnore]
        public Boolean IsVST
        {
            get
            {
                if ((presetBlob != null) && (presetBlob.Size > 0) && presetBlob.IsEffectPreset)
                {
                    ISfGenericEffect eff = (ISfGenericEffect)presetBlob.Owner;
                    return eff.IsVST;
                }
                return false;
            }
        }

        public String GetDisplayText()
        {
            if(loadFailure != null)
                return loadFailure;
            
            return ownerNameText;
        }

        /// <summary>
        /// Empty when there is no blob; setting a name creates a blob first if needed.
        /// </summary>
        public String PresetName
        {
            get { return (presetBlob == null) ? "" : presetBlob.Name;  }
            set
            {
                if (presetBlob == null)
                    presetBlob = new SfGenericPreset();

                presetBlob.Name = value;
            }
        }

        public byte[] PresetData
        {
            // With no blob set there is no data, and nothing is written.
            get { return (presetBlob == null) ? null : presetBlob.Bytes; }
            
            // Also creates the blob if none exists, so either this setter or PresetName gives
            // PresetOwner's setter a blob to work on.
            set
            {
                if (presetBlob == null)
                    presetBlob = new SfGenericPreset();
                
                presetBlob.Bytes = value;
            }
        }

        [XmlIgnore]
        public int PresetDataSize { get { return (presetBlob == null) ? 0 : presetBlob.Size; } }

        /// <summary>
        /// Gives the owner's GUID, or its name when it has no GUID, which the setter can pass to
        /// FindEffect or FindRenderer. Without a blob or an owner, OwnerNameText is returned
        /// instead. Effect presets cast the owner to an effect; all others cast it to a renderer.
        /// </summary>
        public String PresetOwner
        {
            get
            {
                if(presetBlob == null || presetBlob.Owner == null)
                    return ownerNameText;

                if(presetBlob.IsEffectPreset)
                {
                    ISfGenericEffect eff = (ISfGenericEffect)this.presetBlob.Owner;
                    if(eff != null)
                        return (eff.Guid == null) ? eff.Name : eff.Guid;
                }

                ISfRenderer renderer = (ISfRenderer)presetBlob.Owner;

                if(renderer != null)
                    return (renderer.Guid == null) ? renderer.Name : renderer.Guid;

                return null;
            }

            // Does nothing when the blob already has an owner, when OwnerNameText holds the
            // same-as-source text, or when there is no host application. It reads
            // presetBlob.Owner, so a blob must already exist.
            set
            {
                if (presetBlob.Owner != null)
                    return;

                if (OwnerNameText == Rules.SameAsSource)
                    return;

                Object owner = null;

                if (Script.Application == null)
                    return;
                
                // Effects are searched first, then renderers; the found object's name replaces
                // OwnerNameText.
                ISfGenericEffect effect = Script.Application.FindEffect(value);

                if (effect != null)
                {
                    this.OwnerNameText = effect.Name;
                    owner = effect;
                }
                else
                {
                    ISfRenderer renderer = Script.Application.FindRenderer(value, "");

                    if (renderer != null)
                    {
                        this.OwnerNameText = renderer.Name;
                        owner = renderer;
                    }
                }
                
                presetBlob.Owner = owner;

                // The message uses the stored owner name and the searched value; LoadFailure then
                // reports true and GetDisplayText shows this message.
                if (owner == null)
                {
                    loadFailure = String.Format(BatchConverter.Properties.Resources.bc_PresetOwner_NotFound, ownerNameText, value);
                }
            }
        }

        public String OutFolder
        {
            get { return outFolder; }
            set { outFolder = value; }
        }

        public long ID
        {
            get { return id; }
            set { id = value; }
        }

        public Boolean OutPreserveSubfolders
        {
            get { return outPreserveSubfolders; }
            set { outPreserveSubfolders = value; }
        }

        public String OutFileAppend
        {
            get { return outFileAppend; }
            set { outFileAppend = value; }
        }

        /// <summary>
        /// Stays -1 until ID is set.
        /// </summary>
        long id = -1;

        public Preset()
        {}

        /// <summary>
        /// The memberwise copy keeps the ordinal, ID, owner name, failure text and output settings.
        /// Only the blob is replaced, by a new SfGenericPreset built from the original, so the two
        /// presets do not share one blob object.
        /// </summary>
        public Preset ClonePreset()
        {
            Preset p = (Preset)this.MemberwiseClone();

            if (p.presetBlob != null)
                p.presetBlob = new SfGenericPreset(presetBlob);

            return p;
        }

        public override String ToString()
        {
            // Example: display text "Render" and preset name "Default" give "Render - Default"; a
            // failed preset shows its failure text in front.
            return String.Format("{0} - {1}", GetDisplayText(), PresetName);
        }
    }

    /// <summary>
    /// Keeps each Preset's Ordinal equal to its index and sets HasChanged on every edit made
    /// through its own members. The inherited Clear and RemoveAt(int) neither renumber nor set the
    /// flag.
    /// </summary>
    public class TaskList : CollectionBase
    {
        private Boolean hasChanged;

        public Boolean HasChanged { get { return hasChanged; } set { hasChanged = value; } }

        public TaskList()
        {
            hasChanged = false;
        }

        public Preset this[int i]
        {
            get { return ((Preset)List[i]); }
            // Replacing an item marks the list changed but leaves the new item's Ordinal as it
            // was.
            set { this.hasChanged = true; List[i] = value; }
        }

        public int Add(Preset value)
        {
            int i = List.Add(value);
            this[i].Ordinal = i;
            this.hasChanged = true;
            return i;
        }

        public int IndexOf(Preset value)
        {
            return (List.IndexOf(value));
        }

        public void Insert(int index, Preset value)
        {
            // Items from the new one on have shifted up by one, so their ordinals are renumbered.
            List.Insert(index, value);
            for (int i = index; i < List.Count; i++)
            {
                this[i].Ordinal = i;
            }
            this.hasChanged = true;
        }

        /// <summary>
        /// The preset must be in the list; otherwise IndexOf gives -1 and RemoveAt throws. Returns
        /// the neighbour to select next: the previous item, the new first item when the first was
        /// removed, or null once the list is empty. Example: in [A, B, C], removing B returns A and
        /// removing A returns B.
        /// </summary>
        public Preset RemoveAt(Preset value)
        {
            int index = List.IndexOf(value);
            List.RemoveAt(index);
            for (int i = index; i < List.Count; i++)
            {
                this[i].Ordinal = i;
            }

            this.hasChanged = true;

            if (index != 0)
                return (Preset)List[index - 1];
            else if (List.Count > 0)
                return (Preset)List[index];

            return null;
        }

        public Boolean Contains(Preset value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// Moves every preset whose owner, file append and folder all hold the same-as-source text
        /// to the end, keeping their order. Example: [S1, X, S2] becomes [X, S2, S1] after the
        /// first move and [X, S1, S2] after the second.
        /// </summary>
        public void ReorderRenderers()
        {
            // collect all the same as source renderers that have no custom template or folder or append string
            ArrayList sameas = new ArrayList();
            // Matches are collected first because RemoveAt and Add below change the list, which
            // would make this foreach throw.
            foreach (Preset p in this)
            {
                if (p.OwnerNameText == Rules.SameAsSource &&
                    p.OutFileAppend == Rules.SameAsSource &&
                    p.OutFolder == Rules.SameAsSource)
                {
                    sameas.Add(p);
                }
            }

            if (sameas.Count >= 1)
            {
                // Skipped only when the first match is already last, which means it is the only
                // match.
                if (sameas[0] != this[this.Count - 1])
                {
                    this.hasChanged = true;
                    Preset p;
                    // move all of them to the end
                    for (int i = 0; i < sameas.Count; i++)
                    {
                        p = (Preset)sameas[i];
                        RemoveAt(p);
                        Add(p);
                    }
                }
            }
        }

        /// <summary>
        /// Swaps the preset with the one before it; the first item stays where it is. Example: in
        /// [A, B, C], MoveUp(C) removes index 2 and inserts at 1, giving [A, C, B], then renumbers
        /// indexes 1 and 2. The preset must be in the list, or RemoveAt(-1) throws.
        /// </summary>
        public void MoveUp(Preset value)
        {
            if (List.IndexOf(value) != 0)
            {
                int start = List.IndexOf(value);
                int end = List.IndexOf(value) - 1;
                List.RemoveAt(start);
                List.Insert(end, value);
                this[start].Ordinal = start;
                this[end].Ordinal = end;
                this.hasChanged = true;
            }
        }

        /// <summary>
        /// The mirror of MoveUp; the last item stays where it is. Example: MoveDown(A) on [A, B, C]
        /// gives [B, A, C]. The preset must be in the list here too.
        /// </summary>
        public void MoveDown(Preset value)
        {
            int count = this.List.Count - 1;
            if (this.List.IndexOf(value) < count)
            {
                int start = List.IndexOf(value);
                int end = List.IndexOf(value) + 1;
                this.List.RemoveAt(start);
                this.List.Insert(end, value);
                this[start].Ordinal = start;
                this[end].Ordinal = end;
                this.hasChanged = true;
            }
        }

        /// <summary>
        /// Counts presets whose PresetOwner lookup failed.
        /// </summary>
        public int CheckForErrors()
        {
            int errcount = 0;

            foreach (Preset p in this)
            {
                if (p.LoadFailure)
                    errcount++;
            }

            return errcount;
        }

        /// <summary>
        /// Add renumbers the copies and sets the flag, so the flag is cleared afterwards.
        /// </summary>
        public TaskList Clone()
        {
            TaskList t = new TaskList();

            foreach (Preset p in this)
                t.Add(p.ClonePreset());

            t.hasChanged = false;

            return t;
        }
    }

    
    /// <summary>
    /// Builds the file extension lists from the host's renderers, so the constructor needs
    /// Script.Application to be set.
    /// </summary>
    public class Rules
    {
        private String effectsIgnore;
        private String extInclude = "";
        private String extIncludeInstruments = "";
        private String extExclude;
        private String rendNoCustom;

        public Rules()
        {
            extExclude = "*.ini;*.bat;*.sfk;*.sfl;*.doc;*.dll;*.exe;*.jpg;*.jpeg;*.tmp";
            effectsIgnore = BatchConverter.Properties.Resources.bc_IgnoredEffects;
            // Plain extensions, searched as one string by NoCustomTemplate.
            rendNoCustom = "vox;ivc;au;dig";
            same = BatchConverter.Properties.Resources.bc_Rules_SameAsSource;

            IScriptableApp app = Script.Application;
            foreach (ISfRenderer rend in app.Renderers)
            {
                if (rend.IsInstrument)
                {
                    // The fields start empty, which gives a list like "*.wav;*.mp3;".
                    extIncludeInstruments += "*." + rend.Extension + ";";
                }
                else 
                {
                    extInclude += "*." + rend.Extension + ";";
                }

            }

            // Removes the trailing separator. If no renderer of that kind exists, the field stays
            // empty.
            extInclude = extInclude.TrimEnd(';');
            extIncludeInstruments = extIncludeInstruments.TrimEnd(';');
        }

        public String EffectsIgnore
        {
            get { return effectsIgnore; }
        }
        public String ExtInclude
        {
            get { return extInclude; }
        }
        public String ExtIncludeInstrument
        {
            get { return extIncludeInstruments; }
        }

        public String RendNoCustom
        {
            get { return rendNoCustom; }
        }

        /// <summary>
        /// Example: "Song.WAV" becomes ".wav" and is looked up as "*.wav", first among the renderer
        /// extensions and then among the instrument ones. Only the file name is lowercased.
        /// </summary>
        public Boolean IsValidFileExtension(String filename)
        {
            filename = filename.ToLower();
            // The whole "*.ext" entry must match, so ".mp" or a name with no extension is not valid.
            int isValidIdx = Array.IndexOf(extInclude.Split(';'), "*" + Path.GetExtension(filename));
            if (isValidIdx < 0)
                isValidIdx = Array.IndexOf(extIncludeInstruments.Split(';'), "*" + Path.GetExtension(filename));

            return (isValidIdx >= 0);
        }

        public Boolean IsValidInstrumentExtension(String filename)
        {
            filename = filename.ToLower();
            int isValidIdx = Array.IndexOf(extIncludeInstruments.Split(';'), "*" + Path.GetExtension(filename));

            return (isValidIdx >= 0);
        }

        /// <summary>
        /// Example: "AU" becomes "au", which is found in "vox;ivc;au;dig", so the result is true;
        /// "wav" gives -1, so false.
        /// </summary>
        public Boolean NoCustomTemplate(String extIn)
        {
            String ext = extIn.ToLower();
            int idx = rendNoCustom.IndexOf(ext);

            return ( idx >= 0 );
        }

        public String ExtExclude
        {
            get { return extExclude; }
        }

        /// <summary>
        /// Read from the resources once, when the class is first used.
        /// </summary>
        static String same = BatchConverter.Properties.Resources.bc_Rules_SameAsSource;
        public static String SameAsSource
        {
            get { return same; }
        }

    }


    public class BatchJobLoader
    {
        /// <summary>
        /// Any serializer exception is swallowed and false is returned; only a full success marks
        /// the job saved. The stream is left open for the caller.
        /// </summary>
        public static Boolean XmlSerialize(Stream stm, BatchJob job)
        {
            Boolean success = false;

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(BatchJob));
                serializer.Serialize(stm, job);
                success = true;
            }
            catch (System.Exception) { }
            finally
            {
                if (success)
                    job.Saved();
            }

            return success;
        }

        /// <summary>
        /// Returns null when the stream does not hold a readable job; a loaded job has its change
        /// flags cleared. Exceptions from creating the serializer are not caught.
        /// </summary>
        public static BatchJob XmlDeSerialize(Stream stm)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(BatchJob));

            BatchJob job = null;

            try
            {
                job = (BatchJob)serializer.Deserialize(stm);
            }
            catch(System.Exception) { }
            finally
            {
                if (job != null)
                    job.Loaded();
            }

            return job;
        }

        public static bool SaveToFile(BatchJob job, String destFileName)
        {
            bool result = false;

            // A read-only file is left in place and false is returned. Any other existing file is
            // replaced only once the job has been written in full beside it.
            if (File.Exists(destFileName))
            {
                if ((File.GetAttributes(destFileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    return result;
                }
            }

            // Example: "job.xml" is first written as "job.xml.tmp"; FileMode.Create overwrites an
            // old temp file.
            string tmpFileName = destFileName + ".tmp";
            FileStream fs = new FileStream(tmpFileName, FileMode.Create);

            if (fs == null)
                return false;

            result = XmlSerialize(fs, job);

            fs.Close();

            if (result)
            {
                // The old file is deleted first because File.Move does not overwrite an existing
                // destination.
                if (File.Exists(destFileName)) File.Delete(destFileName);
                File.Move(tmpFileName, destFileName);
            }
            else
            {
                File.Delete(tmpFileName);
            }

            return result;
        }

        /// <summary>
        /// File.OpenRead throws when the file cannot be opened, and that is not caught here;
        /// unreadable content gives null. Filename is set from the path because the XML does not
        /// carry it.
        /// </summary>
        public static BatchJob LoadFromFile(string sourceFileName)
        {
            FileStream fs = File.OpenRead(sourceFileName);

            if (fs == null)
                return null;

            BatchJob job = XmlDeSerialize(fs);

            fs.Close();

            if (job != null)
            {
                job.Filename = sourceFileName;
            }

            return job;
        }
    }
}
