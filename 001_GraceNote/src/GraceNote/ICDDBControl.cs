/*
 * Declares the managed view of a dual COM interface, so .NET code can call a native component
 * through either early-bound vtable calls or IDispatch. Its members cover client and user setup,
 * reading a TOC for an MCI device id, looking up and fetching disc records, submitting discs,
 * reference lists for genres, regions, roles, languages and fields, URL and tag access, raw HTTP
 * transfers and cache control. Most results are other interfaces of this namespace, such as
 * ICddbDisc and ICddbDiscs, so data flows from the control into those objects. All of the work is
 * done by the native component.
 */
namespace GraceNote
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// InterfaceIsDual exposes the members through both the vtable and IDispatch, so the
    /// declaration order must match the native vtable slot order. Moving or inserting a member
    /// shifts every later slot, and early-bound calls then reach the wrong method. The Guid must
    /// equal the native interface id, or the cast to this interface fails.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("F4BAFF01-F907-11D2-8F8F-00C04F4C3B9F")]
    public interface ICDDBControl
    {
        /// <summary>
        /// Each DispId must equal the dispatch id the native side assigns, because late-bound
        /// callers use these numbers rather than the names. The ids need not follow declaration
        /// order; for example, 31 sits between 3 and 4.
        /// </summary>
        [DispId(1)]
        string Version { get; }

        /// <summary>
        /// [In] only sets the marshaling direction, and the int is passed by value either way.
        /// </summary>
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

        /// <summary>
        /// MarshalAs IUnknown hands back the raw COM object as a plain object with no typed
        /// interface, so the caller must cast it. GetMatchedDisc and GetMatchedDiscs below return
        /// typed results.
        /// </summary>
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

        /// <summary>
        /// The native side fills TrackNum as an out value alongside the returned disc.
        /// </summary>
        [DispId(49)]
        ICddbDisc LookupMediaByTagId(string TagId, int EventOnCompletion, out int TrackNum);

        [DispId(50)]
        ICddbID3TagManager GetTagManager();

        /// <summary>
        /// The request body goes in as a pointer and a length. The reply comes back as an unmanaged
        /// pointer plus a byte count in DataSize, not as a managed array, so the caller must read
        /// the bytes through that pointer.
        /// </summary>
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
    }
}
