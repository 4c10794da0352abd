/*
 * Backs a WPF panel that shows saved job presets (.bj files, or .sfexp in export mode) under the
 * actions directory as a tree, and lets the user select, save, delete and organise them. The
 * constructor makes sure the Export and Factory Presets folders exist, sets the file and folder
 * filters for the current mode, and fills RootDirectoryItems with root files and then subfolders;
 * Update rebuilds that list after each change. Selection and right-click store a detached
 * TreeViewItem in m_selectedItem, whose Header carries the chosen UserFile or UserDirectory;
 * add-folder, explorer, delete and save all read it. Anything whose path contains "Factory
 * Presets", and any folder with content, cannot be removed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BatchConverter.Properties;
using ZaltaRen;

namespace BatchConverter
{
  public partial class ActionsSectionControl : UserControl
  {
    private DirectoryTreeModel m_tree;
    /// <summary>
    /// Folder that Explorer opens when nothing usable is selected; in export mode it is the Export
    /// subfolder.
    /// </summary>
    private string m_rootDir;
    private SaveBatchJobPopup m_dialogWindow;
    /// <summary>
    /// Not the item shown in the tree but a new TreeViewItem used only to carry the chosen model
    /// object in Header.
    /// </summary>
    private TreeViewItem m_selectedItem;
    /// <summary>
    /// Called by btnSavePreset_Click with the full target path, extension included; this class
    /// writes nothing itself.
    /// </summary>
    public Action<string> SavePreset;

    public ObservableCollection<object> RootDirectoryItems { get; } = new ObservableCollection<object>();

    public ActionsSectionControl()
    {
      InitializeComponent();

      m_tree = new DirectoryTreeModel( BaseWindow.m_actionsDir );

      foreach ( string dirName in new string[] { "Export", "Export\\Factory Presets", "Factory Presets" } )
      {
        // Plain concatenation, so the root path must already end with a separator, e.g.
        // "...\Actions\" + "Export\Factory Presets".
        string path = m_tree.RootDirectory.DirectoryPath + dirName;

        if ( !Directory.Exists( path ) )
        {
          Directory.CreateDirectory( path );
        }

        // Registers each folder in the model under its relative name, replacing any existing
        // entry.
        m_tree.dirs[dirName] = new UserDirectory( path, m_tree.RootDirectory );
      }

      m_rootDir = BaseWindow.m_actionsDir;

      if ( JobManager.IsExportMode )
      {
        // Export mode shows only .sfexp files and re-roots the tree at the Export folder, so only
        // that subtree is visible.
        m_tree.SetFilters( DirectoryTreeModel.GetFileTypeFilter( ".sfexp" ), null );
        m_rootDir = BaseWindow.m_actionsDir + "Export\\";
        m_tree.RootDirectory = new UserDirectory( m_rootDir, null );
      }
      else
      {
        // Normal mode shows .bj files; the lambda returns false only for a directory named Export,
        // which keeps export presets out of this tree.
        m_tree.SetFilters( DirectoryTreeModel.GetFileTypeFilter( ".bj" ), ( dir ) =>
                                                                          {
                                                                            if ( dir.Name == "Export" )
                                                                            {
                                                                              return false;
                                                                            }

                                                                            return true;
                                                                          } );
      }
      // Both modes list only their own files, at every depth, from the start.
      m_tree.Update();

      // Files are added before folders, so at the top level files are listed above folders; Update
      // keeps the same order.
      foreach ( UserFile userFile in m_tree.RootDirectory.Files )
      {
        RootDirectoryItems.Add( userFile );
      }

      foreach ( UserDirectory dir in m_tree.RootDirectory.Subfolders )
      {
        RootDirectoryItems.Add( dir );
      }

      DataContext = this;
    }

    private void Update()
    {
      // Re-scans the model first, then clears and refills the bound list, so the tree reflects
      // what is on disk after each change.
      m_tree.Update();
      RootDirectoryItems.Clear();

      foreach ( UserFile userFile in m_tree.RootDirectory.Files )
      {
        RootDirectoryItems.Add( userFile );
      }

      foreach ( UserDirectory dir in m_tree.RootDirectory.Subfolders )
      {
        RootDirectoryItems.Add( dir );
      }
    }

    private void PrepareDialogCombo()
    {
      // The combo lists the root first, then each top-level folder followed depth-first by its
      // subfolders, so a parent always comes before its children.
      m_dialogWindow.Folders.Add( m_tree.RootDirectory );

      foreach ( var dir in RootDirectoryItems )
      {
        // Only a top-level folder named exactly "Factory Presets" is skipped, and with it its
        // whole subtree, since the recursion starts only from folders that pass.
        if ( dir is UserDirectory d && d.Name != "Factory Presets" )
        {
          m_dialogWindow.Folders.Add( d );
          FillDialogComboWithSubDirsOf( d );
        }
      }

      // Preselects the selected folder, or the parent folder of a selected file, unless its path
      // lies under Factory Presets.
      if ( m_selectedItem != null )
      {
        if ( m_selectedItem.Header is UserDirectory d && !d.DirectoryPath.Contains( "Factory Presets" ) )
        {
          m_dialogWindow.SelectedDirectory = d;
        }
        else if ( m_selectedItem.Header is UserFile f && !f.FilePath.Contains( "Factory Presets" ) )
        {
          m_dialogWindow.SelectedDirectory = f.Parent;
        }
      }

      // Falls back to the root when nothing above chose a folder.
      if ( m_dialogWindow.SelectedDirectory == null )
      {
        m_dialogWindow.SelectedDirectory = m_tree.RootDirectory;
      }
    }

    private void FillDialogComboWithSubDirsOf( UserDirectory d )
    {
      foreach ( UserDirectory dir in d.Subfolders )
      {
        m_dialogWindow.Folders.Add( dir );
        FillDialogComboWithSubDirsOf( dir );
      }
    }

    public void TreeViewItem_Expanded( object sender, RoutedEventArgs e )
    {
      TreeViewItem item = e.Source as TreeViewItem;

      // One string child is the "Loading..." placeholder from CreateTreeItem; replacing it on
      // first expansion loads subfolders lazily.
      if ( item.Items.Count == 1 && item.Items[0] is string )
      {
        item.Items.Clear();

        DirectoryInfo dir = null;
        if ( item.Tag is DriveInfo )
          dir = ( item.Tag as DriveInfo ).RootDirectory;
        if ( item.Tag is DirectoryInfo )
          dir = item.Tag as DirectoryInfo;

        // Any exception while listing subfolders is swallowed, leaving the expanded item with no
        // children.
        try
        {
          foreach ( DirectoryInfo subdir in dir.GetDirectories() )
            item.Items.Add( CreateTreeItem( subdir ) );
        }
        catch
        {
        }
      }
    }

    private bool IsFactoryPresetsItem( object item )
    {
      if ( item == null )
      {
        return false;
      }

      // Substring test on the full path, so every item at any depth under a Factory Presets folder
      // counts, as does any name containing that text.
      if ( item is UserFile f && f.FilePath.Contains( "Factory Presets" ) )
      {
        return true;
      }

      if ( item is UserDirectory d && d.DirectoryPath.Contains( "Factory Presets" ) )
      {
        return true;
      }

      return false;
    }

    private bool CanRemoveItem( object item )
    {
      if ( item == null )
      {
        return false;
      }

      if ( IsFactoryPresetsItem( item ) )
      {
        return false;
      }

      if ( item is UserDirectory dir )
      {
        // An empty folder is removable; a folder with even one file or subfolder is not. A folder
        // already gone from disk counts as empty.
        bool hasContent = Directory.Exists( dir.DirectoryPath ) && Directory.EnumerateFileSystemEntries( dir.DirectoryPath ).Any();
        if ( hasContent )
        {
          return false;
        }
      }

      // Files outside Factory Presets are always removable.
      return true;
    }

    private void treeview_SelectionChanged( object sender, RoutedPropertyChangedEventArgs<object> e )
    {
      // The delete button is enabled only for items CanRemoveItem accepts; a null selection
      // disables it.
      btnDeletePreset.SetValue( IsEnabledProperty, CanRemoveItem( e.NewValue ) );

      if ( e.NewValue is UserFile file )
      {
        // A file missing from disk is removed from the tree instead of being selected.
        if ( !file.Exists )
        {
          Delete( file );
        }
        else
        {
          // Hands the chosen preset's path to JobManager to load it as the current job.
          JobManager.NewJobSelected( file.FilePath );
          m_selectedItem = new TreeViewItem();
          m_selectedItem.Header = file;
        }
      }
      else if ( e.NewValue is UserDirectory dir )
      {
        if ( !dir.Exists )
        {
          Delete( dir );
        }
        else
        {
          m_selectedItem = new TreeViewItem();
          m_selectedItem.Header = dir;
        }
      }
    }

    private TreeViewItem CreateTreeItem( object o )
    {
      TreeViewItem item = new TreeViewItem();
      item.Header = o.ToString();
      item.Tag = o;
      // Placeholder child so the expander arrow appears before any subfolders are read.
      item.Items.Add( "Loading..." );

      return item;
    }

    private UserDirectory GetItemDirectory( TreeViewItem item )
    {
      if ( item != null )
      {
        if ( item.Header is UserFile file )
        {
          return file.Parent;
        }
        else if ( item.Header is UserDirectory dir )
        {
          return dir;
        }
      }

      // A null item, or a Header that is neither file nor folder, resolves to the tree root.
      return m_tree.RootDirectory;
    }

    private void AddFolder( UserDirectory parentDir )
    {
      string path = parentDir.DirectoryPath;
      if ( !path.EndsWith( "\\" ) )
        path += "\\";

      FolderNamePromptWindow folderNamePrompt = new FolderNamePromptWindow();
      folderNamePrompt.WindowStartupLocation = WindowStartupLocation.CenterScreen;

      // Cancelling the prompt does not abort: the folder is still created as "New Folder".
      if ( folderNamePrompt.ShowDialog() == true )
      {
        path += folderNamePrompt.FolderNameText;
      }
      else
      {
        path += "New Folder";
      }

      // If a folder of that name already exists, nothing is created and no message is shown.
      if ( !Directory.Exists( path ) )
      {
        DirectoryInfo info = Directory.CreateDirectory( path );
        if ( info.Exists )
        {
          UserDirectory newDir = new UserDirectory( path, parentDir );
          // Appended to the top-level list; both callers then run Update, which rebuilds the list
          // from disk.
          RootDirectoryItems.Add( newDir );
        }
      }
    }

    private void MenuItem_CreateFolder_Click( object sender, RoutedEventArgs e )
    {
      // Passing null means the context-menu command always creates the folder under the root.
      var parentDir = GetItemDirectory( null );
      AddFolder( parentDir );
      Update();
    }

    private void btn_AddFolder_Click( object sender, RoutedEventArgs e )
    {
      var parentDir = GetItemDirectory( m_selectedItem );
      AddFolder( parentDir );
      Update();
    }

    private void btn_ShowExplorer_Click( object sender, RoutedEventArgs e )
    {
      string path = "";
      if ( m_selectedItem != null )
      {
        if ( m_selectedItem.Header is UserFile file && file.Exists )
        {
          path = file.Parent.DirectoryPath;
        }
        else if ( m_selectedItem.Header is UserDirectory dir && dir.Exists )
        {
          path = dir.DirectoryPath;
        }
      }

      if ( string.IsNullOrEmpty( path ) )
      {
        path = m_rootDir;
      }

      // The path is quoted so that spaces in it reach Explorer as one argument.
      ProcessStartInfo startInfo = new ProcessStartInfo
                                   {
                                     Arguments = "\"" + path + "\"",
                                     FileName = "explorer.exe",
                                     UseShellExecute = false
                                   };
      Process.Start( startInfo );
    }

    private void OnPreviewMouseRightButtonDown( object sender, MouseButtonEventArgs e )
    {
      // The click lands on an inner visual such as the header text, so the search climbs to the
      // enclosing TreeViewItem.
      TreeViewItem treeViewItem = VisualUpwardSearch( e.OriginalSource as DependencyObject );
      if ( treeViewItem != null )
      {
        m_selectedItem = new TreeViewItem();
        m_selectedItem.Header = treeViewItem.Header;

        // The context menu is chosen by the Header's type and its entries are enabled against the
        // same rules as the delete button.
        if ( m_selectedItem.Header is UserFile )
        {
          ContextMenu fileContextMenu = PresetsTree.Resources[ "PresetContext" ] as ContextMenu;

          foreach ( MenuItem item in fileContextMenu.Items )
          {
            if ( item.Name == "btn_DeletePresetAction" )
            {
              item.IsEnabled = CanRemoveItem( m_selectedItem.Header );
            }
          }

          PresetsTree.ContextMenu = fileContextMenu;
        }
        else if ( m_selectedItem.Header is UserDirectory )
        {
          ContextMenu folderContextMenu = PresetsTree.Resources[ "FolderContext" ] as ContextMenu;

          foreach ( MenuItem item in folderContextMenu.Items )
          {
            if ( item.Name == "btn_DeleteFolderAction" )
            {
              item.IsEnabled = CanRemoveItem( m_selectedItem.Header );
            }
            else if ( item.Name == "btn_AddFolderAction" )
            {
              // New folders cannot be added inside a Factory Presets folder.
              item.IsEnabled = !IsFactoryPresetsItem( m_selectedItem.Header );
            }
          }

          PresetsTree.ContextMenu = folderContextMenu;
        }

        // Marks the event handled so it is not routed further.
        e.Handled = true;
      }
      else
      {
        // A click on empty space shows the top-level menu and leaves m_selectedItem as it was.
        PresetsTree.ContextMenu = PresetsTree.Resources[ "TopLevelContext" ] as ContextMenu;
      }
    }

    private static TreeViewItem VisualUpwardSearch( DependencyObject source )
    {
      // Returns null when no ancestor is a TreeViewItem.
      while ( source != null && !( source is TreeViewItem ) )
        source = VisualTreeHelper.GetParent( source );

      return source as TreeViewItem;
    }

    /// <summary>
    /// Removes the item from the top-level list and from its parent model. A failed delete is
    /// reported in a message box.
    /// </summary>
    private void Delete( object item )
    {
      try
      {
        // Items that CanRemoveItem rejects are ignored without any message.
        if ( CanRemoveItem( item ) )
        {
          if ( item is UserFile file )
          {
            // Removal from the top-level list has no effect for nested items; the parent model's
            // RemoveFile does the real removal.
            RootDirectoryItems.Remove( item );
            file.Parent.RemoveFile( file );
          }
          else if ( item is UserDirectory dir )
          {
            RootDirectoryItems.Remove( item );
            dir.Parent.RemoveSubFolder( dir );
          }

          // Cleared so later actions fall back to the root instead of using the removed item.
          m_selectedItem = null;
        }
      }
      catch ( Exception ex )
      {
        // The title comes from the hosting BaseWindow and is null when the control is hosted
        // elsewhere.
        new MessageBoxPopup( ( Window.GetWindow( this ) as BaseWindow )?.WindowName, ex.Message ).ShowDialog();
      }
    }

    private void btn_DeleteAction_Click( object sender, RoutedEventArgs e )
    {
      // Acts on the item stored by selection or right-click, whereas btnDeletePreset_Click uses
      // the tree's current selection.
      if ( m_selectedItem == null )
        return;

      Delete( m_selectedItem.Header );
    }

    public string PromptForPath( string szDir )
    {
      using ( var dlg = new System.Windows.Forms.FolderBrowserDialog() )
      {
        dlg.Description = BatchConverter.Properties.Resources.SelectFolderForRendered;
        // A null or empty start folder falls back to C:\.
        if ( szDir != null && "" != szDir )
          dlg.SelectedPath = szDir;
        else
          dlg.SelectedPath = "C:\\";

          dlg.ShowNewFolderButton = true;

        System.Windows.Forms.DialogResult result =  dlg.ShowDialog();
        if ( result == System.Windows.Forms.DialogResult.OK )
        {
          // Returns the chosen folder, or null when the dialog is cancelled.
          return dlg.SelectedPath;
        }

        else return null;
      }
    }

    private string btnChooseDir_Click()
    {
      string szDir;

      // Starts the browser in the folder of the current forge file; without one it passes an empty
      // string, which PromptForPath turns into C:\.
      if ( BaseWindow.m_forge.CurrentFile != null )
        szDir = Path.GetDirectoryName( BaseWindow.m_forge.CurrentFile.Filename );
      else
        szDir = "";

      return PromptForPath( szDir );
    }

    public void btnSavePreset_Click(object sender, RoutedEventArgs e)
    {
      string fileName = "";
      string path = "";
      UserDirectory dir;

      this.m_dialogWindow = new SaveBatchJobPopup();
      // The suggested name is the current job's file name without its extension.
      this.m_dialogWindow.PresetNameText = Path.GetFileNameWithoutExtension( JobManager.CurrentJobModel.SfJob.Filename );
      this.m_dialogWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
      this.PrepareDialogCombo();

      if ( m_dialogWindow.ShowDialog() == true)
      {
        fileName = m_dialogWindow.PresetNameText;

        // Example: "Web" in export mode saved to "...\Export\Sub" gives
        // "...\Export\Sub\Web.sfexp".
        if ( JobManager.IsExportMode )
        {
          fileName += ".sfexp";
        }
        else
        {
          fileName += ".bj";
        }

        dir = m_dialogWindow.SelectedDirectory;
        path = dir.DirectoryPath;
        if ( !path.EndsWith("\\" ) )
          path += "\\";

        path += fileName;
      }
      else
      {
        // Cancelling the dialog saves nothing and leaves the tree unchanged.
        return;
      }

      SavePreset( path );

      // Registers the new file in its folder's model after SavePreset has run; Update then redraws
      // the list.
      dir.AddFile(path);
      Update();
    }

    private void btnDeletePreset_Click(object sender, RoutedEventArgs e)
    {
      this.Delete(this.PresetsTree.SelectedItem);
      // Update re-reads the tree from disk after the removal.
      Update();
    }
  }

}
