/*
 * Declares a second dual COM interface that repeats every member of ICDDBControl, with the same
 * dispatch ids, and then appends members with ids 100 to 108. The appended members fetch a helper
 * object by id, shut down an interface given a string id and an object, run HTTP transfers that
 * also report response headers and status, and show a fuzzy-match dialog that reports the chosen
 * index. They also look up a media file together with an ICddbID3Tag, fetch full disc info with an
 * extra Preview argument, and check encoding registration. A caller holding this interface can
 * reach both sets of calls on one object.
 */
namespace GraceNote
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// This interface does not inherit from ICDDBControl, because a COM import interface builds its
    /// vtable only from its own declared members. The shared members are therefore redeclared
    /// first, in the same order, so the appended members occupy the slots that follow them.
    /// Reordering any of them breaks early-bound calls.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("6740769B-689B-42E5-B711-13A083C257CC")]
    public interface ICDDBControl2
    {
        [DispId(1)]
        string Version { get; }

        [DispId(2)]
        int IsRegistered([In] int InvokeDialog);

        [DispId(3)]
        void SetClientInfo(string ClientId, string ClientTag, string ClientVersion, string ClientRegString);

        [DispId(31)]
        ICddbUserInfo GetUserInfo();

        [DispId(4)]
        void SetUserInfo(ICddbUserInfo UserInfo);

        [DispId(32)]
        ICddbOptions GetOptions();

        [DispId(33)]
        void SetOptions(ICddbOptions Options);

        [DispId(5)]
        string GetMediaToc(int MciDeviceId);

        [DispId(6)]
        CDDBMatchCode LookupMediaByToc(string MediaToc, int EventOnCompletion);

        [DispId(8)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetMatchedDiscInfo();

        [DispId(55)]
        ICddbDisc GetMatchedDisc();

        [DispId(56)]
        ICddbDiscs GetMatchedDiscs();

        [DispId(57)]
        void Initialize(int ParentHWND, CDDBCacheFlags Flags);

        [DispId(58)]
        void Shutdown();

        [DispId(59)]
        void SetClientInfoFromHost(string Target, string User, string Password);

        [DispId(34)]
        ICddbDisc InvokeFuzzyMatchDialog(ICddbDiscs Discs);

        [DispId(35)]
        ICddbDisc GetFullDiscInfo(ICddbDisc Disc, int EventOnCompletion);

        [DispId(7)]
        ICddbDisc GetDiscInfo(string MediaId, string MuiId, string RevisionId, string RevisionTag, int EventOnCompletion);

        [DispId(21)]
        int InvokeDiscInfo(string MediaToc, string MediaId, string MuiId, int MciDeviceId);

        [DispId(28)]
        CDDBUIFlags DisplayDiscInfo(ICddbDisc Disc, CDDBUIFlags Flags);

        [DispId(20)]
        ICddbDisc GetSubmitDisc(string MediaToc, string MediaId, string MuiId);

        [DispId(23)]
        int SubmitDisc(ICddbDisc Disc, [In] int EventOnCompletion);

        [DispId(24)]
        int InvokeSubmitDisc(string MediaToc, [In] int MciDeviceId);

        [DispId(9)]
        ICddbGenreList GetGenreList([In] int EventOnCompletion);

        [DispId(10)]
        ICddbGenreTree GetGenreTree(int EventOnCompletion);

        [DispId(11)]
        ICddbGenre GetGenreInfo(string GenreId);

        [DispId(17)]
        ICddbRegionList GetRegionList(int EventOnCompletion);

        [DispId(12)]
        ICddbRegion GetRegionInfo(string RegionId);

        [DispId(19)]
        ICddbRoleList GetRoleList(int EventOnCompletion);

        [DispId(36)]
        ICddbRoleTree GetRoleTree(int EventOnCompletion);

        [DispId(13)]
        ICddbRole GetRoleInfo(string RoleId);

        [DispId(18)]
        ICddbLanguageList GetLanguageList(int EventOnCompletion);

        [DispId(14)]
        ICddbLanguage GetLanguageInfo(string LanguageId);

        [DispId(16)]
        ICddbFieldList GetFieldList(string Target, int EventOnCompletion);

        [DispId(15)]
        ICddbField GetFieldInfo(string Target, string Name);

        [DispId(27)]
        ICddbURLList GetURLList(ICddbDisc Disc, int EventOnCompletion);

        [DispId(37)]
        ICddbURLManager GetURLManager();

        [DispId(38)]
        int UpdateControl(int UpdateNow, int EventOnCompletion);

        [DispId(39)]
        string ServiceStatusURL { get; }

        [DispId(40)]
        string GetServiceStatus();

        [DispId(41)]
        ICddbURL GetCoverURL(ICddbDisc Disc, int EventOnCompletion);

        [DispId(42)]
        string GetUpdateURL();

        [DispId(43)]
        void InvokeAboutCddbDialog();

        [DispId(44)]
        void InvokePopupMenu([In] CDDBUIFlags Flags);

        [DispId(45)]
        CDDBUIFlags InvokeUserRegDialog(ICddbUserInfo UserInfo, CDDBUIFlags Flags);

        [DispId(46)]
        CDDBUIFlags InvokeOptionsDialog(ICddbOptions Options);

        [DispId(47)]
        CDDBUIFlags InvokeNoMatchDialog();

        [DispId(54)]
        void InvokeInfoBrowser(ICddbDisc Disc, ICddbURL URL, CDDBUIFlags Flags);

        [DispId(48)]
        string GetDiscTagId(ICddbDisc Disc, int TrackNum);

        [DispId(49)]
        ICddbDisc LookupMediaByTagId(string TagId, int EventOnCompletion, out int TrackNum);

        [DispId(50)]
        ICddbID3TagManager GetTagManager();

        [DispId(51)]
        void HttpPost(string URL, string Header, IntPtr PostData, int PostDataSize, out IntPtr Data, out int DataSize);

        [DispId(52)]
        void HttpGet(string URL, string Header, IntPtr GetData, int GetDataSize, out IntPtr Data, out int DataSize);

        [DispId(53)]
        void HttpGetFile(string URL, string Header, IntPtr GetData, int GetDataSize, string File);

        [DispId(25)]
        int Cancel();

        [DispId(26)]
        void FlushLocalCache([In] CDDBFlushFlags Flags);

        [DispId(29)]
        void Status();

        [DispId(30)]
        void ServerNoop([In] int EventOnCompletion);

        /// <summary>
        /// The result is a raw IUnknown selected by an int id, so the caller casts it to whatever
        /// interface that id yields.
        /// </summary>
        [DispId(100)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetHelper([In] int Id);

        [DispId(101)]
        void ShutdownInterface(string Id, [MarshalAs(UnmanagedType.IUnknown)] object IHelper);

        /// <summary>
        /// This works like HttpPost but also returns the response headers and status text as out
        /// strings, and it passes Redirect to the native side as an int. Data and DataSize again
        /// carry the reply as an unmanaged pointer and a length.
        /// </summary>
        [DispId(102)]
        void HttpPost2(string URL, string HeaderIn, out string HeaderOut, out string StatusOut, int Redirect, IntPtr PostData, [In] int PostDataSize, out IntPtr Data, out int DataSize);

        [DispId(103)]
        void HttpGet2(string URL, string HeaderIn, out string HeaderOut, out string StatusOut, int Redirect, IntPtr GetData, [In] int GetDataSize, out IntPtr Data, out int DataSize);

        /// <summary>
        /// The reply is written to the path given in File instead of being returned, so there are
        /// no Data or DataSize out parameters.
        /// </summary>
        [DispId(104)]
        void HttpGetFile2(string URL, string HeaderIn, out string HeaderOut, out string StatusOut, int Redirect, IntPtr GetData, [In] int GetDataSize, string File);

        /// <summary>
        /// The native dialog sets Selection as an out int next to the returned flags.
        /// InvokeFuzzyMatchDialog, by contrast, returns the chosen ICddbDisc itself.
        /// </summary>
        [DispId(105)]
        CDDBUIFlags InvokeFuzzyMatchDialog2(ICddbDiscs Discs, CDDBUIFlags Flags, out int Selection);

        /// <summary>
        /// This returns a match code like LookupMediaByToc, but it is keyed on a file name and a
        /// tag object rather than a TOC string.
        /// </summary>
        [DispId(106)]
        CDDBMatchCode LookupMediaFile(string Filename, ICddbID3Tag Tag, int EventOnCompletion);

        /// <summary>
        /// This matches GetFullDiscInfo with an added Preview int between Disc and
        /// EventOnCompletion. The argument order must match the native signature.
        /// </summary>
        [DispId(107)]
        ICddbDisc GetFullDiscInfo2(ICddbDisc Disc, int Preview, int EventOnCompletion);

        [DispId(108)]
        int IsRegisteredForEncoding(int InvokeDialog);
    }
}
