/*
 * Declares a second dual COM disc interface that repeats every ICddbDisc member, with the same
 * dispatch ids, and appends members with ids 101 to 109. The appended members cover content
 * language, release and recording dates, product code, a track number, generic property get and
 * set by id and name, a Duplicate method and a composed year. Because Duplicate returns
 * ICddbDisc2, the copy keeps the extended members available.
 */
namespace GraceNote
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The shared members are redeclared rather than inherited, because a COM import interface
    /// takes its vtable only from its own declarations. They keep ICddbDisc's order so that the
    /// appended members come after them.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("0B6B179D-6E42-45EE-AAD0-13B0E698799D")]
    public interface ICddbDisc2
    {
        [DispId(1)]
        string Toc { get; set; }

        [DispId(3)]
        string Title { get; set; }

        [DispId(4)]
        string Artist { get; set; }

        [DispId(5)]
        string Label { get; set; }

        [DispId(7)]
        string Year { get; set; }

        [DispId(8)]
        int NumTracks { get; }

        [DispId(10)]
        string GetTrackTitle(int Number);

        [DispId(11)]
        ICddbTrack AddTrack(int Number, string Title);

        [DispId(12)]
        string MediaId { get; }

        [DispId(13)]
        string MuiId { get; }

        [DispId(14)]
        string Notes { get; set; }

        [DispId(15)]
        string GenreId { get; set; }

        [DispId(16)]
        string SecondaryGenreId { get; set; }

        [DispId(17)]
        string RegionId { get; set; }

        [DispId(18)]
        string Revision { get; set; }

        [DispId(19)]
        string TotalInSet { get; set; }

        [DispId(20)]
        string NumberInSet { get; set; }

        [DispId(21)]
        string TitleUId { get; }

        [DispId(22)]
        string Certifier { get; }

        [DispId(23)]
        string TitleSort { get; set; }

        [DispId(24)]
        string TitleThe { get; set; }

        [DispId(25)]
        ICddbTracks Tracks { get; }

        [DispId(26)]
        ICddbSegments Segments { get; }

        [DispId(27)]
        ICddbCredits Credits { get; }

        [DispId(28)]
        ICddbFullName ArtistFullName { get; set; }

        [DispId(29)]
        ICddbURLTree GetURLTree();

        [DispId(30)]
        ICddbSegment AddSegment(string Name);

        [DispId(31)]
        void RemoveSegment(string Name);

        [DispId(32)]
        ICddbCredit AddCredit(string RoleId, string Name);

        [DispId(33)]
        void RemoveCredit(ICddbCredit Credit);

        [DispId(34)]
        string LanguageId { get; set; }

        [DispId(35)]
        string RevisionTag { get; set; }

        [DispId(36)]
        int Compilation { get; set; }

        [DispId(37)]
        ICddbLanguages Languages { get; }

        [DispId(38)]
        ICddbTrack GetTrack(int Number);

        [DispId(39)]
        ICddbSegment GetSegment(int SegmentIndex);

        [DispId(40)]
        int NumCredits { get; }

        [DispId(41)]
        int NumSegments { get; }

        [DispId(42)]
        ICddbCredit GetCredit(int CreditIndex);

        [DispId(43)]
        int IsSubmit();

        [DispId(44)]
        int IsPropertyCertified(CDDBProperty Property);

        [DispId(45)]
        void RemoveSegmentObject(ICddbSegment Segment);

        [DispId(101)]
        string ContentLanguageId { get; set; }

        [DispId(102)]
        string ReleaseDate { get; set; }

        [DispId(103)]
        string RecordingDate { get; set; }

        [DispId(104)]
        string ProductCode { get; set; }

        /// <summary>
        /// TrackNum is a settable int, unlike the string-typed TotalInSet and NumberInSet.
        /// </summary>
        [DispId(105)]
        int TrackNum { get; set; }

        /// <summary>
        /// Both a CDDBProperty id and a name string are passed, and the value travels as a string
        /// in both directions.
        /// </summary>
        [DispId(106)]
        string GetProperty(CDDBProperty PropId, string PropName);

        [DispId(107)]
        void SetProperty(CDDBProperty PropId, string PropName, string PropValue);

        [DispId(108)]
        ICddbDisc2 Duplicate();

        [DispId(109)]
        string YearComposed { get; set; }
    }
}
