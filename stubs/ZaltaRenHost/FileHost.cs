// Part of the host stand-in (see Program.cs): an open audio file. Effects and mixes are recorded as
// steps, renders write the target file with the source's bytes, metadata stays in memory. Members
// that nothing in the project calls throw NotImplementedException.
using System;
using System.Collections.Generic;
using System.IO;
using ZaltaRen;

namespace ZaltaRenHost
{
    public class FileHost : ISfFileHost
    {
        private HostApp m_app;
        private SfSummaryInfo m_summary = new SfSummaryInfo();
        private List<SfAudioMarker> m_markers = new List<SfAudioMarker>();

        /// <summary>
        /// What was done to the file, in order ("DoEffect Normalize: [Sys] ...", "RenderAs ...").
        /// </summary>
        public List<string> Steps { get; private set; }

        public FileHost(HostApp app, string filename)
        {
            m_app = app;
            Filename = filename;
            Steps = new List<string>();
            Channels = 2;
            SampleRate = 44100;
            uint bits = 16;
            long dataBytes = new FileInfo(filename).Length;
            // A RIFF/WAVE header gives the real format; anything else counts as 16-bit stereo.
            using (BinaryReader br = new BinaryReader(File.OpenRead(filename)))
            {
                // Only a canonical 44-byte WAVE header is read, at fixed offsets: 22 for channels,
                // 24 for the sample rate (read straight after) and 34 for bits per sample. A real
                // audio host reads the format from the file's chunks, so other header layouts and
                // compressed files get wrong figures in this stub.
                if (dataBytes >= 44 && new string(br.ReadChars(4)) == "RIFF" && br.ReadUInt32() > 0 && new string(br.ReadChars(4)) == "WAVE")
                {
                    br.BaseStream.Position = 22;
                    Channels = br.ReadUInt16();
                    SampleRate = br.ReadUInt32();
                    br.BaseStream.Position = 34;
                    bits = br.ReadUInt16();
                    dataBytes -= 44;
                }
            }
            // For example, a 1,764,044-byte stereo 16-bit WAV gives (1,764,044 − 44) / 4 = 441,000
            // frames, which PositionToSeconds turns into 10 s at 44,100 Hz. A non-WAV file is
            // taken as raw 16-bit stereo, so its length is its byte count / 4, where a host would
            // decode it.
            Length = dataBytes / Math.Max(1, Channels * bits / 8);
        }

        private void Record(string step)
        {
            Steps.Add(step);
            Console.WriteLine("{0}: {1}", Path.GetFileName(Filename), step);
        }

        public string Filename { get; private set; }
        public ISfDataWnd Window { get { return null; } }
        public bool IsCurrent { get; set; }
        public bool IsModified { get { return Steps.Count > 0; } }
        public bool IsUntitled { get { return false; } }
        public bool IsReadOnly { get { return false; } }
        public bool IsVideo { get { return false; } }
        public bool IsBusy { get { return false; } }
        public bool IsInstrument { get { return false; } }
        public bool IsZombie { get { return false; } }
        public SfStatus WaitForDoneOrCancel() { return SfStatus.Success; }
        public SfStatus WaitWithProgress(SfProgressCallback pfn) { return SfStatus.Success; }
        public void CancelProcessing() { }
        public long Length { get; private set; }
        public object Tag { get; set; }
        public uint SampleRate { get; private set; }
        public uint Channels { get; private set; }
        public SfSampleType SampleType { get { return SfSampleType.Wav16; } }
        public SfWaveFormat DataFormat { get { return new SfWaveFormat(SampleType, SampleRate, Channels); } }
        public ISfRenderer SaveFormat { get { return m_app.FindRenderer(null, Path.GetExtension(Filename)); } }
        public double GetSample(long ccPos, uint ixChannel) { throw new NotImplementedException(); }
        public float ComputeRMS(SfAudioSelection asel, uint channel) { throw new NotImplementedException(); }
        public bool IsAutoReopenSaveAs { get { return false; } }
        public SfAudioStatistics GetStatistics(uint ixChannel) { throw new NotImplementedException(); }
        public SfStatus UpdateStatistics(SfAudioSelection asel) { throw new NotImplementedException(); }
        public bool StatisticsAreUpToDate { get { return false; } }
        public long SnapPositionToZeroCrossing(long ccPos, int Slope, int Direction, uint ixChannel) { throw new NotImplementedException(); }
        public long FindAudioGlitch(SfAudioSelection asel, double dThreshold, double dSensitivity) { throw new NotImplementedException(); }
        public long FindAudioAbove(SfAudioSelection asel, double dThreshold, bool fAfterSilence) { throw new NotImplementedException(); }
        public long FindAudioPeak(SfAudioSelection asel) { throw new NotImplementedException(); }
        public int ReadAudio(Array ary, long ccPos) { throw new NotImplementedException(); }
        public int ReadAudio(Array ary, long ccPos, uint fuChanMask, SfSampleType eSampleType) { throw new NotImplementedException(); }
        public double PositionToSeconds(long ccPos) { return (double)ccPos / SampleRate; }
        public long SecondsToPosition(double sec) { return (long)(sec * SampleRate); }

