/*
 * Declares integer enumerations: property identifiers, tag merge modes, match codes, and bit-flag
 * sets for UI modes, cache behaviour and flushing. Each property value is a domain base in the
 * high byte plus one shifted bit in the low bits, so masking with PROP_DomainMask separates the
 * domain from the field bit. The flag enums are combined with bitwise OR. Several flag members are
 * preset groups that cover a run of adjacent bits rather than a single bit.
 */
namespace GraceNote
{
    using System;
    using System.Runtime.InteropServices.ComTypes;

    using DWORD = System.Int32;
    using BOOL = System.Boolean;
    using LPCWSTR = System.String;

    #region Enumerations
    /// <summary>
    /// CDDBProperty
    /// </summary>
    public enum CDDBProperty
    {
        /// <summary>
        /// Properties in the zero domain each take a distinct bit from 0 to 23 within that domain.
        /// PROP_Default is 0 and sets no bit at all.
        /// </summary>
        PROP_Artist                     = (int)((0x00000000) + (1 << 1)),
        PROP_Default                    = (int)((0x00000000) + (0 << 1)),
        PROP_GenreId                    = (int)((0x00000000) + (1 << 5)),
        PROP_Label                      = (int)((0x00000000) + (1 << 2)),
        PROP_Notes                      = (int)((0x00000000) + (1 << 4)),
        PROP_RegionId                   = (int)((0x00000000) + (1 << 7)),
        PROP_SecondaryGenreId           = (int)((0x00000000) + (1 << 6)),
        PROP_Title                      = (int)((0x00000000) + (1 << 0)),
        PROP_TitleSort                  = (int)((0x00000000) + (1 << 11)),
        PROP_TitleThe                   = (int)((0x00000000) + (1 << 12)),
        PROP_Year                       = (int)((0x00000000) + (1 << 3)),

        PROP_ArtistFirstName            = (int)((0x00000000) + (1 << 13)),
        PROP_ArtistLastName             = (int)((0x00000000) + (1 << 14)),
        PROP_ArtistThe                  = (int)((0x00000000) + (1 << 15)),
        PROP_BeatsPerMinute             = (int)((0x00000000) + (1 << 17)),
        PROP_Certifier                  = (int)((0x00000000) + (1 << 10)),
        /// <summary>
        /// PROP_Compilation sits in the 0x01000000 domain, so it shares bit 7 with PROP_RegionId;
        /// only the high byte tells them apart (0x01000080 versus 0x00000080).
        /// </summary>
        PROP_Compilation                = (int)(0x01000000 + (1 << 7)),
        PROP_EndFrame                   = (int)((0x00000000) + (1 << 23)),
        PROP_EndTrack                   = (int)((0x00000000) + (1 << 22)),
        PROP_ISRC                       = (int)((0x00000000) + (1 << 18)),
        PROP_Lyrics                     = (int)((0x00000000) + (1 << 16)),
        PROP_Name                       = (int)((0x00000000) + (1 << 19)),
        PROP_NumberInSet                = (int)((0x00000000) + (1 << 9)),
        PROP_StartFrame                 = (int)((0x00000000) + (1 << 21)),
        PROP_StartTrack                 = (int)((0x00000000) + (1 << 20)),
        PROP_TotalInSet                 = (int)((0x00000000) + (1 << 8)),
        PROP_YearComposed               = (int)(0x01000000 + (1 << 13)),

        /// <summary>
        /// This group reuses low bits already taken in the zero domain. For example, PROP_Href is
        /// 0x01000001 and PROP_Title is 0x00000001, so comparing low bits alone cannot distinguish
        /// them.
        /// </summary>
        PROP_Category                   = (int)(0x01000000 + (1 << 3)),
        PROP_ContentLanguageId          = (int)(0x01000000 + (1 << 10)),
        PROP_Description                = (int)(0x01000000 + (1 << 2)),
        PROP_DisplayLink                = (int)(0x01000000 + (1 << 1)),
        PROP_DisplayText                = (int)(0x01000000 + (1 << 5)),
        PROP_Href                       = (int)(0x01000000 + (1 << 0)),
        PROP_Id                         = (int)(0x01000000 + (1 << 6)),
        PROP_LanguageId                 = (int)(0x01000000 + (1 << 11)),
        PROP_ProductCode                = (int)(0x01000000 + (1 << 12)),
        PROP_RecordingDate              = (int)(0x01000000 + (1 << 8)),
        PROP_ReleaseDate                = (int)(0x01000000 + (1 << 9)),
        PROP_Size                       = (int)(0x01000000 + (1 << 4)),

        /// <summary>
        /// Masking a member with this keeps only the domain byte: PROP_Size is 0x01000010, and
        /// 0x01000010 &amp; 0xFF000000 gives 0x01000000, while a zero-domain member gives 0. The
        /// unchecked cast is needed because 0xFF000000 exceeds int's positive range, so the stored
        /// value is negative.
        /// </summary>
        PROP_DomainMask                 = unchecked((int)(0xff000000)),
    }

