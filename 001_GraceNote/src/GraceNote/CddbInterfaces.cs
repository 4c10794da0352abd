/*
 * Declares the managed side of a family of dual COM interfaces for tag, name, genre, language,
 * region, role, segment, track and option data, each pinned to a fixed IID by its Guid. Every
 * member has an explicit DispId, so late-bound IDispatch callers reach it by that number, while
 * early-bound callers go through vtable slots that follow declaration order. The list interfaces
 * share one shape: Count at DispId 1, a default indexer at DispId 0 returning a VARIANT, typed
 * lookups, and a DispId -4 enumerator exposed as IEnumerator. ICddbOptions2 and ICddbTrack2 repeat
 * every member of ICddbOptions and ICddbTrack with the same DispIds and order, then add members
 * numbered from 101.
 */
namespace GraceNote
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// InterfaceIsDual exposes these members both by DispId and through a vtable whose slots follow
	/// the order of declaration here, so reordering members or inserting one in the middle changes
	/// the layout that early-bound callers rely on.
	/// </summary>
	[Guid("F5F6A23D-301B-11D3-B030-00C04F4C0826")]
	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	public interface ICddbFieldList
	{
		[DispId(1)]
		int Count
		{
			get;
		}

		/// <summary>
		/// DispId 0 makes this the default member, so a script caller can index the list without
		/// naming the property; the getter marshals the item as a VARIANT, which arrives as object
		/// and must be cast by the caller.
		/// </summary>
		[DispId(0)]
		object this[int lIndex]
		{
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}

		[DispId(2)]
		string GetFieldName(string Name, string Target);

		/// <summary>
		/// DispId -4 is the COM new-enum member, and the custom marshaler converts between the COM
		/// IEnumVARIANT and a managed IEnumerator, which is what lets foreach walk the list; the
		/// marshaler is found by its full assembly-qualified name, so that name must resolve to an
		/// assembly the runtime can load.
		/// </summary>
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		System.Collections.IEnumerator GetEnumerator();
	}

	/// <summary>
	/// Every tag property is a read-write string, including numeric-looking ones such as Year,
	/// BeatsPerMinute and TrackPosition, so nothing at this boundary parses or range-checks them.
	/// </summary>
	[Guid("D689277A-44E9-41A4-91D6-C91BDD434DAE")]
	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	public interface ICddbFileTag
	{
		[DispId(1)]
		string Album
		{
			get;
			set;
		}

		[DispId(2)]
		string Movie
		{
			get;
			set;
		}

		[DispId(3)]
		string Title
		{
			get;
			set;
		}

		[DispId(4)]
		string CopyrightYear
		{
			get;
			set;
		}

		[DispId(5)]
		string CopyrightHolder
		{
			get;
			set;
		}

		[DispId(6)]
		string Comments
		{
			get;
			set;
		}

		[DispId(7)]
		string Label
		{
			get;
			set;
		}

		[DispId(8)]
		string BeatsPerMinute
		{
			get;
			set;
		}

		[DispId(9)]
		string LeadArtist
		{
			get;
			set;
		}

		[DispId(10)]
		string PartOfSet
		{
			get;
			set;
		}

		[DispId(11)]
		string TrackPosition
		{
			get;
			set;
		}

		[DispId(12)]
		string Year
		{
			get;
			set;
		}

		[DispId(13)]
		string Genre
		{
			get;
			set;
		}

		[DispId(14)]
		string FileId
		{
			get;
			set;
		}

		[DispId(15)]
		string ISRC
		{
			get;
			set;
		}

		[DispId(16)]
		void LoadFromFile(string Filename, int Readonly);

		[DispId(17)]
		void BindToFile(string Filename, int Readonly);

		[DispId(18)]
		void SaveToFile(string Filename);

		[DispId(19)]
		void Commit();

		[DispId(20)]
		void Clear();

		/// <summary>
		/// Buffer is marshaled in as a VARIANT and its length travels separately in BufferSize;
		/// LoadFromBuffer and SaveToBuffer both mark the buffer [In] only.
		/// </summary>
		[DispId(21)]
		void LoadFromBuffer([In][MarshalAs(UnmanagedType.Struct)]object Buffer, int BufferSize);

		[DispId(22)]
		int GetBufferSize();

		[DispId(23)]
		void SaveToBuffer([In][MarshalAs(UnmanagedType.Struct)]object Buffer, [In]int BufferSize);
	
		/// <summary>
		/// GetTextFrame and SetTextFrame reach a tag entry through a string key instead of one of
		/// the named properties above.
		/// </summary>
		[DispId(24)]
		string GetTextFrame(string Frame);

		[DispId(25)]
		void SetTextFrame(string Frame, string Text);
	}

	/// <summary>
	/// Name, FirstName, LastName and The are four independent read-write strings; this declaration
	/// expresses no link between them.
	/// </summary>
	[Guid("BBF37BA1-2F4F-11D3-B02F-00C04F4C0826")]
	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	public interface ICddbFullName
	{
		
		[DispId(1)]
		string Name
		{
			get;
			set;
		}

		[DispId(2)]
		string FirstName
		{
			get;
			set;
		}

		[DispId(3)]
		string LastName
		{
			get;
			set;
		}

		[DispId(4)]
		string The
		{
			get;
			set;
		}
	}

	/// <summary>
	/// All five properties are get-only, so a genre cannot be changed through this interface;
	/// Parent is typed as a string, not as an ICddbGenre.
	/// </summary>
	[Guid("8F8A59E3-1388-11D3-8F9D-00C04F4C3B9F")]
	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	public interface ICddbGenre
	{
		[DispId(1)]
		string Id
		{
			get;
		}

		[DispId(2)]
		string Name
		{
			get;
		}

		[DispId(3)]
		string Description
		{
			get;
		}

		[DispId(4)]
		string Type
		{
			get;
		}

		[DispId(5)]
		string Parent
		{
			get;
		}
	}

	[Guid("8F8A59E5-1388-11D3-8F9D-00C04F4C3B9F")]
	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	public interface ICddbGenreList
	{

		[DispId(1)]
		int Count
		{
			get;
		}

		[DispId(0)]
		object this[int lIndex]
		{
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}

		/// <summary>
		/// A genre can be reached three ways here: its name by string id through GetGenreName, the
		/// full object by integer position through GetGenre, or by string id through GetGenreInfo.
		/// </summary>
		[DispId(2)]
		string GetGenreName(string GenreId);

		[DispId(3)]
		ICddbGenre MetaGenre
		{
			get;
		}

		[DispId(4)]
		ICddbGenre GetGenre(int GenreIndex);

		[DispId(5)]
		ICddbGenre GetGenreInfo(string GenreId);

		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		System.Collections.IEnumerator GetEnumerator();
	}
	
	/// <summary>
	/// The tree hands out the list type: GetSubGenreList returns a whole ICddbGenreList for a
	/// string key, while GetMetaGenre returns a single ICddbGenre for an integer index.
	/// </summary>
	[Guid("F5F6A235-301B-11D3-B030-00C04F4C0826")]
	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	public interface ICddbGenreTree
	{

		[DispId(1)]
		int Count
		{
			get;
		}

		[DispId(0)]
		object this[int lIndex]
		{
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}

		[DispId(2)]
		ICddbGenreList GetSubGenreList(string GenreId);

		[DispId(3)]
		ICddbGenre GetMetaGenre(int GenreIndex);

		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		System.Collections.IEnumerator GetEnumerator();
	}

	/// <summary>
	/// Declares the same 25 members, with the same names, types and DispIds, as ICddbFileTag but
	/// under a different Guid, so the two are separate COM interfaces and a cast from one to the
	/// other succeeds only if the object implements both.
	/// </summary>
	[Guid("0306D2A8-B7E2-4EA2-ADC6-78F80D65B1E2")]
	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	public interface ICddbID3Tag
	{
		[DispId(1)]
		string Album
		{
			get;
			set;
		}

		[DispId(2)]
		string Movie
		{
			get;
			set;
		}

		[DispId(3)]
		string Title
		{
			get;
			set;
		}

		[DispId(4)]
		string CopyrightYear
		{
			get;
			set;
		}

		[DispId(5)]
		string CopyrightHolder
		{
			get;
			set;
		}

		[DispId(6)]
		string Comments
		{
			get;
			set;
		}

		[DispId(7)]
		string Label
		{
			get;
			set;
		}

		[DispId(8)]
		string BeatsPerMinute
		{
			get;
			set;
		}

		[DispId(9)]
		string LeadArtist
		{
			get;
			set;
		}

		[DispId(10)]
		string PartOfSet
		{
			get;
			set;
		}

		[DispId(11)]
		string TrackPosition
		{
			get;
			set;
		}

		[DispId(12)]
		string Year
		{
			get;
			set;
		}

		[DispId(13)]
		string Genre
		{
			get;
			set;
		}

		[DispId(14)]
		string FileId
		{
			get;
			set;
		}

		[DispId(15)]
		string ISRC
		{
			get;
			set;
		}

		[DispId(16)]
		void LoadFromFile(string Filename, int Readonly);

		[DispId(17)]
		void BindToFile(string Filename, int Readonly);

		[DispId(18)]
		void SaveToFile(string Filename);

		[DispId(19)]
		void Commit();

		[DispId(20)]
		void Clear();

		[DispId(21)]
		void LoadFromBuffer([In][MarshalAs(UnmanagedType.Struct)]object Buffer, int BufferSize);

		[DispId(22)]
		int GetBufferSize();

		[DispId(23)]
		void SaveToBuffer([In][MarshalAs(UnmanagedType.Struct)]object Buffer, [In]int BufferSize);
	
		[DispId(24)]
		string GetTextFrame(string Frame);

		[DispId(25)]
		void SetTextFrame(string Frame, string Text);

	}

	/// <summary>
	/// InitTagFromDisc returns an ICddbID3Tag for a disc and track number, and MergeToFile takes
	/// such a tag together with a file name and an int Flags value.
	/// </summary>
	[Guid("B2C767ED-0E50-4A1D-AF6E-EAF1F16EB1C2")]
	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	public interface ICddbID3TagManager
	{
		[DispId(1)]
		ICddbID3Tag InitTagFromDisc(ICddbDisc Disc, int TrackNum);

		[DispId(2)]
		void MergeToFile(ICddbID3Tag Tag, string Filename, int Flags);

		[DispId(3)]
		string GetID3TagFileId(ICddbDisc Disc, int TrackNum);

		[DispId(4)]
		string CddbOwnerId
		{
			get;
		}

		[DispId(5)]
		string CddbCommentString
		{
			get;
		}

		/// <summary>
		/// The disc comes back as the return value and the track number through the out parameter,
		/// which COM marshals by reference; EventOnCompletion is passed as an int.
		/// </summary>
		[DispId(6)]
		ICddbDisc LookupMediaByFile(string Filename, int EventOnCompletion, out Int32 TrackNum);

	}


	[Guid("BBF37B97-2F4F-11D3-B02F-00C04F4C0826")]
	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	public interface ICddbLanguage
	{

		[DispId(1)]
		string Id
		{
			get;
		}

		[DispId(2)]
		string Name
		{
			get;
		}

		[DispId(3)]
		string Description
		{
			get;
		}
	}
	
	/// <summary>
	/// Has the same list shape as ICddbGenreList: a name by string id, a language object by integer
	/// index or by string id, and enumeration.
	/// </summary>
	[Guid("F5F6A23F-301B-11D3-B030-00C04F4C0826")]
	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	public interface ICddbLanguageList
	{
		[DispId(1)]
		int Count
		{
			get;
		}

		[DispId(0)]
		object this[int lIndex]
		{
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}

		[DispId(2)]
		string GetLanguageName(string LanguageId);

		[DispId(3)]
		ICddbLanguage GetLanguage(int LanguageIndex);

		[DispId(4)]
		ICddbLanguage GetLanguageInfo(string LanguageId);

		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		System.Collections.IEnumerator GetEnumerator();

	}
	
	/// <summary>
	/// Settings are read-write properties, and several, such as LogFlags, LocalCacheFlags and
	/// AsyncCompletion, are plain ints, so their accepted values are not expressed in this
	/// declaration.
	/// </summary>
	[Guid("471D8C3F-D01A-42D5-8132-39AF8A3C0ECC")]
	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	public interface ICddbOptions
	{

		[DispId(1)]
		string Language
		{
			get;
			set;
		}

		[DispId(2)]
		string LocalCachePath
		{
			get;
			set;
		}

		[DispId(3)]
		int LocalCacheSize
		{
			get;
			set;
		}

		[DispId(4)]
		string LogFile
		{
			get;
			set;
		}

		[DispId(5)]
		int LogFlags
		{
			get;
			set;
		}

		[DispId(6)]
		int LogWindow
		{
			get;
			set;
		}

		[DispId(7)]
		string ProxyServer
		{
			get;
			set;
		}

		[DispId(8)]
		int ProxyServerPort
		{
			get;
			set;
		}

		[DispId(9)]
		int	ResourceModule
		{
			get;
			set;
		}

		[DispId(10)]
		int ServerTimeout
		{
			get;
			set;
		}

		[DispId(11)]
		int AsyncCompletion
		{
			get;
			set;
		}

		[DispId(12)]
		int AutoDownloadURLs
		{
			get;
			set;
		}

		[DispId(13)]
		int AutoDownloadTargetedURLs
		{
			get;
			set;
		}

		[DispId(14)]
		string ProxyUserName
		{
			get;
			set;
		}

		[DispId(15)]
		string ProxyPassword
		{
			get;
			set;
		}

		[DispId(16)]
		int ProgressEvents
		{
			get;
			set;
		}

		[DispId(17)]
		int LocalCacheTimeout
		{
			get;
			set;
		}

		[DispId(18)]
		int	LocalCacheFlags
		{
			get;
			set;
		}

		[DispId(19)]
		int TestSubmitMode
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Repeats all 19 ICddbOptions properties in the same order with DispIds 1 to 19, so the shared
	/// vtable slots line up, and appends PluginPath at 101; it does not inherit ICddbOptions and
	/// has its own IID.
	/// </summary>
	[Guid("D5124C20-04C9-4534-BA23-344E5ADB0E84")]
	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	public interface ICddbOptions2
	{
		[DispId(1)]
		string Language
		{
			get;
			set;
		}

		[DispId(2)]
		string LocalCachePath
		{
			get;
			set;
		}

		[DispId(3)]
		int LocalCacheSize
		{
			get;
			set;
		}

		[DispId(4)]
		string LogFile
		{
			get;
			set;
		}

		[DispId(5)]
		int LogFlags
		{
			get;
			set;
		}

		[DispId(6)]
		int LogWindow
		{
			get;
			set;
		}

		[DispId(7)]
		string ProxyServer
		{
			get;
			set;
		}

		[DispId(8)]
		int ProxyServerPort
		{
			get;
			set;
		}

		[DispId(9)]
		int	ResourceModule
		{
			get;
			set;
		}

		[DispId(10)]
		int ServerTimeout
		{
			get;
			set;
		}

		[DispId(11)]
		int AsyncCompletion
		{
			get;
			set;
		}

		[DispId(12)]
		int AutoDownloadURLs
		{
			get;
			set;
		}

		[DispId(13)]
		int AutoDownloadTargetedURLs
		{
			get;
			set;
		}

		[DispId(14)]
		string ProxyUserName
		{
			get;
			set;
		}

		[DispId(15)]
		string ProxyPassword
		{
			get;
			set;
		}

		[DispId(16)]
		int ProgressEvents
		{
			get;
			set;
		}

		[DispId(17)]
		int LocalCacheTimeout
		{
			get;
			set;
		}

		[DispId(18)]
		int	LocalCacheFlags
		{
			get;
			set;
		}

		[DispId(19)]
		int TestSubmitMode
		{
			get;
			set;
		}

		/// <summary>
		/// PluginPath exists only on ICddbOptions2, so code holding an ICddbOptions reference must
		/// cast to ICddbOptions2 to reach it, and that cast fails if the COM object does not
		/// implement the newer interface.
		/// </summary>
		[DispId(101)]
		string PluginPath
		{
			get;
			set;
		}

	}

	[Guid("BBF37B99-2F4F-11D3-B02F-00C04F4C0826")]
	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	public interface ICddbRegion
	{

		[DispId(1)]
		string Id
		{
			get;
		}

		[DispId(2)]
		string Name
		{
			get;
		}

		[DispId(3)]
		string Description
		{
			get;
		}
	}

	/// <summary>
	/// Same list shape as the language list, with GetRegion by integer index and GetRegionInfo by
	/// string id.
	/// </summary>
	[Guid("F5F6A241-301B-11D3-B030-00C04F4C0826")]
	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	public interface ICddbRegionList
	{
		[DispId(1)]
		int Count
		{
			get;
		}

		[DispId(0)]
		object this[int lIndex]
		{
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}

		[DispId(2)]
		string GetRegionName(string RegionId);

		[DispId(3)]
		ICddbRegion GetRegion(int RegionIndex);

		[DispId(4)]
		ICddbRegion GetRegionInfo(string RegionId);

		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		System.Collections.IEnumerator GetEnumerator();

	}
	
	[Guid("BBF37B95-2F4F-11D3-B02F-00C04F4C0826")]
	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	public interface ICddbRole
	{

		[DispId(1)]
		string Id
		{
			get;
		}

		[DispId(2)]
		string Name
		{
			get;
		}

		[DispId(3)]
		string Description
		{
			get;
		}

		[DispId(4)]
		string Parent
		{
			get;
		}
	}

	/// <summary>
	/// Alongside the usual list members, this list carries its own Category as a string and
	/// CategoryRole as an ICddbRole.
	/// </summary>
	[Guid("F5F6A243-301B-11D3-B030-00C04F4C0826")]
	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	public interface ICddbRoleList
	{
		[DispId(1)]
		int Count
		{
			get;
		}

		[DispId(0)]
		object this[int lIndex]
		{
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}

		[DispId(2)]
		string GetRoleName(string RoleId);

		[DispId(3)]
		ICddbRole GetRole(int RoleIndex);

		[DispId(4)]
		string Category
		{
			get;
		}

		[DispId(5)]
		ICddbRole CategoryRole
		{
			get;
		}

		[DispId(6)]
		ICddbRole GetRoleInfo(string RoleId);

		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		System.Collections.IEnumerator GetEnumerator();

	}
	
	/// <summary>
	/// Both lookups return a whole ICddbRoleList, one keyed by a string through GetCategoryRoleList
	/// and one by integer position through GetRoleList.
	/// </summary>
	[Guid("79A6E2D9-FE15-47DC-8AD4-53A57007F8C7")]
	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	public interface ICddbRoleTree
	{

		[DispId(1)]
		int Count
		{
			get;
		}

		[DispId(0)]
		object this[int lIndex]
		{
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}

		[DispId(2)]
		ICddbRoleList GetCategoryRoleList(string RoleId);

		[DispId(3)]
		ICddbRoleList GetRoleList(int ListIndex);

		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		System.Collections.IEnumerator GetEnumerator();

	}
	
	/// <summary>
	/// Segment boundaries are typed as strings even though they name tracks and frames, so callers
	/// convert them; credits are reached as a collection through Credits or one at a time through
	/// GetCredit and NumCredits.
	/// </summary>
	[Guid("BBF37B9D-2F4F-11D3-B02F-00C04F4C0826")]
	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	public interface ICddbSegment
	{

		[DispId(1)]
		string Name
		{
			get;
			set;
		}

		[DispId(2)]
		string Notes
		{
			get;
			set;
		}

		[DispId(3)]
		string StartTrack
		{
			get;
			set;
		}

		[DispId(4)]
		string StartFrame
		{
			get;
			set;
		}

		[DispId(5)]
		string EndTrack
		{
			get;
			set;
		}

		[DispId(6)]
		string EndFrame
		{
			get;
			set;
		}

		[DispId(7)]
		ICddbCredits Credits
		{
			get;
		}

		/// <summary>
		/// AddCredit takes a role id and a name and returns an ICddbCredit, the same type
		/// RemoveCredit accepts.
		/// </summary>
		[DispId(8)]
		ICddbCredit AddCredit(string RoleId, string Name);

		[DispId(9)]
		void RemoveCredit(ICddbCredit Credit);

		[DispId(10)]
		ICddbCredit GetCredit(int CreditIndex);

		[DispId(11)]
		int NumCredits
		{
			get;
		}

		/// <summary>
		/// Certification is answered as an int for one CDDBProperty value at a time.
		/// </summary>
		[DispId(12)]
		int IsPropertyCertified(CDDBProperty Property);
	}

	/// <summary>
	/// Besides the shared list members, GetSegment returns a typed ICddbSegment by integer index,
	/// where the default indexer returns only a VARIANT.
	/// </summary>
	[Guid("F5F6A233-301B-11D3-B030-00C04F4C0826")]
	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	public interface ICddbSegments
	{

		[DispId(1)]
		int Count
		{
			get;
		}

		[DispId(0)]
		object this[int lIndex]
		{
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}

		[DispId(2)]
		ICddbSegment GetSegment(int SegmentIndex);

		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		System.Collections.IEnumerator GetEnumerator();

	}

	/// <summary>
	/// Track fields are read-write strings, including Year and BeatsPerMinute; Artist and
	/// ArtistFullName are separate properties, and the credit members follow the same pattern as
	/// ICddbSegment but at DispIds 14 to 19.
	/// </summary>
	[Guid("0BB07B13-0CC8-11D3-B00E-00C04F4C0826")]
	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	public interface ICddbTrack
	{
		[DispId(1)]
		string Title
		{
			get;
			set;
		}

		[DispId(2)]
		string Artist
		{
			get;
			set;
		}

		[DispId(3)]
		string Year
		{
			get;
			set;
		}

		[DispId(4)]
		string Label
		{
			get;
			set;
		}

		[DispId(5)]
		string Notes
		{
			get;
			set;
		}

		[DispId(6)]
		string GenreId
		{
			get;
			set;
		}

		[DispId(7)]
		string SecondaryGenreId
		{
			get;
			set;
		}

		[DispId(8)]
		string Lyrics
		{
			get;
			set;
		}

		[DispId(9)]
		string BeatsPerMinute
		{
			get;
			set;
		}

		[DispId(10)]
		string ISRC
		{
			get;
			set;
		}

		[DispId(11)]
		string TitleSort
		{
			get;
			set;
		}


		[DispId(12)]
		string TitleThe
		{
			get;
			set;
		}

		[DispId(13)]
		ICddbFullName ArtistFullName
		{
			get;
			set;
		}

		[DispId(14)]
		ICddbCredit AddCredit(string RoleId, string Name);

		[DispId(15)]
		void RemoveCredit(ICddbCredit Credit);

		[DispId(16)]
		ICddbCredits Credits
		{
			get;
		}

		[DispId(17)]
		ICddbCredit GetCredit([In]int CreditIndex);

		[DispId(18)]
		int NumCredits
		{
			get;
		}

		[DispId(19)]
		int IsPropertyCertified([In]CDDBProperty Property);
	}

	/// <summary>
	/// Repeats all 19 ICddbTrack members in the same order with DispIds 1 to 19, so the shared
	/// vtable slots line up, and appends seven members at DispIds 101 to 107; it does not inherit
	/// ICddbTrack, so callers cast to reach the added members.
	/// </summary>
	[Guid("4F7B9B77-62A7-424F-9650-AC8B204B72E4")]
	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	public interface ICddbTrack2
	{
		[DispId(1)]
		string Title
		{
			get;
			set;
		}

		[DispId(2)]
		string Artist
		{
			get;
			set;
		}

		[DispId(3)]
		string Year
		{
			get;
			set;
		}

		[DispId(4)]
		string Label
		{
			get;
			set;
		}

		[DispId(5)]
		string Notes
		{
			get;
			set;
		}

		[DispId(6)]
		string GenreId
		{
			get;
			set;
		}

		[DispId(7)]
		string SecondaryGenreId
		{
			get;
			set;
		}

		[DispId(8)]
		string Lyrics
		{
			get;
			set;
		}

		[DispId(9)]
		string BeatsPerMinute
		{
			get;
			set;
		}

		[DispId(10)]
		string ISRC
		{
			get;
			set;
		}

		[DispId(11)]
		string TitleSort
		{
			get;
			set;
		}


		[DispId(12)]
		string TitleThe
		{
			get;
			set;
		}

		[DispId(13)]
		ICddbFullName ArtistFullName
		{
			get;
			set;
		}

		[DispId(14)]
		ICddbCredit AddCredit(string RoleId, string Name);

		[DispId(15)]
		void RemoveCredit(ICddbCredit Credit);

		[DispId(16)]
		ICddbCredits Credits
		{
			get;
		}

		[DispId(17)]
		ICddbCredit GetCredit(int CreditIndex);

		[DispId(18)]
		int NumCredits
		{
			get;
		}

		[DispId(19)]
		int IsPropertyCertified([In]CDDBProperty Property);

		[DispId(101)]
		string LanguageId
		{
			get;
			set;
		}

		[DispId(102)]
		string ContentLanguageId
		{
			get;
			set;
		}

		/// <summary>
		/// ReleaseDate and RecordingDate are strings, so no date format is enforced at this
		/// boundary.
		/// </summary>
		[DispId(103)]
		string ReleaseDate
		{
			get;
			set;
		}


		[DispId(104)]
		string RecordingDate
		{
			get;
			set;
		}

		/// <summary>
		/// Generic access keyed by both a CDDBProperty value and a string name, with the value
		/// carried as a string; SetProperty takes the same pair of keys as GetProperty.
		/// </summary>
		[DispId(105)]
		string GetProperty(CDDBProperty PropId, string PropName);


		[DispId(106)]
		void SetProperty(CDDBProperty PropId, string PropName, string PropValue);

		/// <summary>
		/// YearComposed is declared after GetProperty and SetProperty, so it holds the last vtable
		/// slot; appending new members after it leaves every existing slot unchanged.
		/// </summary>
		[DispId(107)]
		string YearComposed
		{
			get;
			set;
		}

	}
}
