/*
 * Exercises the scripting API pieces that work without a host application: parsing and typed
 * reading of arguments, marker lists built from a table of contents, sample types chosen from a
 * format tag and bit depth, decibel and file-name helpers, the SAFEARRAY marshaler and the COM
 * enumerators. Each test builds its own objects. The assembly attribute below makes every test in
 * the assembly run one at a time, so static state such as Script.Args, which the host tests
 * inspect, is never touched by two tests at once.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;
using ZaltaRen;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Forge.Tests
{
    /// <summary>
    /// The scripting API without a host: arguments, markers, formats, helpers, marshaling.
    /// </summary>
    public class ScriptApiTests
    {
        /// <summary>
        /// Wraps each raw piece in its own ScriptArg, in order and without filtering duplicates, so
        /// splitting the name=value text is left to ScriptArg and ScriptArgs.
        /// </summary>
        private static ScriptArgs Args(params string[] pieces)
        {
            ScriptArgs args = new ScriptArgs();
            foreach (string piece in pieces)
                args.Add(new ScriptArg(piece));
            return args;
        }

        [Fact]
        public void ScriptArgsReadValuesAndFallBack()
        {
            // The padding in " Mode = Fast " checks trimming of both name and value; "big" is
            // beyond Int32 (9,000,000,000 > 2,147,483,647) but fits Int64; "flag" has no '=' and
            // so exists with an empty value.
            ScriptArgs args = Args(" Mode = Fast ", "count=12", "big=9000000000", "ratio=0.25", "on=1", "off=0", "yes=true", "word=abc", "flag");

            // Name lookup ignores case by default, and passing false makes it case-sensitive, so
            // "MODE" no longer matches "Mode".
            Assert.True(args.Exists("MODE"));
            Assert.False(args.Exists("MODE", false));
            Assert.True(args.Exists("flag"));
            Assert.Equal("Fast", args.ValueOf("mode"));
            Assert.Equal("", args.ValueOf("flag"));
            // A missing name gives null while a bare flag gives "", so callers can tell an absent
            // argument from one present without a value.
            Assert.Null(args.ValueOf("missing"));

            // Typed reads fall back to the default both for a missing name and for text that does
            // not parse, such as "abc"; a well-formed number out of range is not treated as
            // unparsable and throws OverflowException instead.
            Assert.Equal(12, args.AsInt("count"));
            Assert.Equal(7, args.AsInt("missing", 7));
            Assert.Equal(7, args.AsInt("word", 7));
            Assert.Throws<OverflowException>(() => args.AsInt("big"));
            Assert.Equal(9000000000L, args.AsInt64("big"));
            Assert.Equal(5L, args.AsInt64("word", 5));
            Assert.Equal(0.25, args.AsDouble("ratio"));
            Assert.Equal(1.5, args.AsDouble("missing", 1.5));

            // AsBool accepts "true" and numeric text, with 1 reading as true and 0 as false; the
            // default only applies when the name is missing.
            Assert.True(args.AsBool("on"));
            Assert.False(args.AsBool("off", true));
            Assert.True(args.AsBool("yes"));
            Assert.True(args.AsBool("missing", true));
            // Text that is neither a bool nor a number reads as 0, so false rather than the default.
            Assert.False(args.AsBool("word", true));

            // Count is one past the last valid index, so removing at Count must fail;
            // Assert.Throws demands exactly System.Exception here, not a subclass such as
            // ArgumentOutOfRangeException.
            Assert.Throws<Exception>(() => args.Remove(args.Count));
        }

        [Fact]
        public void MarkerListFromTocHasTracksAndIndexes()
        {
            // Tracks run from 3 to 4 and the array holds pairs. Traced: (0,100) becomes Track 3 at
            // 0 with length 100; (50,-1) and (60,-1) become the point markers Index 1 and Index 2;
            // (100,200) becomes Track 4 with length 200. Positions and lengths come out multiplied
            // by 588, and index Idents count from 1 within their track.
            SfAudioMarkerList list = new ScriptHost().CreateMarkerListFromTOC(3, 4, new int[] { 0, 100, 50, -1, 60, -1, 100, 200 });

            Assert.Equal(4, list.Count);
            Assert.Equal("Track 3", list[0].Name);
            Assert.Equal(3, list[0].Ident);
            Assert.Equal(0, list[0].Start);
            Assert.Equal(100 * 588, list[0].Length);
            Assert.Equal("Index 1", list[1].Name);
            Assert.Equal(1, list[1].Ident);
            Assert.Equal(50 * 588, list[1].Start);
            Assert.False(list[1].IsRegion);
            Assert.Equal("Index 2", list[2].Name);
            Assert.Equal("Track 4", list[3].Name);
            Assert.Equal(4, list[3].Ident);
            Assert.Equal(200 * 588, list[3].Length);
        }

        [Fact]
        public void WaveFormatFromTagAndBits()
        {
            ScriptHost host = new ScriptHost();
            // The sample type depends on tag and bit depth together: PCM at 16 bits gives Wav16,
            // IEEE float at 64 gives WavDouble, big-endian PCM at 24 gives Aif24.
            SfWaveFormat wfx = host.CreateSfWaveFormat(44100, (ushort)SfWfxTag.PCM, 16, 2);
            Assert.Equal(SfSampleType.Wav16, wfx.SampleType);
            Assert.Equal(44100u, wfx.SampleRate);
            Assert.Equal(2u, wfx.Channels);
            Assert.Equal(SfSampleType.WavDouble, host.CreateSfWaveFormat(48000, (ushort)SfWfxTag.IEEE_FLOAT, 64, 1).SampleType);
            Assert.Equal(SfSampleType.Aif24, host.CreateSfWaveFormat(48000, (ushort)SfWfxTag.PCM_BIGENDIAN, 24, 1).SampleType);
            Assert.Equal(SfSampleType.RightAligned16, host.CreateSfWaveFormat(48000, (ushort)SfWfxTag.PCM_RIGHT_ALIGNED, 16, 1).SampleType);
            // A known tag with an unhandled depth, or a tag outside the handled set, yields
            // Unknown rather than throwing.
            Assert.Equal(SfSampleType.Unknown, host.CreateSfWaveFormat(44100, (ushort)SfWfxTag.PCM, 12, 2).SampleType);
            Assert.Equal(SfSampleType.Unknown, host.CreateSfWaveFormat(44100, 0x55, 16, 2).SampleType);
        }

        [Fact]
        public void DecibelHelpersAtTheirEdges()
        {
            // A ratio of 0 is floored at -96 dB instead of negative infinity, while the string
            // form prints "-Inf dB"; 0.5 gives 20·log10(0.5) ≈ -6.02.
            Assert.Equal(0.0, SfHelpers.RatioTodB(1.0));
            Assert.Equal(-96.0, SfHelpers.RatioTodB(0.0));
            Assert.Equal(-6.02, SfHelpers.RatioTodB(0.5), 2);
            Assert.Equal("0.00 dB", SfHelpers.RatioTodBString(1.0));
            Assert.Equal("-Inf dB", SfHelpers.RatioTodBString(0.0));
            // dBToRatio maps the -96 dB floor back to exactly 0, and -6 dB gives 10^(-6/20) ≈
            // 0.501.
            Assert.Equal(1.0, SfHelpers.dBToRatio(0.0));
            Assert.Equal(0.0, SfHelpers.dBToRatio(-96.0));
            Assert.Equal(0.501, SfHelpers.dBToRatio(-6.0), 3);
            // dBToString uses a strict less-than: the floor itself still prints as a number.
            Assert.Equal("-Inf dB", SfHelpers.dBToString(-96.5));
            Assert.NotEqual("-Inf dB", SfHelpers.dBToString(-96.0));
        }

        [Fact]
        public void CleanForFilenameSwapsPathCharacters()
        {
            // Each path character is swapped for a fixed substitute rather than removed, so the
            // length is kept: ':' to ';', '?' to '!', '*' to '+', '/' to ','; a NUL becomes '_'.
            Assert.Equal("a;b!c+d,e", SfHelpers.CleanForFilename("a:b?c*d/e"));
            Assert.Equal("x_y", SfHelpers.CleanForFilename("x\0y"));
        }

        [Fact]
        public void ArrayMarshalerDescribesPinsAndFrees()
        {
            ICustomMarshaler m = SfAudioArrayMarshaler.GetInstance("");

            double[] samples = new double[4];
            // The pointer is the SAFEARRAY header (cDims first); the VARTYPE is the 4 bytes before it.
            IntPtr p = m.MarshalManagedToNative(samples);
            // Within the header, offset 0 holds the dimension count, 4 the element size (8 for
            // double) and 20 the first dimension's element count.
            Assert.Equal((int)VarEnum.VT_R8, Marshal.ReadInt32(p, -4));
            Assert.Equal(1, Marshal.ReadInt16(p, 0));
            Assert.Equal(8, Marshal.ReadInt32(p, 4));
            Assert.Equal(4, Marshal.ReadInt32(p, 20));
            m.CleanUpNativeData(p);

            short[,] frames = new short[3, 2];
            p = m.MarshalManagedToNative(frames);
            Assert.Equal((int)VarEnum.VT_I2, Marshal.ReadInt32(p, -4));
            Assert.Equal(2, Marshal.ReadInt16(p, 0));
            // Dimensions appear in C# declaration order, 3 then 2, each 8 bytes after the one
            // before.
            Assert.Equal(3, Marshal.ReadInt32(p, 20));
            Assert.Equal(2, Marshal.ReadInt32(p, 28));
            // pvData points at the pinned array itself.
            Marshal.WriteInt16(Marshal.ReadIntPtr(p, 12), 2, 42);
            // Byte offset 2 is the second short in memory, which for a row-major short[3,2] is
            // frames[0,1], so seeing 42 there shows the data was not copied.
            Assert.Equal(42, frames[0, 1]);
            // Offset 44 holds the GCHandle that keeps frames pinned while native code holds
            // pvData; CleanUpNativeData must also accept IntPtr.Zero without throwing.
            GCHandle gch = GCHandle.FromIntPtr(Marshal.ReadIntPtr(p, 44));
            Assert.Same(frames, gch.Target);
            m.CleanUpNativeData(p);
            m.CleanUpNativeData(IntPtr.Zero);

            // Only one or two dimensions are accepted, string and decimal elements are refused,
            // and a value that is not an array gives ArgumentException.
            Assert.Throws<SafeArrayRankMismatchException>(() => m.MarshalManagedToNative(new int[1, 1, 1]));
            Assert.Throws<SafeArrayTypeMismatchException>(() => m.MarshalManagedToNative(new string[1]));
            Assert.Throws<SafeArrayTypeMismatchException>(() => m.MarshalManagedToNative(new decimal[1]));
            Assert.Throws<ArgumentException>(() => m.MarshalManagedToNative(42));
        }

        [Fact]
        public void ComEnumeratorsHaveMarshalerAndFetchedCount()
        {
            // Every for-each enumerator of the CD-database interfaces names a loadable marshaler.
            foreach (Type t in typeof(GraceNote.ICddbTracks).Assembly.GetTypes())
            {
                // Only types in the GraceNote namespace with a GetEnumerator method are checked;
                // indexing [0] fails the test if MarshalAs is missing, Type.GetType with true
                // throws if the named type cannot load, and t.Name identifies the failing
                // interface.
                System.Reflection.MethodInfo get = t.Namespace == "GraceNote" ? t.GetMethod("GetEnumerator") : null;
                if (null == get)
                    continue;
                MarshalAsAttribute ma = (MarshalAsAttribute)get.ReturnParameter.GetCustomAttributes(typeof(MarshalAsAttribute), false)[0];
                Assert.True(typeof(ICustomMarshaler).IsAssignableFrom(Type.GetType(ma.MarshalType, true)), t.Name);
            }

            // IEnumVARIANT.Next reports the number fetched through pceltFetched.
            SfSummaryInfo summary = new SfSummaryInfo();
            summary.Title = "t";
            // Four bytes of COM task memory hold the fetched count, because pceltFetched is a
            // native pointer; they are freed at the end.
            IntPtr fetched = Marshal.AllocCoTaskMem(4);
            object item;
            // With only Title set, the first item is fccTitle and Next returns 0 (S_OK) with a
            // count of 1; asking for 0 items returns 1 (S_FALSE) and writes 0.
            Assert.Equal(0u, summary._NewEnum.Next(1, out item, fetched));
            Assert.Equal(1, Marshal.ReadInt32(fetched));
            Assert.Equal(SfSummaryInfo.fccTitle, item);
            Assert.Equal(1u, summary._NewEnum.Next(0, out item, fetched));
            Assert.Equal(0, Marshal.ReadInt32(fetched));
            Marshal.FreeCoTaskMem(fetched);
        }
    }
}