    /// <summary>
    /// CDDBTagFlags
    /// </summary>
    public enum CDDBTagFlags
    {
        /// <summary>
        /// These are plain values, not bit flags: the type has no Flags attribute and its three
        /// members are consecutive.
        /// </summary>
        TAG_MERGE_DEFAULT               = 0,
        TAG_MERGE_ALL                   = 1,
        TAG_MERGE_ID_ONLY               = 2,
    }

    /// <summary>
    /// CDDBMatchCode
    /// </summary>
    public enum CDDBMatchCode
    {
        /// <summary>
        /// MATCH_CODE_SIZER is the only negative member; the other codes are 1, 2, 3 and 5, with no
        /// member for 0 or 4.
        /// </summary>
        MATCH_CODE_SIZER                = -1,
        MATCH_NONE                      = 1,
        MATCH_MULTIPLE                  = 2,
        MATCH_EXACT                     = 3,
        MATCH_MULTI_EXACT               = 5,
    }

    /// <summary>
    /// CDDBUIFlags
    /// </summary>
    [Flags]
    public enum CDDBUIFlags
    {
        /// <summary>
        /// UI_NONE is 0, so testing for it with a bitwise AND always yields 0; compare the whole
        /// value instead.
        /// </summary>
        UI_NONE                         = 0,
        UI_READONLY                     = (1 << 0),
        UI_EDITMODE                     = (1 << 1),
        UI_SUBMITNEW                    = (1 << 3),
        UI_FULL                         = (1 << 12),
        UI_SHORT                        = (1 << 13),
        UI_OK                           = (1 << 8),
        UI_CANCEL                       = (1 << 9),
        UI_DATA_CHANGED                 = (1 << 10),
        UI_DISP_STATIC                  = (1 << 17),
        UI_DISP_PROGRESS                = (1 << 16),
        UI_DISP_BONUS                   = (1 << 18),
        UI_ENCODING                     = (1 << 20),
    }

    /// <summary>
    /// CDDBCacheFlags
    /// </summary>
    [Flags]
    public enum CDDBCacheFlags
    {
        CACHE_DEFAULT                   = 0,
        CACHE_DONT_CONNECT              = (1 << 0),
        CACHE_DONT_CREATE               = (1 << 1),
        /// <summary>
        /// This group mask covers bits 4 to 7 (0xF0): the three single-bit DONT_WRITE members at
        /// bits 4, 5 and 6, plus bit 7, which has no named member.
        /// </summary>
        CACHE_DONT_WRITE_ANY            = (0xF << 4),
        CACHE_DONT_WRITE_LIST           = (1 << 5),
        CACHE_DONT_WRITE_MEDIA          = (1 << 4),
        CACHE_DONT_WRITE_URL            = (1 << 6),
        /// <summary>
        /// 0xF00 covers bits 8 to 11: the media, list and URL lookup bits plus unnamed bit 11.
        /// CACHE_SUBMIT_ALL works the same way over bits 12 to 15 (0xF000).
        /// </summary>
        CACHE_NO_LOOKUP_ANY             = (0xF << 8),
        CACHE_NO_LOOKUP_LIST            = (1 << 9),
        CACHE_NO_LOOKUP_MEDIA           = (1 << 8),
        CACHE_NO_LOOKUP_URL             = (1 << 10),
        CACHE_SUBMIT_ALL                = (0xF << 12),
        CACHE_SUBMIT_NEW                = (1 << 13),
        CACHE_SUBMIT_OFFLINE            = (1 << 14),
        CACHE_SUBMIT_UPDATE             = (1 << 12),
        CACHE_UPDATE_CHECK              = (1 << 17),
        CACHE_UPDATE_FUZZY              = (1 << 16),

    }

    /// <summary>
    /// CDDBFlushFlags
    /// </summary>
    [Flags]
    public enum CDDBFlushFlags
    {
        FLUSH_DEFAULT                   = 0,
        FLUSH_USERINFO                  = (1 << 0),
        FLUSH_CLIENTINFO                = (1 << 1),
        FLUSH_REGISTRY                  = (1 << 2),

        /// <summary>
        /// Each MEMORY value is its CACHE partner shifted left by four. FLUSH_CACHE_MEDIA is 1
        /// &lt;&lt; 4 = 16, so FLUSH_MEMORY_MEDIA is 16 &lt;&lt; 4 = 256 (bit 8). C# allows an enum
        /// member to reference one declared below it.
        /// </summary>
        FLUSH_MEMORY_MEDIA              = (FLUSH_CACHE_MEDIA << 4),
        FLUSH_CACHE_MEDIA               = (1 << 4),
        FLUSH_MEMORY_LISTS              = (FLUSH_CACHE_LISTS << 4),
        FLUSH_CACHE_LISTS               = (1 << 5),
        FLUSH_MEMORY_URLS               = (FLUSH_CACHE_URLS << 4),
        FLUSH_CACHE_URLS                = (1 << 6),
    }
    #endregion
}
