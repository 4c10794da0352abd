namespace ZaltaRen
{
    using System;
    using System.Runtime.InteropServices;

    // SfStatus values are codes that the SF engine uses to convey information.
    [ComVisible(true), Guid("10000014-1008-11d9-9669-00C04F68BE44")]
    public enum SfStatus
    {
        /// <summary>
        /// Negative values are failures and positive values are non-failure outcomes, so a caller
        /// can test the sign before looking at the exact code.
        /// </summary>
        Fail = -2,
        NotAvailable = -1,
        Success = 0,
        Cancel = 1,
        Busy = 2,
    }

    // SfSampleType values are used to describe the format in which audio 
    // data is stored in a file.
    [ComVisible(true), Guid("10000003-1008-11d9-9669-00C04F68BE44")]
    public enum SfSampleType : uint
    {
        /// <summary>
        /// Zero means no format is known; every real format in this enum has a nonzero value.
        /// </summary>
        Unknown = 0,

        // file audio-sample formats

        Wav8    = 0x00000010,
        Wav16   = 0x00000011,       // standard 44.1/16bit audio CD quality (PCM binary)
        Wav24   = 0x00000012,
        Wav32   = 0x00000013,
        WavFloat    = 0x00000020,
        WavDouble   = 0x00000021,   // 64-bit data

        Unpacked24  = 0x00000030,   // a 24-bit format where the most-significant
                                    // byte of each sample is unused

        Signed8 = 0x00000031,

        Aif16 = 0x00000040,      // Macintosh audio CD quality
        /// <summary>
        /// Implicit values continue from Aif16, so Aif24 is 0x41 and Aif32 is 0x42; inserting a
        /// member above them would renumber both.
        /// </summary>
        Aif24,
        Aif32,

        // in-memory sample types
        RightAligned16 = 0x00000080,        // integral samples aligned to the low address
        RightAligned24 = 0x00000081,
    }

    // SfWfxTag indicates how a data stream represents audio signal amplitude.
    [ComVisible(true), Guid("10000004-1008-11d9-9669-00C04F68BE44")]
    public enum SfWfxTag : ushort
    {
        PCM = 1,
        IEEE_FLOAT = 3,
        /// <summary>
        /// Values from 0xFE00 up sit outside the small standard tags above, so they do not collide
        /// with PCM or IEEE_FLOAT.
        /// </summary>
        PCM24_UNPACKED = 0xFE00,
        PCM_SIGNED = 0xFE01,
        PCM_BIGENDIAN = 0xFE02,     // endian can't be represented by SampleType
        PCM_RIGHT_ALIGNED = 0xFE03,
    }

    // SfCDDiscTrack corresponds to the DiscTrack structure from SFAPI 3.
    [ComVisible(true)]
    [Guid("11000002-1008-11d9-9669-00C04F68BE44")]
    public struct SfCDDiscTrack
    {
        /// <summary>
        /// Frame counts are unsigned, so a preroll that would start before the track cannot be
        /// stored as a negative value.
        /// </summary>
        public UInt32 PrerollStartFrame;    // relative to track start; the number
                                            // of frames between the start of the
                                            // preroll area, and the start of the track.

        public UInt32 StartFrame;       
        public UInt32 LengthInFrames;   // does not include preroll and postroll
        public UInt32 SessionNumber;
        public UInt32 TrackNumber;
        public UInt32 OptionFlags;
        public UInt32 DataFlags;
        public UInt32 BytesPerFrame;
        public UInt32 IndexCount;
    }

    /// <summary>
    /// Filename handling lives in bits 0x1000 to 0x3000 and busy handling in bits 0x4000 to 0xC000.
    /// Combine one value from each group with |, for example FailIfNoFilename | WaitForDoneOrCancel
    /// gives 0x9000.
    /// </summary>
    [ComVisible(true), Flags, Guid("10000011-1008-11d9-9669-00C04F68BE44")]
    public enum SaveOptions
    {
        FailIfNoFilename = 0x1000,
        PromptIfNoFilename = 0x2000,
        /// <summary>
        /// This value is FailIfNoFilename | PromptIfNoFilename, so a bit test for either of those
        /// also matches it.
        /// </summary>
        AlwaysPromptForFilename = 0x3000,

        FailIfBusy = 0x4000,
        WaitForDoneOrCancel = 0x8000,
        /// <summary>
        /// PromptIfBusy is FailIfBusy | WaitForDoneOrCancel (0x4000 | 0x8000), so test the whole
        /// two-bit group rather than a single bit.
        /// </summary>
        PromptIfBusy = 0xC000,
    }

    [ComVisible(true), Guid("10000013-1008-11d9-9669-00C04F68BE44")]
    public enum RenderOptions
    {
        // general
        DialogFirst = 0,        // default behavior for the RenderAs method
        /// <summary>
        /// The low values 0 to 3 select a mode and are exclusive. Higher bits such as AndClose or
        /// OverwriteExisting are OR'd onto the chosen mode.
        /// </summary>
        RenderOnly = 1,
        DialogOnly = 2,
        PresetOnly = 3,
        AndClose = 0x100,
        Reopen = 0x200,
        OverwriteExisting = 0x400,
        FailIfExisting = 0x800,

        // return diagnostics
        ReturnTemplate = 0x1000,

        // template preset UI
        AllowUnlockDialog = 0x2000,

        WaitForDoneOrCancel = 0x8000,

        // metadata is saved according to preferences by default
        DefaultMetadata = 0,
        /// <summary>
        /// Metadata handling is a two-bit field at 0x30000, and SaveMetadataExternal equals
        /// NoMetadata | SaveMetadata, so compare the masked field instead of testing single bits.
        /// </summary>
        NoMetadata = 0x10000,        // no metadata is saved
        SaveMetadata = 0x20000,      // metadata is saved in the regular (internal) metadata chunk
        SaveMetadataExternal = 0x30000,
     }
    
    // SfFadeCurveType values are passed to fade commands to specify the
    // shape of the curve.
    [ComVisible(true), Guid("10000017-1008-11d9-9669-00C04F68BE44")]
    public enum SfFadeCurveType : int
    {
        NoFade          =  0,
        LinearFade      =  1,
        FastFade        =  2,
        /// <summary>
        /// Each curve and its mirror share a magnitude with opposite sign, for example Fast is 2
        /// and Slow is -2, so negating a value flips the curve.
        /// </summary>
        SlowFade        = -2,
        SmoothFade      =  4,
        SharpFade       = -4,
    }
    
    // SfPositionFormatType values specify how a position in the audio might be displayed
    [ComVisible(true), Guid("10000007-1008-11d9-9669-00C04F68BE44")]
    public enum PositionFormatType : int
    {
        UseDefault = -1,

        Samples = 0,
        Time = 1,
        Seconds = 2,
        TimeAndFrames = 3,
        AbsoluteFrames = 4,
        MeasuresAndBeats = 5,
        SmpteNonDrop = 6,
        Smpte30 = 7,
        SmpteDrop = 8,
        SmpteEBU = 9,
        SmpteFilmSync = 10,
        Nanotime = 11,
        Microseconds = 12,
      
        /// <summary>
        /// Values 13 and 14 are not defined, so a loop over the range must not assume the numbers
        /// are contiguous.
        /// </summary>
        FeetAndFrames16mm = 15,
        FeetAndFrames35mm = 16,		
		
        AudioCDTime = 17,																			   
        SmpteFilmSyncIVTC = 18,
       

        // alternate names
        HMS = Time,
        HMSF = TimeAndFrames,
        Frames = AbsoluteFrames,
        Music = MeasuresAndBeats,
        HMSF29 = SmpteNonDrop,
        HMSF30 = Smpte30,
        HMSF25 = SmpteEBU,
        HMSF24 = SmpteFilmSync,
        HMSF23 = SmpteFilmSyncIVTC,
        HMSF75 = AudioCDTime,

    } 

    [ComVisible(true)]
    public enum PresetFieldsID : uint
    {
        GraphicFade = 1,
        TimeStretch = 2,
        Normalize = 3,
        Resample = 4,
        BitDepthConverter = 5,
        ChannelConverter = 6,
        DCOffset = 7,
        AutoTrimCrop = 8,
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISfForgeObject
    {
        string AttributeS(ForgeObjectAttributeType eType);
        uint AttributeU(ForgeObjectAttributeType eType);
    }

    [ComVisible(true), 
     Guid("10000021-1008-11d9-9669-00C04F68BE44")]
    public enum NoiseShapeType : int
    {
        Off,
        HighpassContour,
        EqualLoudnessContour,
        SmoothHighpass
    }
}
