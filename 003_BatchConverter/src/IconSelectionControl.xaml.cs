/*
 * Lists the icons directory's .ico files, then its subfolders, in RootDirectoryItems and passes
 * the chosen icon's name and path to JobManager. The constructor scans through DirectoryTreeModel
 * and selects the first entry; a selection that is not a UserFile, such as a folder, is ignored.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

using System.Windows;
using System.Windows.Controls;

namespace BatchConverter
{
	/// <summary>
	/// Selects the context menu icon
	/// </summary>
	public partial class IconSelectionControl : UserControl
	{
		public DirectoryTreeModel m_tree;
		private string m_rootDir;
		public ObservableCollection<object> RootDirectoryItems { get; } = new ObservableCollection<object>();

		public IconSelectionControl()
		{
			InitializeComponent();
			// Points bindings in the markup at this control so they can reach RootDirectoryItems.
			this.DataContext = this;

			m_rootDir = BaseWindow.m_iconsDir;

			m_tree = new DirectoryTreeModel(m_rootDir);
			m_tree.SetFilters(DirectoryTreeModel.GetFileTypeFilter("ico"), null);
			RootDirectoryItems.Clear();

			// Runs after SetFilters so the scan uses the ico filter; RootDirectory is read only
			// afterwards.
			m_tree.Update();
			foreach(var item in m_tree.RootDirectory.Files)
			{
				RootDirectoryItems.Add(item);
			}
			foreach(var item in m_tree.RootDirectory.Subfolders)
			{
				RootDirectoryItems.Add(item);
			}

			if(Cmb != null)
			{
				Cmb.SelectedIndex = 0;
			}
		}

		private void RootDirectoryItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e, System.Collections.IList items)
		{
			IconSelectionControl control = sender as IconSelectionControl;
			if(control != null && items.Count > 0)
			{
				control.Cmb.ItemsSource = RootDirectoryItems;
				control.Cmb.SelectedIndex = 0;
			}

			// Walks backwards so RemoveAt does not shift entries not yet visited; every UserFile
			// named Folder1_32 is dropped.
			for(int i = RootDirectoryItems.Count - 1; i >= 0; i--)
			{
				var item = RootDirectoryItems.ElementAt(i);
				var userFile = item as UserFile;
				if(userFile != null && userFile.Name == "Folder1_32")
				{
					RootDirectoryItems.RemoveAt(i);
				}
			}
		}

		private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var file = (sender as ComboBox).SelectedItem as UserFile;
			if(file == null)
			{
				return;
			}
			JobManager.SetInstantActionIconName(file.Name);
			JobManager.SetContextMenuIconPath(file.FilePath);
		}

	}
}
