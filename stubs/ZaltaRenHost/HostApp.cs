// Part of the host stand-in (see Program.cs): the application object that the script host and the
// scripts talk to. Members that nothing in the project calls throw NotImplementedException.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ZaltaRen;

namespace ZaltaRenHost
{
    public class HostApp : IClrHostApp, IScriptableApp, IScriptableZaltaRen
    {
        private FileHostList m_files = new FileHostList();
        private DropList m_dropList = new DropList();
        private Win32Window m_window = new Win32Window();

        /// <summary>
        /// What the host was told: script output and error details, in order.
        /// </summary>
        public List<string> Output { get; private set; } = new List<string>();
        public List<string> Errors { get; private set; } = new List<string>();

        private static string ProgramFolder
        {
            get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar; }
        }

        // IClrHostApp ---------------------------------------------------------
        public void Initialize() { }
        public void Terminate() { }

        public void AddErrDetails(uint hr, string szErrDetails)
        {
            Errors.Add(szErrDetails);
            Console.Error.WriteLine("Error details (0x{0:X}): {1}", hr, szErrDetails);
        }

        public string GetErrorCodeString(int hr)
        {
            return new COMException("", hr).Message;
        }

        public bool CompilerError(bool fIsWarning, string strErrorNumber, string strFile, int iLine, int iColumn, string strErrorText)
        {
            Console.Error.WriteLine("{0}({1},{2}): {3} {4}: {5}", strFile, iLine, iColumn, fIsWarning ? "warning" : "error", strErrorNumber, strErrorText);
            return true;
        }

        public IScriptableApp ScriptableApp { get { return this; } }
        public IScriptableZaltaRen ScriptableForge { get { return this; } }

        // IScriptableApp ------------------------------------------------------
        public void OutputText(string psz) { Output.Add(psz); Console.WriteLine(psz); }
        public int LocaleID { get { return 1033; } }
        public void SetStatusText(string psz) { Console.WriteLine("Status: " + psz); }
        public void SetStatusField(int iField, string psz) { Console.WriteLine("Status {0}: {1}", iField, psz); }
        public SfRectangle WindowRect { get { throw new NotImplementedException(); } }
        public void RedrawWindows(bool fInvalidate) { }
        public IWin32Window Win32Window { get { return m_window; } }
        public ISfFileHost NewFile(SfWaveFormat wfx, bool fNoWindow) { throw new NotImplementedException(); }
        public SfWaveFormat NewFileDefault { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }

        public ISfFileHost OpenFile(string pszFileName, bool fReadOnly, bool fNoWindow)
        {
            if (!File.Exists(pszFileName))
                throw new COMException("File not found: " + pszFileName, unchecked((int)0x80070002));
            FileHost file = new FileHost(this, Path.GetFullPath(pszFileName));
            m_files.Add(file);
            m_dropList.Add(file.Filename);
            return file;
        }

        public SfReaderProps GetReaderProps(string pszFileName) { throw new NotImplementedException(); }

        public ISfFileHost FindFile(string pszFileName)
        {
            string path = Path.GetFullPath(pszFileName);
            return m_files.Find(f => string.Equals(f.Filename, path, StringComparison.OrdinalIgnoreCase));
        }

        internal void CloseFile(FileHost file) { m_files.Remove(file); }

        public ISfFileHostList Files { get { return m_files; } }
        /// <summary>
        /// The current file is the last one opened that is still open. IsCurrent is not consulted,
        /// unlike a host that follows the active window.
        /// </summary>
        public ISfFileHost CurrentFile { get { return m_files.Count > 0 ? m_files[m_files.Count - 1] : null; } }
        public ISfDataWndList DataWindows { get { throw new NotImplementedException(); } }
        public ISfDataWnd ActiveWindow { get { throw new NotImplementedException(); } }
        public ISfDataWnd NewWindow(string pszTitle) { throw new NotImplementedException(); }
        public SfStatus DoMenuAndWait(string pszCmdName, bool fUseDefaultArguments) { throw new NotImplementedException(); }
        public SfStatus DoMenu(string pszCmdName, bool fUseDefaultArguments) { throw new NotImplementedException(); }
        public ISfEffectList Effects { get { return Inventory.Effects; } }

