/*
 * Lets the user choose which batch jobs in an actions folder go into the context menu and the
 * instant actions, then saves those choices back to the job files. The constructor takes the
 * folder and language from the arguments, the per-user registry or a folder dialog. It normalises
 * the path and hands it to JobManager and BaseWindow. It then loads the .bj files of the folder
 * and its direct subfolders into the static Files list as BatchJobFile rows, and each row derives
 * EnableCB from its two inclusion flags. The OK handler checks the whole list, clears the icons of
 * excluded jobs, saves every job and rebuilds the context menu.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Globalization;
using System.Collections.ObjectModel;
using BatchConverter;
using System.IO;
using Microsoft.Win32;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ActionManager
{
    /// <summary>
    /// Row model for one loaded job: its full path, its name relative to the actions folder, and
    /// the IsInCM and IsInIA inclusion flags; every setter raises PropertyChanged so bound views
    /// update.
    /// </summary>
    public class BatchJobFile : INotifyPropertyChanged
    {
        /// <summary>
        /// Each value goes through its setter, so EnableCB is already derived here; IsInIA is set
        /// after IsInCM, so the last recomputation sees both flags.
        /// </summary>
        public BatchJobFile(BatchJob job, string path, bool CM, bool IA, string relativePath)
        {
            Job = job;
            FullPath = path;
            IsInCM = CM;
            IsInIA = IA;
            RelativePath = relativePath;
        }

        private BatchJob m_BatchJob;
        public BatchJob Job
        {
            get { return m_BatchJob; }
            set 
            { 
                m_BatchJob = value;
                OnPropertyChanged("Job");
            }
        }

        private string m_FullPath = "";
        public string FullPath
        {
            get { return m_FullPath; }
            set 
            { 
                m_FullPath = value;
                OnPropertyChanged("FullPath");
            }
        }
        private string m_relativePath = "";
        public string RelativePath
        {
            get { return m_relativePath; }
            set 
            { 
                m_relativePath = value;
                OnPropertyChanged("RelativePath");
            }
        }

        private bool m_IsInCM;
        public bool IsInCM
        {
            get { return m_IsInCM; }
            set 
            { 
                m_IsInCM = value;
                OnPropertyChanged("IsInCM");
            }
        }
        
        private bool m_IsInIA;
        public bool IsInIA
        {
            get { return m_IsInIA; }
            set 
            { 
                m_IsInIA = value;
                OnPropertyChanged("IsInIA");
            }
        }

        private bool m_CBIsEnabled;
        /// <summary>
        /// True whenever IsInCM or IsInIA is true; OnPropertyChanged recomputes it on each change
        /// of those flags, so a value set directly is overwritten by the next change.
        /// </summary>
        public bool EnableCB
        {
            get { return m_CBIsEnabled; }
            set 
            { 
                m_CBIsEnabled = value;
                OnPropertyChanged("EnableCB");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // A change to either flag recomputes EnableCB first, so EnableCB's notification is
            // raised before the flag's own; e.g. IsInCM true and IsInIA set to false leaves
            // EnableCB true.
            if (propertyName.Equals("IsInCM") || propertyName.Equals("IsInIA"))
            {
                if (IsInCM || IsInIA)
                {
                    EnableCB = true;
                }
                else
                {
                    EnableCB = false;
                }
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Static list shared with IconSelControl, which writes icon choices into the entry whose
        /// FullPath matches its job; each MainWindow construction replaces it with a new collection
        /// before fillFileList fills it.
        /// </summary>
        public static ObservableCollection<BatchJobFile> Files { get; set; }
        /// <summary>
        /// Filled from the registry, the argument or the dialog, then trimmed and given a trailing
        /// backslash in the constructor; IconSelControl appends a job name and .bj to it, so the
        /// separator must be there.
        /// </summary>
        public static string m_pathToActions = "";
        //Path of ActionManager
        private static string m_PathToActionManager = Assembly.GetExecutingAssembly().Location;
        //location of the exe
        private static string m_ForgeExeDir = m_PathToActionManager.Substring(0, m_PathToActionManager.LastIndexOf("\\") + 1);
        //path of Forge.exe +filename
        private static string m_PathToForgeExe = m_ForgeExeDir + @"forge150.exe";
        private static string m_IAScriptDir = m_ForgeExeDir + @"IAScripts";
        public static string m_IconsDir = m_IAScriptDir + @"\Icons";
        /// <summary>
        /// Both registry value names include the executable's directory, so each install folder
        /// keeps its own settings under the same key.
        /// </summary>
        private static string m_ActionsFolderRegKey = "PathToActions" + m_ForgeExeDir;
        private static string m_LangRegKey = "Lang_" + m_ForgeExeDir;
        private static string m_rootDir;
        public static DirectoryTreeModel m_tree;

        /// <summary>
        /// Default language code, replaced by a stored registry value or by the second argument.
        /// </summary>
        public static string m_lang = "1033";

        private const string m_AppName = "ActionManager";
        private const string m_AppVersion = "1.0";

        

        /// <summary>
        /// Stored settings are read first, so a valid argument path overrides them, while a missing
        /// or nonexistent argument path leaves the stored path in effect. A valid argument path is
        /// written back with the language; without a language argument the stored or default
        /// language is kept and written.
        /// </summary>
        public MainWindow(string path, string lang)
        {
            ReadFromRegistry();
            setLanguage(m_lang);
            if (path != "" && Directory.Exists(path))
            {
                if (lang == "")
                {
                    lang = m_lang;
                }
                else
                {
                    m_lang = lang;
                }
                m_pathToActions = path;
                WriteToRegistry(m_pathToActions, lang);
            }
            else
            {
                //If no path is in the registry yet, open dialog
                if (m_pathToActions == "")
                {
                    // No path is stored yet: the dialog repeats until the chosen folder's last
                    // segment is exactly Actions, and cancelling returns from the constructor at
                    // once, skipping the rest of the setup.
                    FolderBrowserDialog fbd = new FolderBrowserDialog();
                    fbd.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    fbd.Description = Properties.Resources.SelectActionsFolder1;
                    bool hasPath = false;
                    while (!hasPath)
                    {
                        if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            m_pathToActions = fbd.SelectedPath;
                        }
                        else
                        {
                            return;
                        }
                        // Takes the text after the last backslash, e.g. C:\Data\Actions gives
                        // Actions; the comparison that follows is case-sensitive.
                        string folder = m_pathToActions.Substring(m_pathToActions.LastIndexOf("\\") + 1);

                        //Check that path's folder is named "Actions"
                        if (folder.Equals("Actions"))
                        {
                            WriteToRegistry(m_pathToActions, m_lang);
                            hasPath = true;
                        }
                        else
                        {
                            hasPath = false;
                            System.Windows.MessageBox.Show(Properties.Resources.SelectActionsFolder2, "ZALTAREN");
                        }
                    }
                }
            }

            JobManager.fileFormats.Add(".wav");
            JobManager.fileFormats.Add(".mp3");
            JobManager.fileFormats.Add(".flac");
            JobManager.fileFormats.Add(".aif");
            JobManager.fileFormats.Add(".wma");
            JobManager.fileFormats.Add(".mp4");
            
            // Normalised so that later concatenations have a separator, e.g. " C:\Actions "
            // becomes "C:\Actions\".
            m_pathToActions = m_pathToActions.Trim();
            if (!m_pathToActions.EndsWith("\\"))
            {
                m_pathToActions += "\\";
            }
            JobManager.rootDir = m_pathToActions;

            // The resolved folders, executable path and product name are handed to BaseWindow's
            // static fields.
            BaseWindow.m_IAScriptDir = m_IAScriptDir;
            BaseWindow.m_actionsDir = m_pathToActions;
            BaseWindow.m_iconsDir = m_IconsDir;            
            BaseWindow.m_pathToForgeExe = m_PathToForgeExe;
            BaseWindow.m_appName = "ZALTAREN Pro 15.0";
            if (Environment.Is64BitProcess)
            {
                BaseWindow.m_appName += " (x64)";
            }
            // Applied again because m_lang may have changed from the argument; resource strings
            // read after this use the chosen culture.
            setLanguage(m_lang);
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            InitializeComponent();
            // Files must exist before fillFileList, which adds to it.
            Files = new ObservableCollection<BatchJobFile>();
            this.DataContext = this;
            fillFileList();
        }

        /// <summary>
        /// A code that does not parse, or is not in the list, falls back to 1033; e.g. "1036" is
        /// kept, while "abc" becomes 0 and then 1033.
        /// </summary>
        private void setLanguage(string lang)
        {
            int lngCode = 0;
            try
            {
                lngCode = Convert.ToInt32(lang);
            }
            catch
            { }
            SetCulture(1033);
            int[] codes = new int[] { 1041, 2052, 1033, 1031, 1034, 1036, 3082 };//jp, cn, en, ge, es, fr, es_es
            if (!codes.Contains(lngCode))
            {
                lngCode = 1033;
            }
            SetCulture(lngCode);
        }

        /// <summary>
        /// Creates Software\ActionManager\1.0 under HKEY_CURRENT_USER if needed and stores the path
        /// and language there; an existing subkey is simply opened.
        /// </summary>
        private void WriteToRegistry(string value, string lang)
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey("Software", true);
            key.CreateSubKey(m_AppName);
            key = key.OpenSubKey(m_AppName, true);
            key.CreateSubKey(m_AppVersion);
            key = key.OpenSubKey(m_AppVersion, true);
            key.SetValue(m_ActionsFolderRegKey, value);

            key.SetValue(m_LangRegKey, lang);            
        }

        /// <summary>
        /// Walks the same key chain; a missing key or value leaves the current static defaults
        /// untouched, so on a first run m_pathToActions stays empty and the constructor opens the
        /// dialog.
        /// </summary>
        private void ReadFromRegistry()
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey("Software", true);
            if (key == null)
            {
                return;
            }
            key = key.OpenSubKey(m_AppName, true);
            if (key == null)
            {
                return;
            }
            key = key.OpenSubKey(m_AppVersion, true);
            if (key == null)
            {
                return;
            }
            string storedActionsPath = (string)key.GetValue(m_ActionsFolderRegKey);
            string storedLang = (string)key.GetValue(m_LangRegKey);

            if (storedActionsPath != null)
            {
                
                m_pathToActions = storedActionsPath;
            }
            if (storedLang != null)
            { 
                m_lang = storedLang;
            }
            // ELSE TAKE DEFAULT VALUES
        }

        /// <summary>
        /// Loads .bj files from the actions folder and its direct subfolders only; deeper levels
        /// are not read. A file whose load returns null is skipped. A job counts as having a CM or
        /// IA icon when that field is neither null nor empty, and these results become the initial
        /// check box states.
        /// </summary>
        private static void fillFileList()
        {
            m_rootDir = MainWindow.m_pathToActions;
            // Create the model, and filter all but bj files. You can enter "null" as the second parameter if you don't want to filter any files.
            m_tree = new DirectoryTreeModel(m_rootDir);
            m_tree.RootDirectory = new UserDirectory(m_rootDir, null);
            m_tree.SetFilters(DirectoryTreeModel.GetFileTypeFilter("bj"), null);

            // Update the tree
            m_tree.Update();
            BatchJob batchJob;
            bool hasCMIcon = false;
            bool hasIAIcon = false;
            // Add the resulting directories and files to the ObservableCollection
            foreach (UserFile file in m_tree.RootDirectory.Files)
            {
                // Reset for each file so one job's icons do not carry over to the next.
                hasCMIcon = false;
                hasIAIcon = false;
                batchJob =  BatchJobLoader.LoadFromFile(file.FilePath);
                if (batchJob != null)
                {
                    if (batchJob.ContextMenuIconPath != "" && batchJob.ContextMenuIconPath != null)
                    {
                        hasCMIcon = true;
                    }
                    if (batchJob.InstantActionIconName != "" && batchJob.InstantActionIconName != null)
                    {
                        hasIAIcon = true;
                    }
                    // RelativePath is the job's path below the actions folder without its
                    // extension, e.g. Sub\Job for a file at Actions\Sub\Job.bj.
                    Files.Add(new BatchJobFile(batchJob, file.FilePath, hasCMIcon, hasIAIcon, MakeRelativePath(m_pathToActions, file.FilePath)));
                }
            }

            // The same model is reused: each subfolder becomes the root in turn, and the filter is
            // set again and the tree updated before that folder's files are read.
            foreach (UserDirectory dir in m_tree.RootDirectory.Subfolders)
            {

                m_tree.RootDirectory = dir;
                // Filter all but bj files. You can enter "null" as the second parameter if you don't want to filter any files.
                m_tree.SetFilters(DirectoryTreeModel.GetFileTypeFilter("bj"), null);

                // Update the tree
                m_tree.Update();

                // Add the resulting directories and files to the ObservableCollection
                foreach (UserFile file in m_tree.RootDirectory.Files)
                {
                    hasCMIcon = false;
                    hasIAIcon = false;
                    batchJob = BatchJobLoader.LoadFromFile(file.FilePath);
                    if (batchJob != null)
                    {
                        if (batchJob.ContextMenuIconPath != "" && batchJob.ContextMenuIconPath != null)
                        {
                            hasCMIcon = true;
                        }
                        if (batchJob.InstantActionIconName != "" && batchJob.InstantActionIconName != null)
                        {
                            hasIAIcon = true;
                        }
                        Files.Add(new BatchJobFile(batchJob, file.FilePath, hasCMIcon, hasIAIcon, MakeRelativePath(m_pathToActions, file.FilePath)));
                    }

                }
            }
        }

        /// <summary>
        /// Only the current thread's UI culture changes; it decides which localized resource
        /// strings are returned.
        /// </summary>
        public static void SetCulture(int LCID)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(LCID);
        }
        /// <summary>
        /// Every check passes before anything is saved: more than 16 CM jobs, or a checked job
        /// without the matching icon, shows a message and writes nothing. Then each unchecked job
        /// gets that icon field cleared, which marks it as not included the next time the list is
        /// loaded. Each job is saved to its own file, and the context menu is rebuilt before the
        /// window closes.
        /// </summary>
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            if (CountCMJobs() > 16)
            {
                System.Windows.MessageBox.Show(Properties.Resources.Exceeded, "ZALTAREN");
                return;
            }
            foreach (BatchJobFile file in Files)
            {
                //must have icon if check box is checked
                if (file.IsInCM && !hasJobCMIcon(file.Job))
                {
                    System.Windows.MessageBox.Show(Properties.Resources.SelectIcon1);
                    return;
                }
                if (file.IsInIA && !hasJobIAIcon(file.Job))
                {
                    System.Windows.MessageBox.Show(Properties.Resources.SelectIcon2);
                    return;
                }
            }
            foreach (BatchJobFile file in Files)
            {
                if (!file.IsInCM)
                {
                    file.Job.ContextMenuIconPath = "";
                }
                if (!file.IsInIA)
                {
                    file.Job.InstantActionIconName = "";
                }
                BatchJobLoader.SaveToFile(file.Job, file.FullPath);
            }
            JobManager.RebuildContextMenu();
            Window.Close();
        }

        /// <summary>
        /// Null and empty both count as no icon, the same test fillFileList uses for the initial
        /// check states.
        /// </summary>
        public bool hasJobCMIcon(BatchJob Job)
        {
            if (Job.ContextMenuIconPath != null && Job.ContextMenuIconPath != "")
            {
                return true;
            }
            return false;
        }

        public bool hasJobIAIcon(BatchJob Job)
        {
            if (Job.InstantActionIconName != null && Job.InstantActionIconName != "")
            {
                return true;
            }
            return false;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Window.Close();
        }

        /// <summary>
        /// Counts the jobs whose IsInCM flag is set; the OK handler and CM_Click both reject a
        /// count above 16, so 16 is the largest allowed.
        /// </summary>
        public static int CountCMJobs()
        {
            int i = 0;
            foreach (BatchJobFile file in Files)
            {
                if (file.IsInCM)
                {
                    i++;
                }
            }
            return i;
        }

        /// <summary>
        /// When a box is checked and CountCMJobs, which reads the IsInCM flags, reports more than
        /// 16, the box is unchecked again and a message is shown; unchecking is never blocked.
        /// </summary>
        private void CM_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.CheckBox cb = sender as System.Windows.Controls.CheckBox;
            if (cb.IsChecked == true)
            {
                if (CountCMJobs() > 16)
                {
                    cb.IsChecked = false;
                    System.Windows.MessageBox.Show(Properties.Resources.Exceeded, "ZALTAREN");
                }
            }
        }

	    /// <summary>
	    /// Builds toPath relative to fromPath with Uri.MakeRelativeUri, unescapes it, turns forward
	    /// slashes into backslashes for file URIs and strips the extension. For example, C:\Actions
	    /// and C:\Actions\Sub\Job.bj give Sub\Job.
	    /// </summary>
	    public static string MakeRelativePath(string fromPath, string toPath)
	    {
            // With a trailing separator the Uri treats fromPath as a folder; without it the last
            // segment would act as a file name, and the result would start with Actions\.
            if (!fromPath.EndsWith("\\"))
            {
                fromPath = fromPath + "\\";
            }

	        if (string.IsNullOrEmpty(fromPath)) throw new ArgumentNullException("fromPath");
	        if (string.IsNullOrEmpty(toPath))   throw new ArgumentNullException("toPath");
	
	        Uri from = new Uri(fromPath);
	        Uri to   = new Uri(toPath);
	
	        if (from.Scheme != to.Scheme) return toPath; // path can't be made relative.
	
	        Uri relativeUri = from.MakeRelativeUri(to);
	        // Unescaping turns sequences such as %20 back into the original characters.
	        string relativePath = Uri.UnescapeDataString(relativeUri.ToString());
	
	        if (to.Scheme.Equals("file", StringComparison.InvariantCultureIgnoreCase))
	        {
	            relativePath = relativePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
	        }
	
            // Drops one leading separator if the result starts with one.
            if (relativePath.StartsWith("\\"))
            {
                relativePath = relativePath.Substring(relativePath.IndexOf("\\")+1);
            }
            //remove extension
            relativePath = relativePath.Substring(0, relativePath.LastIndexOf("."));

	        return relativePath;
	    }
    }
}
