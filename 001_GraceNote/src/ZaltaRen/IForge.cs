/*
 * Declares the COM-visible interfaces through which callers drive an open audio file. They cover
 * reading and writing samples, editing ranges, markers, metadata, effects, rendering and undo,
 * plus the list, preset, renderer and formatter objects those calls return. ISfFileHost is the
 * hub; the other interfaces are reached through its properties or passed into its methods. Sample
 * arrays cross the COM boundary through a custom marshaler named by string. To write new audio, a
 * caller gets an ISfWriteAudioStream from OpenWriteAudioStream, fills it through Append and hands
 * it to WriteAudio.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace ZaltaRen
{
    /// <summary>
    /// The fixed Guid is the interface identity COM clients bind to. Changing it, or reordering
    /// members of this dual interface, breaks already-compiled vtable callers, while script callers
    /// go through IDispatch.
    /// </summary>
    [ComVisible(true),
        Guid("00001000-1009-11d9-9669-00C04F68BE44"),
        InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISfFileHost
    {
        #region ISfFileHost Properties

        string Filename { get; }
        
        ISfDataWnd Window { get; }

        bool IsCurrent { get; set; }

        bool IsModified { get; }

        bool IsUntitled { get; }

        bool IsReadOnly { get; }

        bool IsVideo { get; }

        bool IsBusy { get; }

        bool IsInstrument { get; }

        bool IsZombie { get; }

        SfStatus WaitForDoneOrCancel();

        /// <summary>
        /// The managed delegate is handed to the engine as a raw function pointer, so its signature
        /// must match SfProgressCallback exactly, including the wide-string task name.
        /// </summary>
        SfStatus WaitWithProgress([MarshalAs(UnmanagedType.FunctionPtr)]
                                     SfProgressCallback pfn);

        void CancelProcessing();

        long Length { get; }

        object Tag { get; set; }

        uint SampleRate { get; }

        uint Channels { get; }

        SfSampleType SampleType { get; }

        SfWaveFormat DataFormat { get; }

        ISfRenderer SaveFormat { get; }

        double GetSample(long ccPos, uint ixChannel);

        float ComputeRMS(SfAudioSelection asel, uint channel);
        
        bool IsAutoReopenSaveAs { get; }

        SfAudioStatistics GetStatistics(uint ixChannel);
        SfStatus UpdateStatistics(SfAudioSelection asel);
        bool StatisticsAreUpToDate { get; }

        long SnapPositionToZeroCrossing(
                long ccPos,		// source position
                int Slope, 		// slope the zero-crossing should occur (>0, <0 or =0 for either direction)
                int Direction, 		// direction to search for zero-crossing (-1 to search backwards, 1 forwards, 0 for closest)
                uint ixChannel);

        long FindAudioGlitch(SfAudioSelection asel, double dThreshold, double dSensitivity);
        long FindAudioAbove(SfAudioSelection asel, double dThreshold, bool fAfterSilence);
        long FindAudioPeak(SfAudioSelection asel);

        /// <summary>
        /// MarshalType is a type name resolved by string at run time, so renaming or moving
        /// SfAudioArrayMarshaler breaks these calls without any compile error. The same string
        /// appears on both ReadAudio overloads and on both ISfWriteAudioStream.Append overloads.
        /// </summary>
        int ReadAudio([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "ZaltaRen.SfAudioArrayMarshaler")]
                                                           Array ary,
                      long ccPos);

        /// <summary>
        /// Beyond the array and start position of the plain overload, this one also takes a channel
        /// mask and a requested sample type.
        /// </summary>
        int ReadAudio([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "ZaltaRen.SfAudioArrayMarshaler")]
                                               Array ary, 
                      long ccPos, uint fuChanMask, SfSampleType eSampleType);

        double PositionToSeconds(long ccPos);

        long SecondsToPosition(double sec);

        ISfFileSummaryInfo Summary { get; set; }

        int SummaryCount { get; }

        string GetSummaryItem(uint fcc);

        string SetSummaryItem(uint fcc, string strValue);

        SfAudioMarkerList Markers { get; }
        int MarkerCount { get; }

        SfAudioMarker GetMarker(int index);
        SfAudioMarker SetMarker( int index, SfAudioMarker rgn, SfAudioMarker.SetMarkerFlags flags );
        SfAudioMarker SetMarkerById( int id, SfAudioMarker rgn, SfAudioMarker.SetMarkerFlags flags );

        int FindMarker(SfAudioMarker rgn);

        int NewMarker(SfAudioMarker rgn);

        void DeleteMarkers(int ixStart, int cMarkers);
        
        ISfFileACIDInfo ACID { get; set; }
        ISfFileSamplerInfo Sampler { get; set; }

        ISfPositionFormatter Formatter { get; }

        /// <summary>
        /// Late-bound callers invoke these members by the explicit dispatch ids 10 through 18, so
        /// each id must stay unique and unchanged. Members without a DispId get ids assigned by the
        /// runtime.
        /// </summary>
        [DispId(10)]
        ISfGenericPreset DoEffect(
                   string strEffectNameOrGUID,
                   object vPresetNameOrData,
                   SfAudioSelection asel,
                   EffectOptions opt );

        /// <summary>
        /// opt mixes a mode held in the low values with flag bits. For example, RenderOnly (1)
        /// combined with OverwriteExisting (0x400) gives 0x401. The metadata choices share the
        /// 0x30000 bits, where SaveMetadataExternal equals NoMetadata and SaveMetadata together.
        /// </summary>
        [DispId(11)]
        ISfGenericPreset RenderAs(
                  string strFilename, 
                  string strFormatNameorGUID, 
                  object vTemplateNameOrData, 
                  SfAudioSelection asel, 
                  RenderOptions opt);

        [DispId(12)]
        void MuteAudio(SfAudioSelection asel);
        [DispId(13)]
        void OverwriteAudio(long ccDst,uint fuChanMaskDst, ISfFileHost fileSrc, SfAudioSelection aselSrc);
        [DispId(14)]
        void ReplaceAudio(SfAudioSelection aselDst, ISfFileHost fileSrc, SfAudioSelection aselSrc);
        [DispId(15)]
        void MixAudio(SfAudioSelection aselDst, double dGainDst, double dGainSrc, ISfFileHost fileSrc, SfAudioSelection aselSrc );

        void DeleteAudio(SfAudioSelection asel);
        void DeleteAudio(long ccStart, long ccLength);

        void InsertSilence(SfAudioSelection asel);
        void InsertSilence(long ccStart, long ccLength);

        void CropAudio(long ccStart, long ccLength);

        [DispId(17)]
        ISfFileHost NewFile(SfAudioSelection asel);

        // set ccWriteLimit to the maximum expected file size, or set it to zero if not possible/useful
        ISfWriteAudioStream OpenWriteAudioStream(SfSampleType estFile, uint cChannels, long ccWriteLimit);
        /// <summary>
        /// The source is an ISfWriteAudioStream, such as one returned by OpenWriteAudioStream, and
        /// its contents are written into aselDst.
        /// </summary>
        [DispId(18)]
        void WriteAudio(SfAudioSelection aselDst, ISfWriteAudioStream iwasSrc);

        /// <summary>
        /// aGainMap is marshaled in only, as a SAFEARRAY of VT_R8. It must therefore hold doubles,
        /// and changes made by the callee are not copied back to the caller.
        /// </summary>
        SfStatus DoConvertChannels(uint cChannels,
                uint fuInvertMask,
                [In][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_R8)]
                Array aGainMap,
                EffectOptions opt );

        SfStatus DoConvertSampleType(SfSampleType eSampleType,
                DitherType eDitherType,
                NoiseShapeType eNoiseShape,
                EffectOptions opt);

        /// <summary>
        /// This overload takes only a rate and a filter accuracy; the next one adds anti-aliasing
        /// and a set-rate-only switch.
        /// </summary>
        SfStatus DoResample(uint cSamplesPerSec, 
                            int nFilterAccuracy,
                            EffectOptions opt);

        SfStatus DoResample(uint cSamplesPerSec, // new sample rate
                    int nAccuracy,
                    bool fAntiAlias,
                    bool fSetRateOnly,
                    EffectOptions opt);

        /// <summary>
        /// This member carries dispatch id 16, although 17 and 18 are declared before it, so id
        /// order does not follow declaration order.
        /// </summary>
        [DispId(16)]
        SfStatus DoMixReplace(SfAudioSelection aselDst, 
                      double dGainDst,	
                      double dGainSrc, 
                      ISfFileHost fileSrc, 
                      SfAudioSelection aselSrc,
                      SfAudioCrossfade fadeIn, 
                      SfAudioCrossfade fadeOut, 
                      EffectOptions opt);

        #endregion

        #region Settable ISfFileHost Properties
        
        // undo methods apply to the host as well as affected child windows

        // intended to be used for scripts that wish to exercise programmatic (non-UI) control of undos for speed
        bool UndosAreEnabled { get; set; }

        /// <summary>
        /// The returned id must be passed to the matching EndUndo call, so each BeginUndo pairs
        /// with one EndUndo.
        /// </summary>
        int BeginUndo(string strLabel);

        void EndUndo(int idUndo, bool fDiscardChanges);

        #endregion

        #region ISfFileHost Methods

        void SaveAs(
                 string strFilename, 
                 string strFormatNameorGUID, 
                 object vTemplateNameOrData, 
                 RenderOptions opt);

        /// <summary>
        /// SaveOptions values combine as two 2-bit fields: 0x3000 selects filename handling and
        /// 0xC000 selects busy handling. AlwaysPromptForFilename therefore equals FailIfNoFilename
        /// plus PromptIfNoFilename, and PromptIfNoFilename with WaitForDoneOrCancel gives 0xA000.
        /// </summary>
        void Save(SaveOptions opt);

        void Close(CloseOptions opt);

        /// <summary>
        /// Besides returning a string, this method hands back the chosen preset and RenderOptions
        /// through out parameters. Their types match the template and options arguments of RenderAs
        /// and SaveAs.
        /// </summary>
        string ChooseRenderAsSettings(
                 IntPtr hwnd,
                 string strDefaultFilename,
                 object vDefTemplate,
                 out ISfGenericPreset tpl,
                 out RenderOptions opts,
                 string strTitle);
        #endregion
    }

    [ComVisible(true),
     Guid("00000013-1008-11d9-9669-00C04F68BE44"),
     InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISfPresetList : IEnumerable 
    {
        /// <summary>
        /// Dispatch id 0 makes the indexer the default member, so scripts can write list(i). Id -4
        /// is the standard DISPID_NEWENUM that COM uses for For Each enumeration through _NewEnum.
        /// </summary>
        [DispId(0)]
        ISfGenericPreset this[int index] { get; }

        [DispId(-4)]
        IEnumVARIANT _NewEnum { get; }
    }

    [ComVisible(true),
    Guid("00000006-1008-11d9-9669-00C04F68BE44"),
    InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISfFileSummaryInfo : IEnumerable
    {
        /// <summary>
        /// Items are keyed by a uint code rather than an index, the same key type that
        /// GetSummaryItem and SetSummaryItem on ISfFileHost take.
        /// </summary>
        [DispId(0)]
        string this[uint fcc] { get; set; }
        [DispId(1)]
        int Count { get; }
        [DispId(-4)]
        IEnumVARIANT _NewEnum { get; }

        string Artist { get; set; } // fccArtist
        string Album { get; set; }
        string TrackNo { get; set; }
        string Title { get; set; }
        string Genre { get; set; }
        string Subject { get; set; }
        string Engineer { get; set; }
        string Copyright { get; set; }
        string CreationDate { get; set; }
        string Comments { get; set; }
        string Keywords { get; set; }
        string Location { get; set; }
        string WebPage { get; set; }
    }

    [ComVisible(true),
    Guid("00000007-1008-11d9-9669-00C04F68BE44"),
    InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISfPositionFormatter
    {
        UInt32 SampleRate { get;set;}
        double FrameRate {get;set;}  
        double MusicTempo{get; set;} 
        UInt16 MusicBeatsPerMeasure { get; set;} 
        UInt16 MusicBeatValue{ get; set;}
        UInt32 MusicTicksPerBeat{get; set;}
        	
        double PositionToTime(Int64 ccPos); 
        Int64 TimeToPosition(double sec);
        
        PositionFormatType Default { get; set; }
        
        string Format(Int64 ccPos);

        /// <summary>
        /// eFormat takes any PositionFormatType. Aliases such as HMS and Time share one value (1),
        /// so either name selects the same format.
        /// </summary>
        string Format(PositionFormatType eFormat, Int64 ccPos);
        string Format(PositionFormatType eFormat, Int64 ccPos, bool fTruncate);
        
        Int64 ParsePosition(string strPos);
        Int64 ParsePosition(string strPos, PositionFormatType eFormat);

        double ParseTime(string strPos);
        double ParseTime(string strTime, PositionFormatType eFormat);
    }

    /// <summary>
    /// The members have no explicit values, so Marker is 0 up through CommandRegion at 5. COM
    /// clients see these numbers, so inserting or reordering members changes the meaning of values
    /// existing callers send.
    /// </summary>
    [ComVisible(true)]
    [Guid("10000002-1008-11d9-9669-00C04F68BE44")]
    public enum MarkerType
    {
        Marker,
        Region,
        CDIndex,
        CDTrack,
        CommandMarker,
        CommandRegion
    }

    [ComVisible(true),
     Guid("00000020-1008-11d9-9669-00C04F68BE44"),
     InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISfWriteAudioStream
    {
        string Filename { get; }

        object Tag { get; set; }

        long Length { get; } // in ccs

        long Limit { get; set; }

        uint SampleRate { get; }

        uint Channels { get; }

        SfSampleType SampleType { get; }

        SfWaveFormat DataFormat { get; }

        int Append([MarshalAs(UnmanagedType.CustomMarshaler, 
                              MarshalType="ZaltaRen.SfAudioArrayMarshaler")]
                   Array ary);

        /// <summary>
        /// This overload uses the same string-named custom marshaler as ReadAudio. It also takes an
        /// item offset, an item count and an SfSampleType alongside the array.
        /// </summary>
        int Append([MarshalAs(UnmanagedType.CustomMarshaler, 
                       MarshalType="ZaltaRen.SfAudioArrayMarshaler")]
                   Array ary,
                        int ixAryFirstItem,
                        int cAryItems,
                        SfSampleType est);

        void Close(CloseOptions opt);
        bool IsClosed { get; }
    }

    [ComVisible(true),
    Guid("00000014-1008-11d9-9669-00C04F68BE44"),
    InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISfGenericEffect
    {
        string Name { get; }
        string Guid{ get; }

        object Tag { get; set; }
       
        bool IsBuiltIn { get; }
        bool IsUpsell { get; }
        bool IsDirectX { get;} 
        bool IsVST { get;}
        bool IsAutomatable { get;}
        bool IsChain { get; }
        bool HasSettings { get;}
        bool HasDialog { get;}

        ISfPresetList Presets { get; }
        ISfGenericPreset GetPreset(object szPresetNameOrIndex);
        ISfGenericPreset ChoosePreset(IntPtr hwnd, object vInitialNameOrData);
    }

    [ComVisible(true),
    Guid("00000008-1008-11d9-9669-00C04F68BE44"),
    InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISfGenericPreset
    {
        [DispId(0)]
        string Name {get; set;}
        
        [DispId(1)]
        int Size { get; }
        
        string Desc { get; }

        object Tag { get; set; }
        
        byte[] Bytes { get; set; }      
        
        object Fields { get;}

        bool IsReadOnly { get; }
        bool IsFixedSize { get; }
        bool IsEffectPreset { get; }
        bool IsRenderTemplate { get; }
        bool IsUserUnsavedTemplate { get; }

        object Owner {get; set;}
    }


    /// <summary>
    /// With no InterfaceType given, this interface gets the runtime's default COM interface type,
    /// which is dual like the others here.
    /// </summary>
    [ComVisible(true),
    Guid("00000022-1008-11d9-9669-00C04F68BE44")]
    public interface ISfFileSamplerInfo
    {
        UInt32 ManufacturerCode { get; set; }
        UInt32 ProductCode { get; set; }
        int RateFineTune { get; set; }
        byte RootNote { get; set; }
        float PitchFraction { get; set; }
        byte TimeOffsetFormat { get; set; }
        int TimeOffset { get; set; }
        int LoopCount { get; set; }

        SfAudioSampleLoop GetLoop(int ixLoop);
        void SetLoop(int ixLoop, SfAudioSampleLoop loop);

        byte[] SamplerData { get; set; }
    }

    [ComVisible(true),
    Guid("00000016-1008-11d9-9669-00C04F68BE44"),
    InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISfRenderer
    {
        string Name { get; }
        string Extension { get; }
        string Guid { get; }

        object Tag { get; set; }
        
        bool IsUpsell { get; }
        bool IsInstrument { get; }

        ISfPresetList Templates { get; }
        ISfGenericPreset GetTemplate(object vPresetNameOrIndex);
        ISfGenericPreset ChooseTemplate(IntPtr hwnd, object vInitialNameOrData);
    }

    [ComVisible(true),
    Guid("00000015-1008-11d9-9669-00C04F68BE44"),
    InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISfRendererList: IEnumerable
    {
        [DispId(0)]
        ISfRenderer this[int index] { get; }

        [DispId(1)]
        int Count { get; }

        [DispId(-4)]
        IEnumVARIANT _NewEnum { get; }
    }

    [ComVisible(true),
    Guid("00000003-1008-11d9-9669-00C04F68BE44"),
    InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISfFileHostList: IEnumerable
    {
        [DispId(0)]
        ISfFileHost this[int index] { get; }

        [DispId(1)]
        int Count { get; }

        [DispId(-4)]
        IEnumVARIANT _NewEnum { get; }
    }

    /// <summary>
    /// strTask is marshaled as a null-terminated UTF-16 string. The int result is returned to the
    /// engine as the callback's return value.
    /// </summary>
    [ComVisible(true)]
    public delegate int SfProgressCallback (
        double dPercentComplete,
        [MarshalAs(UnmanagedType.LPWStr)]
             string strTask
    );
}
