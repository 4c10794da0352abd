using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Windows.Forms;




namespace ZaltaRen
{
	// Enumerations ------------------------------------------------------------
	[ Guid("10000008-1008-11d9-9669-00C04F68BE44"), ComVisible(true) ]
	public enum ACIDLoopType
	{
		None			= -1,	//!< Not Applicable, Not Pitched
		Loop			= 0,	//!< Loop
		Oneshot			= 1,	//!< One Shot
		Beatmap			= 2		//!< Beat Map
	}

	[ Guid("10000010-1008-11d9-9669-00C04F68BE44"), ComVisible(true) ]
	public enum CloseOptions
	{
		FailIfChanged			= 0,	//!< fails with error if file is not saved
		DiscardChanges			= 1,	//!< closes the file without saving
		QuerySaveIfChanged		= 2,	//!< inform the user that the file is changed and ask if they want to save
		SaveChanges				= 3		//!< saves the file without informing the user
	}

	/// <summary>
	/// DataWndScrollTo is marked Flags, but its values run in sequence and most are not single
	/// bits. Combining members gives other members, for example LeftEdge 8 | Nearest 2 =
	/// LeftQuarter 10, so treat the values as exclusive choices.
	/// </summary>
	[ Guid("10000015-1008-11d9-9669-00C04F68BE44"), ComVisible(true), Flags ]
	public enum DataWndScrollTo
	{
		NoMove				= 0,	//!< don't move
		NearestEdge			= 1,	//!< nearest edge (left or right based on which non-visible position is closer)
		Nearest				= 2,	//!< nearest edge including center
		NearestQuarter		= 3,	//!< nearest edge, center, or quarter boundaries
		LeftEdge			= 8,	//!< left edge becomes the position
		Leftish				= 9,	// left edge becomes the position in the left half of the last view
		LeftQuarter			= 10,	//!< structural position is 1/4 into the window
		Center				= 11,	//!< center value becomes the position
		RightQuarter		= 12,	//!< structural position is 3/4 into the window
		Rightish			= 13,	// right edge becomes the position in the right half of the last view
		RightEdge			= 14	//!< right edge becomes the position

	}

	/// <summary>
	/// DiscType is a true bit set. A recordable audio disc is Audio 1 | Recordable 4 = 5, so test
	/// each bit with a mask.
	/// </summary>
	[ Guid("10000009-1008-11d9-9669-00C04F68BE44"), ComVisible(true), Flags ]
	public enum DiscType
	{
		None = 0,
		Audio = 1,
		Data = 2,
		Recordable = 4,
		Eraseable = 8
	}

	[ Guid("10000020-1008-11d9-9669-00C04F68BE44"), ComVisible(true) ]
	public enum DitherType
	{
		None			= 0,	//!< Normal Truncation of Data
		Half			= 1,	//!< LSB dither (1/2 LSB)
		Rectangular		= 2,	//!< Rectangular PDF Dither
		Triangular		= 3,	//!< Triangular PDF Dither
		HighpassTriangular	= 4,	//!< TPDF with a -3dB highpass @ 0.25 sample rate
		Gaussian		= 5		//!< Gaussian Noise Dither
	}

	[ Guid("10000012-1008-11d9-9669-00C04F68BE44"), ComVisible(true) ]
	public enum EffectOptions
	{
		DialogFirst				= 0,	//!< show the effect dialog
		EffectOnly				= 1,	//!< do the effect only
		DialogOnly				= 2,	//!< show the dialog, don't process
		PresetOnly				= 3,	//!< process from preset
		/// <summary>
		/// ReturnPreset 4096 is a bit flag and is meant to be OR-ed with one of the modes 0 to 3.
		/// For example, PresetOnly | ReturnPreset = 4099.
		/// </summary>
		ReturnPreset			= 4096,	//!< iff bit is set return SfGenericPreset else PresetData
		/// <summary>
		/// WaitForDoneOrCancel is bit 32768, which combines with the low mode values the same way.
		/// </summary>
		WaitForDoneOrCancel		= 32768	//!< if the user-interface to the effect provides a non-modal terminator, script may yield for the interactive user
	};

	[ Guid("B0398BC1-7BDD-47ad-A62A-02BD2A84417A"), ComVisible(true) ]
	public enum EngineType
	{
		None = 0,
		CSharp = 1,
		JScript = 2,
		VBScript = 3,
		Assembly = 4
	}

	[ Guid("10000016-1008-11d9-9669-00C04F68BE44"), ComVisible(true), Flags ]
		public enum ForgeErrorMode {
			Normal = 0,
			SuppressErrorBoxes = 1
		}

	

