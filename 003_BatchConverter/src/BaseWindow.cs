/*
 * Shared base for the batch and export dialogs. The constructor reads the host application's open
 * files, warns about and drops those with more than two channels, fills static paths and a version
 * string, and subscribes to the conversion engine's status, total and progress events. RunJob
 * hands the current job model's job and the selected files to that engine, whose events are routed
 * into the status list and text blocks assigned to the protected fields. Window size, grid column
 * weights and the close-dialog flag are kept per mode under a per-version registry key as strings,
 * and are read back as doubles, with NaN meaning unavailable.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using Microsoft.Win32;
using ZaltaRen;
using System.Threading;
using System.Globalization;
using BatchConverter.Properties;

namespace BatchConverter
{
    /// <summary>
    /// Base window for the batch and export dialogs
    /// </summary>
    public class BaseWindow : Window
    {
        /// <summary>
        /// Window style index and bit masks for the User32 calls below; OnSourceInitialized clears
        /// only the minimize and maximize bits.
        /// </summary>
        private const int GWL_STYLE = -16,
                  WS_MAXIMIZEBOX = 0x10000, //maximize button
                  WS_MINIMIZEBOX = 0x20000, //minimize button
                  WS_SYSMENU = 0x80000; //close button
        /// <summary>
        /// Bound to the 32-bit GetWindowLong and SetWindowLong entry points, so the style value
        /// travels as an int.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "GetWindowLong")]
        private extern static int GetWindowLongPtr(IntPtr hWnd, int nIndex);

        [DllImport("User32.dll", EntryPoint = "SetWindowLong")]
        private extern static int SetWindowLongPtr(IntPtr hWnd, int nIndex,
                                  int dwNewLong);

        /// <summary>
        /// The native handle from WindowInteropHelper exists only once the source is initialized,
        /// so this cannot be done in the constructor. The current style is read and written back
        /// with the two button bits masked out, keeping every other bit as it was.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            //remove the minimize and maximize buttons from the title bar
            base.OnSourceInitialized(e);
            var hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            var value = GetWindowLongPtr(hwnd, GWL_STYLE);
            SetWindowLongPtr(hwnd, GWL_STYLE, value & ~WS_MINIMIZEBOX & ~WS_MAXIMIZEBOX);
        }


        public const string g_ApplyPluginChainName = "Apply Plug-in Chain";
        /// <summary>
        /// Static state shared by every window and by the static preset helpers; each constructor
        /// call overwrites it, and ResetEverything empties the path strings.
        /// </summary>
        public static IScriptableApp m_forge;
        public static string m_actionsDir = "";
        public static string m_exportDir = "";
        public static string m_iconsDir = "";
        public static string m_appName = "";
        public static string m_pathToForgeExe = "";
        public static string m_IAScriptDir = "";
        public static string m_versionString = "";
        
        /// <summary>
        /// File names of the open files with at most two channels, rebuilt by each constructor
        /// call.
        /// </summary>
        public static ObservableCollection<string> FilesList { get; set;  }
        /// <summary>
        /// The Ctrl+S gesture is added to this shared command on every constructor call.
        /// </summary>
        public static RoutedCommand SaveCommand = new RoutedCommand();

        public string WindowName { get; set; } = "";

        protected ZaltaRen.BatchConverter.Engine m_engine;
        protected string m_exportPath;
        protected string m_fileName = "Untitled.bj";
        /// <summary>
        /// Not set in this class; while any of these is null, the matching engine event handler
        /// below skips its update.
        /// </summary>
        protected StatusSection m_statusSection;
        protected TextBlock m_statusTB;
        protected TextBlock m_totalTB;

        /// <summary>
        /// Applies the LCID to resource lookup, to the default culture and UI culture of threads
        /// created later, and to the calling thread's UI culture; the calling thread's formatting
        /// culture is left unchanged.
        /// </summary>
        public static void SetCulture(int LCID)
        {
            CultureInfo culture = new CultureInfo(LCID);

            BatchConverter.Properties.Resources.Culture = culture;
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;

            System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
        }

        /// <summary>
        /// Stays empty until the constructor finds a version string; while empty, every registry
        /// read and write in this class returns at once.
        /// </summary>
        private string RecentlyUsedDataRegistryPath = "";

        /// <summary>
        /// Order matters here: files are screened first, and when none remain the constructor
        /// returns early with DoCloseAfterWrongInit set, leaving JobManager uninitialized, the
        /// engine events unsubscribed and the registry path empty.
        /// </summary>
        public BaseWindow(IScriptableApp app)
        {
            m_forge = app;

            //init the engine
            m_engine = new ZaltaRen.BatchConverter.Engine();

            //create filenames list
            FilesList = new ObservableCollection<string>();

            //if there are multichannel files, get them outta here
            ObservableCollection<ISfFileHost> mc = new ObservableCollection<ISfFileHost>();
            foreach (ISfFileHost f in m_forge.Files)
            {
                // Files with more than two channels are collected for the warning and left out of
                // FilesList; mono and stereo files are kept.
                if (f.Channels > 2)
                {   //is out
                    mc.Add(f);
                }
                else
                {
                    FilesList.Add(f.Filename);
                }

            }
            //there were multichannel files, show user
            if (mc.Count > 0)
            {
                string filelist = "";
                foreach (ISfFileHost f in mc)
                {
                    // One file name per line, without its folder, for the warning text.
                    filelist = filelist + System.IO.Path.GetFileName(f.Filename) + "\n";
                }

                MessageBoxPopup warningBox = new MessageBoxPopup(WindowName, "");
                // The resource string is a format whose single placeholder receives the file list.
                warningBox.MessageText = String.Format(BatchConverter.Properties.Resources.WarningMultichannelFiles, filelist);



                warningBox.WindowStartupLocation = WindowStartupLocation.CenterScreen;


                //if all are multichannel, close after warning
                if (FilesList.Count == 0)
                {

                    // Every open file was dropped, so a closing notice is appended and the close
                    // flag is set before the warning is shown.
                    warningBox.MessageText += "\n\n";
                    warningBox.MessageText += String.Format(BatchConverter.Properties.Resources.WarningClose);
                    DoCloseAfterWrongInit = true;
                }
                warningBox.SizeToContent = SizeToContent.Height;
                // Modal: the constructor waits here until the warning is dismissed.
                warningBox.ShowDialog();

                if (DoCloseAfterWrongInit) return;

            }

            //used for easier access by converter
            JobManager.InitJobManager(m_forge);

            m_actionsDir = m_forge.GetActionsSpecialFolder();
            // The icons folder sits under the scripts path; both it and the actions folder are
            // created below when missing.
            m_iconsDir = m_forge.GetPathToIAScripts() + "Icons\\";
            //we dont have access to function outputs for the context menu, so supply a doc folder
            m_exportPath = m_actionsDir;

            //get app name, find index where version number starts and grab it
            m_appName = m_forge.GetProductName();
            // Numbers 15 to 40 are tried in ascending order, and the first that occurs anywhere in
            // the product name wins, wherever it sits. For "App 16.0 x", 15 is not found, 16 is
            // found at index 4, and "16.0" is taken; the four may end the name, as in "App 15.0".
            int startIndex = -1;
            for (int i = 15; i <= 40 && startIndex == -1; i++)
                startIndex = m_appName.IndexOf(String.Format("{0}", i));
            // Four characters are taken from the match, so a match fewer than four characters from
            // the end leaves the version string empty: in "App 16", 16 is at index 4 but 4 + 4
            // exceeds the length 6.
            if (startIndex > -1 && (startIndex + 4) <= m_appName.Length)
            {
                m_versionString = m_appName.Substring(startIndex, 4);
            }

            m_pathToForgeExe = m_forge.GetPathToForge();
            m_IAScriptDir = m_forge.GetPathToIAScripts();

            if (!System.IO.Directory.Exists(m_actionsDir)) { System.IO.Directory.CreateDirectory(m_actionsDir); }
            if (!System.IO.Directory.Exists(m_iconsDir)) { System.IO.Directory.CreateDirectory(m_iconsDir); }

            this.ResizeMode = ResizeMode.CanResizeWithGrip;


            // Engine events are forwarded into the gui update methods below for as long as this
            // engine instance lives.
            m_engine.StatusEvent += bjStatus_StatusEvent;

            m_engine.TotalEvent += bjStatus_TotalEvent;

            m_engine.ProgressEvent += bjStatus_ProgressEvent;

            //build the context menu
            JobManager.RebuildContextMenu();

            //the registry path
            if (!String.IsNullOrEmpty(m_versionString))
            {
                // Recently used values, window sizes included, go under a key that contains the
                // version string, so each version keeps its own set.
                RecentlyUsedDataRegistryPath = @"Software\BELRINOR\ZALTAREN Pro\" + m_versionString + @"\RecentlyUsedData";
            }

            //bind ctrl-s to save
            SaveCommand.InputGestures.Add(new KeyGesture(Key.S, ModifierKeys.Control));
        }

        /// <summary>
        /// Clears the job manager state, deletes the per-version presets key from the current
        /// user's registry without throwing when it is absent, then empties the static paths; the
        /// key is deleted first because its path is built from m_versionString. m_forge and
        /// FilesList are left as they are.
        /// </summary>
        public void ResetEverything()
        {
            JobManager.ResetEverything();
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\BELRINOR\ZALTAREN Pro\" + m_versionString + @"\BatchConverterPresets", false);
            m_actionsDir = "";
            m_exportDir = "";
            m_iconsDir = "";
            m_appName = "";
            m_pathToForgeExe = "";
            m_IAScriptDir = "";
            m_versionString = "";
        }

        /// <summary>
        /// Stores the job file name as LastExportJob; skipped when there is no file name or
        /// registry path, and any registry error is swallowed.
        /// </summary>
        private void writeLastJobToRegistry(BatchJob job)
        {
            if (String.IsNullOrEmpty(job.Filename) || String.IsNullOrEmpty(RecentlyUsedDataRegistryPath))
                return;

            try
            {
                using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(RecentlyUsedDataRegistryPath, true))
                    rk.SetValue("LastExportJob", job.Filename);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Builds one whole-file region for each selected entry and runs the current job on them;
        /// returns Fail without running when the job model holds no job. Unselected entries are
        /// skipped, and the third FileRegion argument is the inverse of DoCloseFiles.
        /// </summary>
        protected ZaltaRen.SfStatus RunJob(ObservableCollection<FileToExport> filenames, bool DoCloseFiles)
        {
            BatchJob job = JobManager.CurrentJobModel.SfJob;
            if (job == null) return SfStatus.Fail;

            // run job on selected files
            FileRegionCollection list = new FileRegionCollection();
            foreach (FileToExport filename in filenames) // Loop through List with foreach
            {
                if (filename.isSelected)
                {
                    list.Add(new FileRegion(filename.FullPath, SfAudioSelection.All, !DoCloseFiles));
                }
            }

            // store job settings
            if (JobManager.IsExportMode)
                writeLastJobToRegistry(job);

            // In export mode the job name was stored before this call, so it is kept even when the
            // run fails.
            return m_engine.Run(job, list);
        }

        /// <summary>
        /// Opens the effect's preset dialog owned by this process's main window and returns the
        /// choice, or null when the dialog throws. For the plug-in chain effect a throw leads to
        /// one retry without the incoming preset. Effects without settings show no dialog: a null
        /// input becomes a new preset with an empty name, and any other input is cast and returned
        /// as it is.
        /// </summary>
        public static ISfGenericPreset guiChoosePreset(string effect, Object gPresetIn)
        {
            ISfGenericPreset genPresetOut = null;

            ISfGenericEffect pEffect = m_forge.FindEffect(effect);

            if (pEffect.HasSettings)
            {
                try
                {
                    IntPtr forge_pWnd = Process.GetCurrentProcess().MainWindowHandle;
                    genPresetOut = pEffect.ChoosePreset(forge_pWnd, gPresetIn);
                }
                catch
                {
                    genPresetOut = null;
                    //dynamic chain effect could not get the current forge handle
                    //because we are not running dialog as Forge's owner so try to see if plugin chain ...
                    if (effect == g_ApplyPluginChainName)
                    {
                        try
                        {
                            IntPtr forge_pWnd = Process.GetCurrentProcess().MainWindowHandle;
                            genPresetOut = pEffect.ChoosePreset(forge_pWnd, null);
                        }
                        catch
                        {
                            genPresetOut = null;
                        }
                    }
                }
            }
            else
            {
                if (gPresetIn == null)
                {
                    genPresetOut = new SfGenericPreset("", pEffect);
                }
                else
                {
                    genPresetOut = (ISfGenericPreset)gPresetIn;
                }
            }
            return genPresetOut;
        }

        /// <summary>
        /// Same pattern for a renderer template looked up by renderer name and extension; any
        /// exception from the dialog yields null, with no retry.
        /// </summary>
        public static ISfGenericPreset guiChooseTemplate(string renderer, string ext, Object gPresetIn)
        {
            ISfGenericPreset genPresetOut = null;

            ISfRenderer plugin = m_forge.FindRenderer(renderer, ext);

            try
            {
                IntPtr forge_pWnd = Process.GetCurrentProcess().MainWindowHandle;

                genPresetOut = plugin.ChooseTemplate(forge_pWnd, gPresetIn);
            }
            catch
            {
                genPresetOut = null;
            }

            return genPresetOut;

        }


        /// <summary>
        /// Shows a folder picker starting at szDir, or at the root of drive C when szDir is null or
        /// empty, and returns the chosen path on OK and null on any other result; the dialog is
        /// disposed when the using block ends.
        /// </summary>
        public string PromptForPath(string szDir)
        {
            using (System.Windows.Forms.FolderBrowserDialog openFolderDialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                openFolderDialog.Description = BatchConverter.Properties.Resources.SelectFolderForRendered;

                if (szDir != null && szDir != "")
                {
                    openFolderDialog.SelectedPath = szDir;
                }
                else
                {
                    openFolderDialog.SelectedPath = @"C:\";
                }

                openFolderDialog.ShowNewFolderButton = true;
                System.Windows.Forms.DialogResult dlgResult = openFolderDialog.ShowDialog();

                if (dlgResult == System.Windows.Forms.DialogResult.OK)
                    return openFolderDialog.SelectedPath;

                return null;
            }
        }

        /// <summary>
        /// Button1 click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnChooseDir_Click(object sender, RoutedEventArgs e)
        {

            String szDir;

            // The picker starts in the current file's folder, or at the drive C root when no file
            // is open.
            if (m_forge.CurrentFile != null)
            {
                szDir = System.IO.Path.GetDirectoryName(m_forge.CurrentFile.Filename);
            }
            else
            {
                szDir = "";
            }

            // A cancelled dialog keeps the path chosen before.
            m_exportPath = PromptForPath(szDir) ?? m_exportPath;

        }

        /// <summary>
        /// add a batch data event to the status list
        /// </summary>
        /// <param name="se"></param>
        private void guiUpdateStatusList(ZaltaRen.BatchConverter.Engine.StatusEventArgs se)
        {
            // Engine status entries are appended to the bound list only when a status section has
            // been assigned.
            if (m_statusSection != null)
                m_statusSection.StatusList.Add(se);
        }

        /// <summary>
        /// update the totals statusbar
        /// </summary>
        /// <param name="se"></param>
        private void guiUpdateTotals(ZaltaRen.BatchConverter.Engine.TotalEventArgs se)
        {
            if (m_totalTB == null) return;

            // The resource text carries {x} and {y} placeholders, replaced by plain text
            // substitution: with index 3 and total 10, every {x} becomes 3 and every {y} becomes
            // 10.
            var progressText = BatchConverter.Properties.Resources.FileProgress;
            progressText = progressText.Replace("{x}", String.Format("{0}", se.index));
            progressText = progressText.Replace("{y}", String.Format("{0}", se.total));

            m_totalTB.Text = progressText;

        }

        /// <summary>
        /// Update the status and percent done in the status bar
        /// </summary>
        /// <param name="dPercentDone"></param>
        /// <param name="strTask"></param>
        public void guiUpdateStatus(double dPercentDone, string strTask)
        {
            if (m_statusTB == null) return;

            // Builds the task text, a space, the percentage and a percent sign: task "Rendering"
            // with 42.5 gives "Rendering 42.5%", printed with the current culture and not rounded.
            string statusString = "";
            statusString += strTask;
            statusString += " " + dPercentDone + "%";

            m_statusTB.Text = statusString;
        }

        /// <summary>
        /// These three handlers only forward the event data to the gui methods above.
        /// </summary>
        private void bjStatus_StatusEvent(object sender, ZaltaRen.BatchConverter.Engine.StatusEventArgs se)
        {
            guiUpdateStatusList(se);
        }

        private void bjStatus_TotalEvent(object sender, ZaltaRen.BatchConverter.Engine.TotalEventArgs se)
        {
            guiUpdateTotals(se);
        }


        private void bjStatus_ProgressEvent(object sender, ZaltaRen.BatchConverter.Engine.ProgressEventArgs se)
        {
            guiUpdateStatus(se.dPercentDone, se.strTask);
        }


        /// <summary>
        /// DoCloseDialog round-trips through PersistWindowProps and LoadWindowProps as 1 or 0.
        /// </summary>
        public bool DoCloseFiles { get; set; }
        public bool DoCloseDialog { get; set; }
 
        /// <summary>
        /// Set by the constructor when every open file has more than two channels.
        /// </summary>
        public bool DoCloseAfterWrongInit { get; set; }


        /// <summary>
        /// write current window/grid positions to the registry
        /// </summary>
        /// <param name="Grid">actual window grid</param>
        protected void PersistWindowPos(Grid Grid)
        {
            // The mode prefix keeps batch and export sizes apart, as in "ExportDLG_Width" and
            // "BatchDLG_Width". Only columns 0 and 2 are stored, so the grid needs at least three
            // columns; each Width.Value is saved without its unit and read back by LoadWindowPos
            // as a star weight.
            string keyPrefix = JobManager.IsExportMode ? "ExportDLG_" : "BatchDLG_";
            WriteToRegistry(keyPrefix + "Width", Width);
            WriteToRegistry(keyPrefix + "Height", Height);
            WriteToRegistry(keyPrefix + "GridColumn0Width", Grid.ColumnDefinitions[0].Width.Value);
            WriteToRegistry(keyPrefix + "GridColumn2Width", Grid.ColumnDefinitions[2].Width.Value);
        }

        /// <summary>
        /// Write current window properties to the registry
        /// </summary>
        protected virtual void PersistWindowProps()
        {
            // transform bool in double to persist
            string keyPrefix = JobManager.IsExportMode ? "ExportDLG_" : "BatchDLG_";
            // Stored as 1 or 0 because WriteToRegistry takes only doubles; LoadWindowProps maps
            // exactly 1 back to true.
            double _DoCloseDialog = DoCloseDialog == true ? 1 : 0;
            WriteToRegistry(keyPrefix + "DoCloseDialog", _DoCloseDialog); 
        }

        /// <summary>
        /// Writes a single double value to the registry
        /// </summary>
        /// <param name="key">registry key where to save</param>
        /// <param name="value">double value to write</param>
        protected void WriteToRegistry(string key, double value)
        {
            // Skips empty keys, an unset registry path and NaN or infinite values; the value is
            // written as a string formatted with the current culture, and any registry failure is
            // ignored.
            if (String.IsNullOrEmpty(key) || String.IsNullOrEmpty(RecentlyUsedDataRegistryPath) || IsNaNOrInf(value))
                return;

            try
            {
                using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(RecentlyUsedDataRegistryPath, true))
                    rk.SetValue(key, String.Format("{0}", value));
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Load window properties from the registry
        /// </summary>
        protected void LoadWindowProps()
        {
            string keyPrefix = JobManager.IsExportMode ? "ExportDLG_" : "BatchDLG_";
            double _DoCloseDialog = ReadFromRegistry(keyPrefix + "DoCloseDialog");
            // Anything other than a stored 1, including a missing value or an unreadable key,
            // leaves DoCloseDialog false.
            DoCloseDialog = Equals(_DoCloseDialog, 1.0);
        }

        /// <summary>
        /// Load window and grid position from the registry
        /// </summary>
        /// <param name="Grid">window grid</param>
        protected void LoadWindowPos(Grid Grid)
        {
            string keyPrefix = JobManager.IsExportMode ? "ExportDLG_" : "BatchDLG_";
            double _Width = ReadFromRegistry(keyPrefix + "Width");
            double _Height = ReadFromRegistry(keyPrefix + "Height");
            double _GridColumn0Width = ReadFromRegistry(keyPrefix + "GridColumn0Width");
            double _GridColumn2Width = ReadFromRegistry(keyPrefix + "GridColumn2Width");

            // A stored size is used only when positive and finite, and is capped at the work area:
            // a stored width of 2500 on a 1920-wide work area becomes 1920.
            if (!IsNaNOrInf(_Width) && _Width > 0)
                Width = Math.Min(_Width, SystemParameters.WorkArea.Width);

            if (!IsNaNOrInf(_Height) && _Height > 0)
                Height = Math.Min(_Height, SystemParameters.WorkArea.Height);

            // Column weights are applied as a pair and only when both are valid, so a single bad
            // value leaves the layout from markup untouched.
            if (!IsNaNOrInf(_GridColumn0Width) && _GridColumn0Width > 0 && !IsNaNOrInf(_GridColumn2Width) && _GridColumn2Width > 0)
            {
                Grid.ColumnDefinitions[0].Width = new GridLength(_GridColumn0Width, GridUnitType.Star);
                Grid.ColumnDefinitions[2].Width = new GridLength(_GridColumn2Width, GridUnitType.Star);
            }

            // The window is centered in the work area whether or not a size was restored: with a
            // work area height of 1040 and Height 600, Top becomes 220.
            Top = (SystemParameters.WorkArea.Height - Height)/ 2;
            Left = (SystemParameters.WorkArea.Width - Width)/ 2;
        }

        /// <summary>
        /// Loads a single double value from the registry
        /// </summary>
        /// <param name="key">registry key</param>
        /// <returns>double value or NaN if value wasnt found in registry</returns>
        protected double ReadFromRegistry(string key)
        {
            // NaN is the result whenever no value can be read.
            double value = double.NaN;

            if (String.IsNullOrEmpty(key) || String.IsNullOrEmpty(RecentlyUsedDataRegistryPath))
                return value;

            try
            {
                using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(RecentlyUsedDataRegistryPath, true))
                {
                    if (rk != null)
                    {
                        string rk_value = rk.GetValue(key) as string;
                        value = Convert.ToDouble(rk_value);
                    }
                }
            }
            catch (Exception) { }

            return value;
        }

        private bool IsNaNOrInf(double d)
        {
            return (double.IsNaN(d) || double.IsInfinity(d));
        }

    }
}
