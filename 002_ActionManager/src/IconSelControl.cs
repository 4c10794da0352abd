using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Linq;
using System.Collections.ObjectModel;
using BatchConverter;
using System.Windows.Forms;

namespace ActionManager
{
    // Interaction logic for IconSelControl.xaml
    public partial class IconSelControl : System.Windows.Controls.UserControl
    {
        // Using a DependencyProperty as the backing store for SelectedIcon.    This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectedIconProperty = DependencyProperty.Register(
            "SelectedIcon", typeof(object),
            typeof(IconSelControl), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Typed as object so it can hold any entry of RootDirectoryItems. The default is an empty
        /// string.
        /// </summary>
        public object SelectedIcon
        {
            get { return GetValue(SelectedIconProperty); }
            set { 
                SetValue(SelectedIconProperty, value);
            }
        }

        // Using a DependencyProperty as the backing store for SetText.   This enables animation, styling, binding, etc... 
        public static readonly DependencyProperty SetTextProperty =
            DependencyProperty.Register("SetText", typeof(string), typeof(IconSelControl),
                new PropertyMetadata("", OnSetTextChanged));

        public string SetText
        {
            get { return (string)GetValue(SetTextProperty); }
            set { SetValue(SetTextProperty, value); }
        }

        // Forward the change of the job name to the control instance
        private static void OnSetTextChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            IconSelControl ctrl = d as IconSelControl;
            ctrl.OnSetTextChanged(e);
        }

        // Load the job and preselect its icon
        private void OnSetTextChanged(DependencyPropertyChangedEventArgs e)
        {
            // Rebuilds the full job path from the relative path shown in the row, e.g.
            // "D:\Actions\" + "Sub\Job" + ".bj". This needs m_pathToActions to end with a
            // backslash, which MainWindow ensures before the list is filled.
            JobPath = MainWindow.m_pathToActions + e.NewValue.ToString() + ".bj";
            BatchJob job = BatchJobLoader.LoadFromFile(JobPath);
            // When the two names match different files, the later entry in the list wins.
            foreach (UserFile file in RootDirectoryItems.OfType<UserFile>())
            {
                // The context menu icon is stored as a full path, the instant action icon only as
                // a file name.
                if (job.ContextMenuIconPath != null && job.ContextMenuIconPath.Equals(file.FilePath))
                {
                    // Through the SelectedItem binding this also raises OnSelectionChanged, which
                    // copies this icon into both fields of the in-memory job.
                    this.SelectedIcon = file;
                }
                if (job.InstantActionIconName != null && job.InstantActionIconName.Equals(file.Name))
                {
                    this.SelectedIcon = file;
                }
            }
        }

        // The model that represents the directory tree
        public DirectoryTreeModel m_tree;
        // The root directory, in this case the icons directory
        private string m_rootDir;
        public string JobPath { get; set; }
        // Items that are directly in the rootDirectory. If you simply wish to bind the TreeView to the DirectoryTreeModel, then this property can be ignored.
        public ObservableCollection<object> RootDirectoryItems { get; } = new ObservableCollection<object>();

        public IconSelControl()
        {
            InitializeComponent();
            // Overrides the DataContext inherited from the ListView row, so the ComboBox binds to
            // this control. For that reason MainWindow.xaml binds SetText and IsEnabled through
            // the ListViewItem instead.
            this.DataContext = this;
            
            m_rootDir = MainWindow.m_IconsDir;
            // Without the icons folder the list stays empty and no icon can be chosen.
            if (Directory.Exists(m_rootDir))
            {
                // Create the model, and filter all but ico files. You can enter "null" as the second parameter if you don't want to filter any files.
                m_tree = new DirectoryTreeModel(m_rootDir);
                m_tree.SetFilters(DirectoryTreeModel.GetFileTypeFilter("ico"), null);

                // Clear any old directories, when re-setting the root directory
                RootDirectoryItems.Clear();

                // Update the tree
                m_tree.Update();

                // Add the resulting directories and files to the ObservableCollection
                foreach (UserFile file in m_tree.RootDirectory.Files)
                {
                    // Files come first, then subfolders, of which OnSetTextChanged searches the
                    // files.
                    RootDirectoryItems.Add(file);
                }

                foreach (UserDirectory dir in m_tree.RootDirectory.Subfolders)
                {
                    RootDirectoryItems.Add(dir);
                }
            }
        }

        // Handle selection changes
        private void OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Retrieve the selected item, which should be a UserFile
            UserFile file = (sender as System.Windows.Controls.ComboBox).SelectedItem as UserFile;
            // Only the in-memory job changes here. Nothing is written until Apply.
            this.SelectedIcon = file;
            // A folder entry or an empty selection names no icon, so the job keeps its own.
            if (null == file)
            {
                return;
            }
            foreach (BatchJobFile jobfile in MainWindow.Files)
            {
                // Plain string equality, so JobPath and FullPath must be spelled the same way for
                // a match.
                if (jobfile.FullPath.Equals(this.JobPath))
                {
                    jobfile.Job.InstantActionIconName = file.Name;
                    jobfile.Job.ContextMenuIconPath = file.FilePath;
                } 
            }
        }
    }
} 