        public ISfGenericEffect FindEffect(string strNameOrGuid)
        {
            return Inventory.Effects.Find(e => e.Name == strNameOrGuid || string.Equals(e.Guid, strNameOrGuid, StringComparison.OrdinalIgnoreCase));
        }

        public ISfGenericPreset DoEffect(string strNameOrGuid, object pPresetNameOrData, EffectOptions opt)
        {
            return CurrentFile.DoEffect(strNameOrGuid, pPresetNameOrData, SfAudioSelection.All, opt);
        }

        public SfStatus WaitForDoneOrCancel() { return SfStatus.Success; }
        public SfStatus WaitWithProgress(SfProgressCallback pfn) { return SfStatus.Success; }
        public uint ModalPump(IntPtr hwnd, bool fAllowFrameResize) { throw new NotImplementedException(); }
        public void DoEvents(IntPtr hwnd) { System.Windows.Forms.Application.DoEvents(); }
        public void Wait(uint msToWait, bool fModal) { System.Threading.Thread.Sleep((int)msToWait); }
        public ISfRendererList Renderers { get { return Inventory.Renderers; } }

        /// <summary>
        /// By name or Guid; with neither, by extension.
        /// </summary>
        public ISfRenderer FindRenderer(string strNameOrGuid, string strExtension)
        {
            if (!string.IsNullOrEmpty(strNameOrGuid))
                return Inventory.Renderers.Find(r => r.Name == strNameOrGuid || string.Equals(r.Guid, strNameOrGuid, StringComparison.OrdinalIgnoreCase));
            string ext = (strExtension ?? "").TrimStart('.', '*');
            return Inventory.Renderers.Find(r => string.Equals(r.Extension, ext, StringComparison.OrdinalIgnoreCase));
        }

        public ISfGenericPreset Render(string strRenderFilename, string strNameGuidOrExtension, object vTemplate, RenderOptions opt) { throw new NotImplementedException(); }
        public ISfCDDriveList CDDrives { get { throw new NotImplementedException(); } }
        public ISfCDDrive FindCDDrive(string strDriveLetter) { throw new NotImplementedException(); }
        public string GetOpenFilename(string strDefaultFolder) { throw new NotImplementedException(); }
        public bool GetIsScriptLoggingEnabled() { return false; }

        public string GetActionsSpecialFolder()
        {
            string dir = Environment.GetEnvironmentVariable("ZALTAREN_ACTIONS");
            if (string.IsNullOrEmpty(dir))
                return ProgramFolder + "Actions" + Path.DirectorySeparatorChar;
            return dir.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        public string GetPathToIAScripts() { return ProgramFolder + "IAScripts" + Path.DirectorySeparatorChar; }
        public string GetProductName() { return "ZALTAREN Pro 15.0" + (Environment.Is64BitProcess ? " (x64)" : ""); }
        public string GetPathToForge() { return Assembly.GetExecutingAssembly().Location; }
        public void Exit(CloseOptions opt, int nExitValue) { Environment.Exit(nExitValue); }

        // IScriptableZaltaRen -------------------------------------------------
        public IScriptableApp Application { get { return this; } }
        public ISfDropList DropList { get { return m_dropList; } }
        public string GetErrorString(uint hr) { return GetErrorCodeString((int)hr); }
        public ForgeErrorMode ErrorMode { get; set; }
        public void AddErrorDetails(string szDetails) { AddErrDetails(0, szDetails); }
        public string GetErrorReport(int hr, bool fClearReport) { throw new NotImplementedException(); }
        public object GetObject(Guid iid, IntPtr pArg) { throw new NotImplementedException(); }
        public int ExitCode { get; set; }
        public bool ExitWhenDone { get; set; }
    }

    /// <summary>
    /// The owner window that the host hands to script dialogs: the stand-in has no main window.
    /// </summary>
    public class Win32Window : IWin32Window
    {
        public IntPtr Handle { get { return IntPtr.Zero; } }
    }
}