        public ISfFileSummaryInfo Summary
        {
            get { return m_summary; }
            set
            {
                m_summary.SetFrom(value);
                Record("Summary set (" + m_summary.Count + " items)");
            }
        }

        public int SummaryCount { get { return m_summary.Count; } }
        public string GetSummaryItem(uint fcc) { return m_summary[fcc]; }
        public string SetSummaryItem(uint fcc, string strValue) { string old = m_summary[fcc]; m_summary[fcc] = strValue; return old; }

        public SfAudioMarkerList Markers { get { return new SfAudioMarkerList(this); } }
        public int MarkerCount { get { return m_markers.Count; } }
        public SfAudioMarker GetMarker(int index) { return m_markers[index]; }
        public SfAudioMarker SetMarker(int index, SfAudioMarker rgn, SfAudioMarker.SetMarkerFlags flags) { throw new NotImplementedException(); }
        public SfAudioMarker SetMarkerById(int id, SfAudioMarker rgn, SfAudioMarker.SetMarkerFlags flags) { throw new NotImplementedException(); }
        public int FindMarker(SfAudioMarker rgn) { return m_markers.IndexOf(rgn); }
        public int NewMarker(SfAudioMarker rgn) { m_markers.Add(rgn); return m_markers.Count - 1; }
        public void DeleteMarkers(int ixStart, int cMarkers) { m_markers.RemoveRange(ixStart, cMarkers); }
        public ISfFileACIDInfo ACID { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public ISfFileSamplerInfo Sampler { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public ISfPositionFormatter Formatter { get { throw new NotImplementedException(); } }

        public ISfGenericPreset DoEffect(string strEffectNameOrGUID, object vPresetNameOrData, SfAudioSelection asel, EffectOptions opt)
        {
            ISfGenericEffect effect = m_app.FindEffect(strEffectNameOrGUID);
            if (null == effect)
                throw new System.Runtime.InteropServices.COMException("Effect not found: " + strEffectNameOrGUID, unchecked((int)0x80004005));
            ISfGenericPreset preset = vPresetNameOrData as ISfGenericPreset;
            if (null == preset && null != vPresetNameOrData)
                preset = (vPresetNameOrData is byte[]) ? new SfGenericPreset("", effect) { Bytes = (byte[])vPresetNameOrData } : effect.GetPreset(vPresetNameOrData);
            // The audio is left untouched: the stub only records the effect and preset names and
            // returns the preset, where the host would apply the effect to the selection.
            Record(string.Format("DoEffect {0}: {1}", effect.Name, null == preset ? "" : preset.Name));
            return preset;
        }

        public ISfGenericPreset RenderAs(string strFilename, string strFormatNameorGUID, object vTemplateNameOrData, SfAudioSelection asel, RenderOptions opt)
        {
            ISfRenderer renderer = m_app.FindRenderer(strFormatNameorGUID, Path.GetExtension(strFilename));
            if (null == renderer)
                throw new System.Runtime.InteropServices.COMException("Renderer not found: " + strFormatNameorGUID, unchecked((int)0x80004005));
            if (File.Exists(strFilename) && (opt & RenderOptions.FailIfExisting) != 0)
                throw new System.Runtime.InteropServices.COMException("File exists: " + strFilename, unchecked((int)0x80070050));
            ISfGenericPreset template = vTemplateNameOrData as ISfGenericPreset ?? renderer.GetTemplate(vTemplateNameOrData ?? 0);
            // The target gets a byte copy of the source whatever renderer or template was chosen.
            // A render to "MP3 Audio" is therefore the source's bytes under the new name, where
            // the host would encode to the renderer's format.
            File.Copy(Filename, strFilename, true);
            Record(string.Format("RenderAs {0} ({1}: {2})", strFilename, renderer.Name, null == template ? "" : template.Name));
            return template;
        }

        public void MuteAudio(SfAudioSelection asel) { throw new NotImplementedException(); }
        public void OverwriteAudio(long ccDst, uint fuChanMaskDst, ISfFileHost fileSrc, SfAudioSelection aselSrc) { throw new NotImplementedException(); }
        public void ReplaceAudio(SfAudioSelection aselDst, ISfFileHost fileSrc, SfAudioSelection aselSrc) { throw new NotImplementedException(); }

        public void MixAudio(SfAudioSelection aselDst, double dGainDst, double dGainSrc, ISfFileHost fileSrc, SfAudioSelection aselSrc)
        {
            // Only the step is recorded; no audio is mixed, and dGainDst and aselSrc are ignored.
            Record(string.Format("MixAudio {0} at {1} gain {2:0.###}", Path.GetFileName(fileSrc.Filename), aselDst.Start, dGainSrc));
        }

        public void DeleteAudio(SfAudioSelection asel) { throw new NotImplementedException(); }
        public void DeleteAudio(long ccStart, long ccLength) { throw new NotImplementedException(); }
        public void InsertSilence(SfAudioSelection asel) { throw new NotImplementedException(); }
        public void InsertSilence(long ccStart, long ccLength) { throw new NotImplementedException(); }
        public void CropAudio(long ccStart, long ccLength) { throw new NotImplementedException(); }
        public ISfFileHost NewFile(SfAudioSelection asel) { throw new NotImplementedException(); }
        public ISfWriteAudioStream OpenWriteAudioStream(SfSampleType estFile, uint cChannels, long ccWriteLimit) { throw new NotImplementedException(); }
        public void WriteAudio(SfAudioSelection aselDst, ISfWriteAudioStream iwasSrc) { throw new NotImplementedException(); }
        public SfStatus DoConvertChannels(uint cChannels, uint fuInvertMask, Array aGainMap, EffectOptions opt) { throw new NotImplementedException(); }
        public SfStatus DoConvertSampleType(SfSampleType eSampleType, DitherType eDitherType, NoiseShapeType eNoiseShape, EffectOptions opt) { throw new NotImplementedException(); }
        public SfStatus DoResample(uint cSamplesPerSec, int nFilterAccuracy, EffectOptions opt) { throw new NotImplementedException(); }
        public SfStatus DoResample(uint cSamplesPerSec, int nAccuracy, bool fAntiAlias, bool fSetRateOnly, EffectOptions opt) { throw new NotImplementedException(); }
        public SfStatus DoMixReplace(SfAudioSelection aselDst, double dGainDst, double dGainSrc, ISfFileHost fileSrc, SfAudioSelection aselSrc, SfAudioCrossfade fadeIn, SfAudioCrossfade fadeOut, EffectOptions opt) { throw new NotImplementedException(); }
        public bool UndosAreEnabled { get; set; }
        public int BeginUndo(string strLabel) { throw new NotImplementedException(); }
        public void EndUndo(int idUndo, bool fDiscardChanges) { throw new NotImplementedException(); }

        public void SaveAs(string strFilename, string strFormatNameorGUID, object vTemplateNameOrData, RenderOptions opt)
        {
            RenderAs(strFilename, strFormatNameorGUID, vTemplateNameOrData, SfAudioSelection.All, opt);
        }

        public void Save(SaveOptions opt) { Record("Save"); }

        public void Close(CloseOptions opt)
        {
            Record("Close");
            m_app.CloseFile(this);
        }

        public string ChooseRenderAsSettings(IntPtr hwnd, string strDefaultFilename, object vDefTemplate, out ISfGenericPreset tpl, out RenderOptions opts, string strTitle) { throw new NotImplementedException(); }
    }
}
