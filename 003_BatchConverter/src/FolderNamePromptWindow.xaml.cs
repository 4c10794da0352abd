/*
 * Asks for a folder name: each text change stores the text in FolderNameText and shows at most one
 * warning; OK closes with true only for a non-blank name without invalid path characters, Cancel
 * with false.
 */
using System;
using System.IO;

using System.Windows;
using System.Windows.Controls;

using BatchConverter.Properties;

namespace BatchConverter
{
	/// <summary>
	/// Prompts for a folder name and warns about empty, too long or invalid input
	/// </summary>
	public partial class FolderNamePromptWindow : Window
	{
		/// <summary>
		/// Names of 150 characters pass this check; 151 shows the too-long warning.
		/// </summary>
		private const int maxNumChars = 150;

		public FolderNamePromptWindow()
		{
			InitializeComponent();

			FolderNameTextBox.Text = "";
			WarningTextBox.Text = Properties.Resources.FolderNameEmptyWarning;
		}

		public string FolderNameText { get; set; }

		private void OKButton_Click(object sender, RoutedEventArgs e)
		{
			if(String.IsNullOrWhiteSpace(FolderNameText) ||
				FolderNameText.IndexOfAny(Path.GetInvalidPathChars()) >= 0) { return; }

			DialogResult = true;
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}

		private void FolderNameTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			FolderNameText = FolderNameTextBox.Text;

			// Checks run in order empty, too long, invalid characters; only the first that applies
			// is shown.
			if(String.IsNullOrEmpty(FolderNameText))
			{
				WarningTextBox.Text = Properties.Resources.FolderNameEmptyWarning;
				return;
			}

			if(FolderNameText.Length > maxNumChars)
			{
				WarningTextBox.Text = Properties.Resources.FolderNameTooLong;
				return;
			}

			// Each invalid character found is added once, space-prefixed, however often it occurs:
			// a name with two '|' yields " |".
			var invalidChars = "";
			var checkChars = Path.GetInvalidPathChars();
			foreach(var c in checkChars)
			{
				if(FolderNameText.IndexOf(c) >= 0)
				{
					invalidChars += " " + c;
				}
			}

			if(invalidChars.Length > 0)
			{
				WarningTextBox.Text = String.Format(Properties.Resources.FolderNameInvalidCharactersWarning, invalidChars);
				return;
			}

			WarningTextBox.Text = "";
		}

	}
}