	// Attribute (forge properties and method probes) types

	public enum ForgeObjectAttributeType : uint
		{
			Type = 0,
			PresetFieldsId = 1
		}

	// Interfaces --------------------------------------------------------------------

	[
	ComVisible(true), 
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown), 
	Guid("08000000-1008-11d9-9669-00C04F68BE44")
	]
		public interface IClrHostApp
		{
			void
			Initialize();

			void
			Terminate();

			/// <summary>
			/// UnmanagedType.Error marshals the value as an HRESULT.
			/// </summary>
			void
			AddErrDetails([In,MarshalAs(UnmanagedType.Error)] uint hr, [In] string szErrDetails);

			string
			GetErrorCodeString([In,MarshalAs(UnmanagedType.Error)] int hr);

			bool
			CompilerError(
				[In] bool fIsWarning,
				[In] string strErrorNumber, 
				[In] string strFile, 
				[In] int iLine, 
				[In] int iColumn, 
				[In] string strErrorText);

			IScriptableApp ScriptableApp { get; }

			IScriptableZaltaRen ScriptableForge { get; }
		} //IClrHostApp

    /// <summary>
    /// This redeclares the standard COM IEnumVARIANT under its system IID. Because it is
    /// vtable-bound, the order of Next, Skip, Reset and Clone must match the system definition.
    /// </summary>
    [
        ComVisible(true),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
        Guid("00020404-0000-0000-C000-000000000046")
    ]
		public interface IEnumVARIANT
		{
			/// <summary>
			/// PreserveSig returns the raw HRESULT instead of throwing, so S_FALSE at the end of
			/// the enumeration comes back as a value. Only a single out object is declared, so
			/// callers should request one element at a time; pceltFetched (which may be null)
			/// receives the number fetched.
			/// </summary>
			[PreserveSig]
			uint Next(
				[In] uint celt,
				[Out] out object rgvar,
				[In] IntPtr pceltFetched
				);
		
			void Skip(
				[In] uint celt
				);
		
			void Reset();
		
			IEnumVARIANT Clone();
		}

	[
	ComVisible(true), 
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown), 
	Guid("8C39D07E-B358-46ae-9A9B-B6AD11127B10")
	]
		public interface IScriptHost
		{
			void Initialize(IClrHostApp pApp);

			void Terminate();

			void RunScriptFile(
				[In, MarshalAs(UnmanagedType.LPWStr)] string szScriptFile, 
				[In, MarshalAs(UnmanagedType.LPWStr)] string szArgs,
				[In]          bool fDebug);

			void RunScriptText(
				[In] string szSourceText, 
				[In] EngineType eType, 
				[In] bool fCompileOnly, 
				[In] string szArgs,
				[In] bool fDebug);

			SfAudioMarkerList CreateMarkerList(ISfFileHost host);

			SfAudioMarkerList CreateMarkerListFromAry(SfAudioMarker[] ary);

			/// <summary>
			/// aTracks is passed alongside idFirstTrack and cTracks, which describe the tracks it
			/// holds.
			/// </summary>
			SfAudioMarkerList CreateMarkerListFromTOC(	int idFirstTrack, 	int cTracks, int[] aTracks);

			SfAudioMarkerList AllocMarkerList(int cItems);

			SfWaveFormat CreateSfWaveFormat(uint cSampleRate, ushort uTag, uint cBits, uint cChannels);
				
			object DispatchableAudioSelection(SfAudioSelection asel);

			object PresetFields(PresetFieldsID id, ISfGenericPreset preset);
			
			void ExitApplication(int nExitCode);        
		} //IScriptHost

	[
		ComVisible(true),
		InterfaceType(ComInterfaceType.InterfaceIsDual),
		Guid("00008888-1009-11d9-9669-00C04F68BE44")
	]
	public interface IScriptableApp
	{
		void			OutputText( [In] string psz);
		int				LocaleID { get; }
		void			SetStatusText( [In] string psz);
		void			SetStatusField( [In] int iField, [In] string psz);
		SfRectangle		WindowRect { get; }
		void			RedrawWindows( [In] bool fInvalidate);
		IWin32Window	Win32Window { get; }
		ISfFileHost		NewFile( [In] SfWaveFormat wfx,  [In] bool fNoWindow);
		SfWaveFormat	NewFileDefault{ get; set; }
		ISfFileHost		OpenFile( [In] string pszFileName,  [In] bool fReadOnly, [In] bool fNoWindow);
		SfReaderProps	GetReaderProps(string pszFileName);
		ISfFileHost		FindFile( [In] string pszFileName);
		ISfFileHostList Files { get; }
		ISfFileHost		CurrentFile { get; }
		ISfDataWndList	DataWindows { get; }
		ISfDataWnd		ActiveWindow { get; }
		ISfDataWnd		NewWindow( [In] string pszTitle);
		SfStatus		DoMenuAndWait( [In] string pszCmdName,  [In] bool fUseDefaultArguments);
		SfStatus		DoMenu( [In] string pszCmdName,  [In] bool fUseDefaultArguments);
		ISfEffectList	Effects { get; }
		ISfGenericEffect FindEffect( [In] string strNameOrGuid);
		ISfGenericPreset DoEffect( [In] string strNameOrGuid, [In] object pPresetNameOrData, [In] EffectOptions opt);
		SfStatus		WaitForDoneOrCancel();
		/// <summary>
		/// The callback is marshaled as a function pointer. The delegate must be kept alive until
		/// the wait returns, or the garbage collector may free it.
		/// </summary>
		SfStatus		WaitWithProgress( [In, MarshalAs(UnmanagedType.FunctionPtr)] SfProgressCallback pfn);
		uint			ModalPump( [In] IntPtr hwnd, [In] bool fAllowFrameResize);
		void			DoEvents( [In] IntPtr hwnd);
		void			Wait( [In] uint msToWait, [In] bool fModal);
		ISfRendererList Renderers { get; }
		ISfRenderer		FindRenderer( [In] string strNameOrGuid, [In] string strExtension);
		ISfGenericPreset Render( [In] string strRenderFilename, [In] string strNameGuidOrExtension, [In] object vTemplate, [In] RenderOptions opt);
		ISfCDDriveList	CDDrives { get; }
		ISfCDDrive		FindCDDrive( [In] string strDriveLetter);
		string			GetOpenFilename( [In] string strDefaultFolder);
		bool			GetIsScriptLoggingEnabled();
		string			GetActionsSpecialFolder();
		string			GetPathToIAScripts();
		string			GetProductName();
		string			GetPathToForge();
		void			Exit( [In] CloseOptions opt,  [In] int nExitValue);
	}

	[
		ComVisible(true),
		Guid("00008889-1009-11d9-9669-00C04F68BE44"),
		InterfaceType(ComInterfaceType.InterfaceIsDual)
	]
	public interface IScriptableZaltaRen
	{
		IScriptableApp	Application { get;}
		ISfDropList	DropList { get;}

		string GetErrorString( [In,MarshalAs(UnmanagedType.Error)] uint hr);
		string GetErrorCodeString( [In,MarshalAs(UnmanagedType.Error)] int hr);
		ForgeErrorMode ErrorMode { get;  set; }
		void AddErrorDetails([ In] string szDetails);
		string GetErrorReport([In,MarshalAs(UnmanagedType.Error)] int hr, [In] bool fClearReport);
		/// <summary>
		/// The Guid picks which interface comes back, and the result is marshaled as a COM
		/// interface pointer.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)] object GetObject([In] Guid iid, [In] IntPtr pArg);
		int ExitCode { get;  set; }
		bool ExitWhenDone { get;  set; }
	} //IScriptableZaltaRen

	[
		ComVisible(true),
		InterfaceType(ComInterfaceType.InterfaceIsDual),
		Guid("00000017-1008-11d9-9669-00C04F68BE44")
	]
	public interface ISfCDDiscTOC
	{
		SfCDDiscTrack this[ int index] { get; }
		uint TrackCount { get; }
		long Length { get; }
		uint DiscID { get; }
		bool HasData { get; }
		bool HasAudio { get; }
		uint FirstTrackIndex { get; }
		uint LastTrackIndex { get; }
		uint LeadOut { get; }
		string UPCCode { get; } 
		SfAudioMarkerList MarkerList();
	}

	[
		ComVisible(true),
		InterfaceType(ComInterfaceType.InterfaceIsDual),
		Guid("00000019-1008-11d9-9669-00C04F68BE44")
	]
	public interface ISfCDDrive
	{
		string Letter { get; }
		DiscType DiscType { get; }
		ISfCDDiscTOC DiscTOC { get; }
		SfAudioMarkerList Tracks { get; }
		ISfFileHost ExtractAudio([In] string pszTitle, [In] long ccStart, [In] long ccLength, [In] uint uSpeed);
		void Eject( [In] bool fOpenTray);
		/// <summary>
		/// DiscID appears both here and on the disc TOC returned by DiscTOC.
		/// </summary>
		uint DiscID { get; }
	}

	[
		ComVisible(true),
		InterfaceType(ComInterfaceType.InterfaceIsDual),
		Guid("00000018-1008-11d9-9669-00C04F68BE44")
	]
	public interface ISfCDDriveList : IEnumerable
	{
		[ DispId(0) ] ISfCDDrive	this[ int index] { get; }
		[ DispId(1) ] int			Count { get;}
		/// <summary>
		/// This list and the other IEnumerable lists expose _NewEnum at DispId -4, so for-each
		/// works from both .NET and script engines.
		/// </summary>
		[ DispId(-4) ] IEnumVARIANT _NewEnum { get;}
	}

	[
		ComVisible(true),
		InterfaceType(ComInterfaceType.InterfaceIsDual),
		Guid("00000011-1008-11d9-9669-00C04F68BE44")
	]
		public interface ISfDataWnd
	{
		string Title { get; set; }
		ISfFileHost File { get; }
		bool Active { get; set; }
		/// <summary>
		/// Only EditRegion and Selection have explicit DispIds, and the other members take whatever
		/// numbers COM assigns.
		/// </summary>
		[ DispId(10) ] SfAudioSelection EditRegion { get; }
		[ DispId(11) ] SfAudioSelection Selection { get; set; }
		/// <summary>
		/// Positions, lengths and view values are declared as long, so they are 64-bit counts that
		/// can address long files.
		/// </summary>
		long Cursor { get; set; }
		long SelectionLength { get; set; }
		long MarkerDropPosition { get; }
		object Tag { get; set; }
		long ViewStart { get; }
		long ViewLength { get; }
		int ViewPixels { get; }
		SfRectangle WindowRect { get; }
		IWin32Window Win32Window { get; }

		void ForwardKey( [In] System.Windows.Forms.Keys eKey);
		void ScrollViewTo( [In] long ccPos, [In] DataWndScrollTo eTo);
		void SetCursorAndScroll( [In] long ccPos, [In] DataWndScrollTo eTo);
		void SetSelectionAndScroll( [In] long ccCursor, [In] long ccLength, [In] DataWndScrollTo eTo);
		double Zoom { get; set; }
		void ZoomToShow( [In] long ccStart, [In] long ccLength);
		void RedrawWindow(  [In] bool fInvalidate);
		ISfPositionFormatter Formatter { get; }
	}

	[
		ComVisible(true),
		InterfaceType(ComInterfaceType.InterfaceIsDual),
		Guid("00000002-1008-11d9-9669-00C04F68BE44")
	]
	public interface ISfDataWndList : IEnumerable
	{
		[ DispId(0) ] ISfDataWnd this[ int index] { get; }
		[ DispId(1) ] int Count { get;}
		[ DispId(-4) ] IEnumVARIANT _NewEnum { get;}
	}

	[
		ComVisible(true),
		InterfaceType(ComInterfaceType.InterfaceIsDual),
		Guid("00000001-1008-11d9-9669-00C04F68BE44")
	]
	public interface ISfDropList : IEnumerable
	{
		[ DispId(0)]  object this[ int index] { get ; }
		[ DispId(1)]  int Count { get; }
		[ DispId(-4)] IEnumVARIANT _NewEnum { get; }
	}

	[
		ComVisible(true),
		InterfaceType(ComInterfaceType.InterfaceIsDual),
		Guid("00000012-1008-11d9-9669-00C04F68BE44")
	]
	public interface ISfEffectList : IEnumerable
	{
		[ DispId(0) ] ISfGenericEffect this[ int index] { get; }
		[ DispId(1) ] int Count { get; }
		[ DispId(-4) ] IEnumVARIANT _NewEnum  { get; }
	}

	/// <summary>
	/// No InterfaceType is given, so this interface takes the COM default of dual.
	/// </summary>
	[
		ComVisible(true),
		Guid("00000021-1008-11d9-9669-00C04F68BE44")
	]
		public interface ISfFileACIDInfo
		{
			ACIDLoopType Type { get; set;  }
			uint BeatCount { get; set;  }
			long DownbeatPosition { get; set;  }
			/// <summary>
			/// RootNote is a single byte, so it holds values from 0 to 255.
			/// </summary>
			byte RootNote { get; set;  }
			bool IsPitched { get; set;  }
			double Tempo { get; set;  }
			ushort BeatsPerMeasure { get; set;  }
			ushort BeatValue { get; set;  }
		}
}
