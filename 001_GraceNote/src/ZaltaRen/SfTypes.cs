/*
 * Holds the value types that scripts and the host pass to each other over COM. ScriptArg splits
 * one argument piece into a name and a value. SfWaveFormat maps a format tag and bit depth to a
 * sample type. The selection, marker and marker-list classes carry sample ranges;
 * SfAudioMarkerList can read its markers from a host file. SfGenericPreset resolves its typed
 * fields through one ScriptHost that all instances share. SfSummaryInfo stores metadata keyed by
 * four-character code and exposes its keys to COM through SfEnumVariant.
 */
namespace ZaltaRen
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;

    /// <summary>
    /// One script argument, built from one '&'-separated piece: Name is the text before the first
    /// '=', Value the rest (both trimmed). A piece with no '=' has an empty Value.
    /// </summary>
    [ComVisible(false)]
    public class ScriptArg
    {
        private string m_szName;
        private string m_szValue;

        /// <summary>
        /// szArg must not be null. Only the first '=' splits the text, and trimming happens after
        /// the split, so " a = b=c " gives Name "a" and Value "b=c".
        /// </summary>
        public ScriptArg(string szArg)
        {
            int pos = szArg.IndexOf('=');
            m_szName = (pos < 0 ? szArg : szArg.Substring(0, pos)).Trim();
            m_szValue = (pos < 0 ? "" : szArg.Substring(pos + 1)).Trim();
        }

        public string Name { get { return m_szName; } }
        public string Value { get { return m_szValue; } }
    }

    /// <summary>
    /// Sample type, rate and channel count of a stream of audio.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual)]
    public class SfWaveFormat
    {
        private SfSampleType m_eType;
        private uint m_cSampleRate;
        private uint m_cChannels;

        public SfWaveFormat(SfSampleType eType, uint cSampleRate, uint cChannels)
        {
            m_eType = eType;
            m_cSampleRate = cSampleRate;
            m_cChannels = cChannels;
        }

        public SfSampleType SampleType { get { return m_eType; } }
        public uint SampleRate { get { return m_cSampleRate; } }
        public uint Channels { get { return m_cChannels; } }

        /// <summary>
        /// Checks the tag first and then the bits; any pair that is not listed falls through to
        /// Unknown. For example, PCM with 20 bits matches no inner case, breaks out and gives
        /// Unknown, while IEEE_FLOAT with 64 bits gives WavDouble.
        /// </summary>
        public static SfSampleType SampleTypeFromWfxTagAndBits(SfWfxTag eTag, uint cBits)
        {
            switch (eTag)
            {
                case SfWfxTag.PCM:
                    switch (cBits)
                    {
                        case 8: return SfSampleType.Wav8;
                        case 16: return SfSampleType.Wav16;
                        case 24: return SfSampleType.Wav24;
                        case 32: return SfSampleType.Wav32;
                    }
                    break;
                case SfWfxTag.IEEE_FLOAT:
                    if (32 == cBits) return SfSampleType.WavFloat;
                    if (64 == cBits) return SfSampleType.WavDouble;
                    break;
                // This tag does not look at cBits at all.
                case SfWfxTag.PCM24_UNPACKED:
                    return SfSampleType.Unpacked24;
                // Signed PCM maps only at 8 bits; any other depth gives Unknown.
                case SfWfxTag.PCM_SIGNED:
                    if (8 == cBits) return SfSampleType.Signed8;
                    break;
                case SfWfxTag.PCM_BIGENDIAN:
                    switch (cBits)
                    {
                        case 16: return SfSampleType.Aif16;
                        case 24: return SfSampleType.Aif24;
                        case 32: return SfSampleType.Aif32;
                    }
                    break;
                case SfWfxTag.PCM_RIGHT_ALIGNED:
                    if (16 == cBits) return SfSampleType.RightAligned16;
                    if (24 == cBits) return SfSampleType.RightAligned24;
                    break;
            }
            return SfSampleType.Unknown;
        }
    }

    /// <summary>
    /// A range of a file in samples. A negative Length reaches to the end of the file.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual)]
    public class SfAudioSelection
    {
        private long m_ccStart;
        private long m_ccLength;

        public SfAudioSelection(long ccStart, long ccLength)
        {
            m_ccStart = ccStart;
            m_ccLength = ccLength;
        }

        /// <summary>
        /// Copies the Start and Length values, so setting either property on one object afterwards
        /// does not affect the other.
        /// </summary>
        public SfAudioSelection(SfAudioSelection asel) : this(asel.Start, asel.Length)
        {
        }

        /// <summary>
        /// The whole file.
        /// </summary>
        public static SfAudioSelection All { get { return new SfAudioSelection(0, -1); } }

        /// <summary>
        /// Unlike SfAudioMarker, both Start and Length can be set after construction.
        /// </summary>
        public long Start { get { return m_ccStart; } set { m_ccStart = value; } }
        public long Length { get { return m_ccLength; } set { m_ccLength = value; } }
    }

    /// <summary>
    /// A marker (no length) or a region (with a length) in a file.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual)]
    public class SfAudioMarker
    {
        [ComVisible(true), Flags]
        public enum SetMarkerFlags
        {
            None = 0,
        }

        private long m_ccStart;
        private long m_ccLength;
        /// <summary>
        /// Set only by the two-argument constructor. IsRegion therefore depends on which
        /// constructor was used, not on Length, so a region created with length 0 still reports
        /// IsRegion as true.
        /// </summary>
        private bool m_fIsRegion;

        /// <summary>
        /// Builds a plain marker: Length stays 0 and IsRegion stays false.
        /// </summary>
        public SfAudioMarker(long ccPosition)
        {
            m_ccStart = ccPosition;
        }

        public SfAudioMarker(long ccPosition, long ccLength)
        {
            m_ccStart = ccPosition;
            m_ccLength = ccLength;
            m_fIsRegion = true;
        }

        public long Start { get { return m_ccStart; } }
        public long Length { get { return m_ccLength; } }
        public bool IsRegion { get { return m_fIsRegion; } }
        /// <summary>
        /// Name and Ident are not set by either constructor, so they stay null and 0 until
        /// assigned.
        /// </summary>
        public string Name { get; set; }
        public int Ident { get; set; }
    }

    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual)]
    public class SfAudioMarkerList
    {
        private SfAudioMarker[] m_ary;

        /// <summary>
        /// Takes a snapshot: it reads MarkerCount once and fetches markers 0 through Count-1 by
        /// index, so markers the host adds later are not in this list.
        /// </summary>
        public SfAudioMarkerList(ISfFileHost host)
        {
            m_ary = new SfAudioMarker[host.MarkerCount];
            for (int i = 0; i < m_ary.Length; ++i)
            {
                m_ary[i] = host.GetMarker(i);
            }
        }

        /// <summary>
        /// Keeps the given array itself without copying it, so later writes into that array show
        /// through this list.
        /// </summary>
        public SfAudioMarkerList(SfAudioMarker[] ary)
        {
            m_ary = ary;
        }

        public int Count { get { return m_ary.Length; } }
        /// <summary>
        /// An index outside 0..Count-1 throws IndexOutOfRangeException.
        /// </summary>
        public SfAudioMarker this[int index] { get { return m_ary[index]; } }
    }

    /// <summary>
    /// An effect preset or a render template: a name, the owner's data bytes and the owner
    /// (an ISfGenericEffect or an ISfRenderer).
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class SfGenericPreset : ISfGenericPreset
    {
        /// <summary>
        /// Created on the first Fields read and then shared by every SfGenericPreset.
        /// </summary>
        private static ScriptHost s_fieldsHost;
        /// <summary>
        /// Starts as an empty array, but the Bytes setter also accepts null, which is why Size
        /// checks for null.
        /// </summary>
        private byte[] m_abData = new byte[0];

        public SfGenericPreset()
        {
        }

        /// <summary>
        /// Copies Name, Desc, Tag and Owner as they are but clones the data bytes, so the two
        /// presets' data can change independently; null source bytes leave this preset with the
        /// empty array.
        /// </summary>
        public SfGenericPreset(ISfGenericPreset preset)
        {
            Name = preset.Name;
            Desc = preset.Desc;
            Tag = preset.Tag;
            Owner = preset.Owner;
            if (null != preset.Bytes)
            {
                m_abData = (byte[])preset.Bytes.Clone();
            }
        }

        /// <summary>
        /// The data stays empty until Bytes is set.
        /// </summary>
        public SfGenericPreset(string name, ISfGenericEffect owner)
        {
            Name = name;
            Owner = owner;
        }

        public string Name { get; set; }
        public int Size { get { return (null == m_abData) ? 0 : m_abData.Length; } }
        public string Desc { get; set; }
        public object Tag { get; set; }
        public byte[] Bytes { get { return m_abData; } set { m_abData = value; } }

        /// <summary>
        /// The preset's fields, for owners that say which PresetFieldsID they use.
        /// </summary>
        public object Fields
        {
            get
            {
                // An owner that is null or is not an ISfForgeObject gives null without creating
                // the shared host.
                ISfForgeObject owner = Owner as ISfForgeObject;
                if (null == owner)
                {
                    return null;
                }
                // One host serves every preset.
                if (null == s_fieldsHost)
                {
                    s_fieldsHost = new ScriptHost();
                }
                // The owner's PresetFieldsId attribute is cast to PresetFieldsID and passed,
                // together with this preset, to the shared host, which returns the fields object.
                return s_fieldsHost.PresetFields(
                    (PresetFieldsID)owner.AttributeU(ForgeObjectAttributeType.PresetFieldsId), this);
            }
        }

        public bool IsReadOnly { get { return false; } }
        public bool IsFixedSize { get { return false; } }
        /// <summary>
        /// Both this check and IsRenderTemplate are false when Owner is null or of any other type.
        /// </summary>
        public bool IsEffectPreset { get { return Owner is ISfGenericEffect; } }
        public bool IsRenderTemplate { get { return Owner is ISfRenderer; } }
        public bool IsUserUnsavedTemplate { get { return false; } }
        public object Owner { get; set; }
    }

    /// <summary>
    /// File summary (metadata) items keyed by four-character code; enumerating it gives the codes.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class SfSummaryInfo : ISfFileSummaryInfo
    {
        /// <summary>
        /// These codes are the keys the named properties at the bottom of the class read and write
        /// through the indexer.
        /// </summary>
        public const uint fccArtist = 1414676809u;        // IART
        public const uint fccAlbum = 1129468745u;         // IPRD
        public const uint fccTrackNo = 1262703188u;       // TRCK
        public const uint fccTitle = 1296125513u;         // INAM
        public const uint fccGenre = 1380861769u;         // IGNR
        public const uint fccSubject = 1245860681u;       // ISBJ
        public const uint fccEngineer = 1196311881u;      // IENG
        public const uint fccCopyright = 1347371849u;     // ICOP
        public const uint fccCreationDate = 1146241865u;  // ICRD
        public const uint fccComments = 1414349641u;      // ICMT
        public const uint fccLocation = 1094930252u;      // LOCA
        public const uint fccWebPage = 1280464212u;       // TURL
        public const uint fccKeywords = 1497713481u;      // IKEY

        /// <summary>
        /// SortedList keeps the keys ordered, so enumeration yields the codes in ascending numeric
        /// order.
        /// </summary>
        private SortedList m_items = new SortedList();

        /// <summary>
        /// Replaces every item with those from summary. It clears first, so a null summary leaves
        /// this object empty, and passing this object itself also empties it because there is
        /// nothing left to copy. Values are copied through the indexer, so null or empty values in
        /// the source are dropped.
        /// </summary>
        public void SetFrom(ISfFileSummaryInfo summary)
        {
            m_items.Clear();
            if (null == summary)
            {
                return;
            }
            foreach (uint fcc in summary)
            {
                this[fcc] = summary[fcc];
            }
        }

        /// <summary>
        /// A missing item reads as null; setting null or "" removes it.
        /// </summary>
        public string this[uint fcc]
        {
            // A code that is not present returns null from the list, and the cast keeps it null.
            get { return (string)m_items[fcc]; }
            set
            {
                if (string.IsNullOrEmpty(value))
                    m_items.Remove(fcc);
                else
                    m_items[fcc] = value;
            }
        }

        public int Count { get { return m_items.Count; } }
        /// <summary>
        /// COM clients get an IEnumVARIANT over the live key collection, and GetEnumerator serves
        /// managed foreach. Changing items while either enumerator is in use makes its next move
        /// throw InvalidOperationException.
        /// </summary>
        public IEnumVARIANT _NewEnum { get { return new SfEnumVariant(m_items.Keys); } }
        public IEnumerator GetEnumerator() { return m_items.Keys.GetEnumerator(); }

        public string Artist { get { return this[fccArtist]; } set { this[fccArtist] = value; } }
        public string Album { get { return this[fccAlbum]; } set { this[fccAlbum] = value; } }
        public string TrackNo { get { return this[fccTrackNo]; } set { this[fccTrackNo] = value; } }
        public string Title { get { return this[fccTitle]; } set { this[fccTitle] = value; } }
        public string Genre { get { return this[fccGenre]; } set { this[fccGenre] = value; } }
        public string Subject { get { return this[fccSubject]; } set { this[fccSubject] = value; } }
        public string Engineer { get { return this[fccEngineer]; } set { this[fccEngineer] = value; } }
        public string Copyright { get { return this[fccCopyright]; } set { this[fccCopyright] = value; } }
        public string CreationDate { get { return this[fccCreationDate]; } set { this[fccCreationDate] = value; } }
        public string Comments { get { return this[fccComments]; } set { this[fccComments] = value; } }
        public string Keywords { get { return this[fccKeywords]; } set { this[fccKeywords] = value; } }
        public string Location { get { return this[fccLocation]; } set { this[fccLocation] = value; } }
        public string WebPage { get { return this[fccWebPage]; } set { this[fccWebPage] = value; } }
    }

    /// <summary>
    /// IEnumVARIANT over a managed collection, for the lists' _NewEnum.
    /// </summary>
    [ComVisible(false)]
    public class SfEnumVariant : IEnumVARIANT
    {
        private IEnumerable m_items;
        private IEnumerator m_enum;

        public SfEnumVariant(IEnumerable items)
        {
            m_items = items;
            m_enum = items.GetEnumerator();
        }

        /// <summary>
        /// Returns at most one item per call, whatever celt asks for. For example, celt 5 with
        /// items left sets rgvar to one item, writes 1 to pceltFetched and returns S_OK; at the
        /// end, or with celt 0, it writes 0 and returns S_FALSE. The count is written only when the
        /// caller passes a pointer.
        /// </summary>
        public uint Next(uint celt, out object rgvar, IntPtr pceltFetched)
        {
            rgvar = null;
            // With celt 0, MoveNext is never called, so the position does not advance.
            uint fetched = (0 != celt && m_enum.MoveNext()) ? 1u : 0u;
            if (IntPtr.Zero != pceltFetched)
            {
                Marshal.WriteInt32(pceltFetched, (int)fetched);
            }
            if (0 == fetched)
            {
                return 1; // S_FALSE
            }
            rgvar = m_enum.Current;
            return 0; // S_OK
        }

        /// <summary>
        /// Stops quietly at the end, so asking to skip 3 items when 2 remain leaves the enumerator
        /// at the end.
        /// </summary>
        public void Skip(uint celt)
        {
            for (uint i = 0; i < celt && m_enum.MoveNext(); ++i)
            {
            }
        }

        /// <summary>
        /// Restarts by asking the collection for a new enumerator.
        /// </summary>
        public void Reset()
        {
            m_enum = m_items.GetEnumerator();
        }

        /// <summary>
        /// The clone starts at the beginning of the collection, not at this enumerator's current
        /// position.
        /// </summary>
        public IEnumVARIANT Clone()
        {
            return new SfEnumVariant(m_items);
        }
    }

    // Types that appear only in interface signatures.
    [ComVisible(true)] public class SfRectangle { }
    [ComVisible(true)] public class SfReaderProps { }
    [ComVisible(true)] public class SfAudioStatistics { }
    [ComVisible(true)] public class SfAudioCrossfade { }
    [ComVisible(true)] public class SfAudioSampleLoop { }
}
