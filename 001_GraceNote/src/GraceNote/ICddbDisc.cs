/*
 * Declares a dual COM interface for one disc record. It holds string fields such as TOC, title,
 * artist, label, year and genre and region ids, read-only ids and counts, and collections of
 * tracks, segments, credits and languages. Tracks, segments and credits can each be read through a
 * collection property or by number through a Get method, and segments and credits can also be
 * added and removed. Year, TotalInSet and NumberInSet are strings, so callers parse them when they
 * need numbers.
 */
namespace GraceNote
{
    using System;
    using System.Runtime.InteropServices;

    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("B0528CE3-F67E-11D2-8F8E-00C04F4C3B9F")]
    public interface ICddbDisc
    {
        /// <summary>
        /// The dispatch ids skip 2, 6 and 9 and are not positions, so each member's id must be kept
        /// exactly as declared.
        /// </summary>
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

        /// <summary>
        /// NumTracks is read-only; tracks are added through AddTrack with an explicit number and
        /// title.
        /// </summary>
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

        /// <summary>
        /// Segments can be removed by name here, or by object reference through RemoveSegmentObject
        /// at the end of the interface.
        /// </summary>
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
    }
}
