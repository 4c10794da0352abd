/*
 * Holds the arguments, host and file of the script being run, and offers helper routines that
 * scripts can call. ScriptArgs is an ordered list of name/value pairs. Lookup by name ignores case
 * by default, and the typed readers fall back to a default when a key is missing or its text won't
 * parse. Script keeps static state shared by every caller: Host stores the host application and
 * SetArgs stores the current arguments and file. The properties read that state back and return
 * null until it is set. SfHelpers converts between decibels and ratios and cleans file names. It
 * also builds modal dialogs, and the overloads without an owner need Host to have been called
 * first, since they read Script.Application.Win32Window.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;

namespace ZaltaRen
{
	[ComVisible(false)]
	public class ScriptArgs : CollectionBase
	{
		public void Add(ScriptArg aArg)
		{
			List.Add(aArg);
		}

		public void Remove(int index)
		{
			// Valid indices run from 0 to Count-1. Anything else throws a plain Exception before
			// RemoveAt is reached.
			if (index > Count - 1 || index < 0)
			{
				throw new Exception("attempt to delete non-existent argument");
			}
			List.RemoveAt(index);
		}

		public ScriptArg this[int index]
		{
			get
			{
				return (ScriptArg)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public bool Exists(string szKey, bool fIgnoreCase)
		{
		 	// This is a linear scan in list order, so with duplicate names the first match
		 	// decides.
		 	foreach(ScriptArg sArg in List)
		 	{
		 		if (0 == String.Compare(szKey, sArg.Name, fIgnoreCase))
					return true;
		 	}
		 	return false;
		}
		
		public bool Exists(string szKey)
		{
			return Exists(szKey, true);
		}
		
		/// <summary>
		/// Returns null when no name matches. The typed readers below depend on that null to choose
		/// their default.
		/// </summary>
		public string ValueOf(string szKey, bool fIgnoreCase)
		{
		 	foreach(ScriptArg sArg in List)
		 	{
		 		if (0 == String.Compare(szKey, sArg.Name, fIgnoreCase))
					return sArg.Value;
		 	}
		 	return null;
		}

		public string ValueOf(string szKey)
		{
			return ValueOf(szKey, true);
		}

		public bool AsBool(string szKey, bool fDefault)
		{
			bool fRet = fDefault;
			try
			{
				// Boolean.Parse accepts "true" or "false" in any case. A missing key passes null
				// and lands in the ArgumentNullException branch, which returns fDefault.
				fRet = Boolean.Parse(ValueOf(szKey));
			}
			catch(ArgumentNullException)
			{
				fRet = fDefault;
			}
			catch(FormatException)
			{
				// Text that isn't a boolean is read as an integer whose default is 0, not
				// fDefault. So "1" gives true, while "0" and "yes" both give false.
				fRet = (0 != AsInt(szKey));
			}
			return fRet;
		}
		
		public bool AsBool(string szKey)
		{
			return AsBool(szKey, false);
		}
		
		public int AsInt(string szKey, int iDefault)
		{
			int iRet = iDefault;
			try
			{
				// Only missing and badly formatted values fall back to iDefault. A number outside
				// the Int32 range raises OverflowException, which is not caught here.
				iRet = Int32.Parse(ValueOf(szKey));
			}
			catch(ArgumentNullException)
			{
				iRet = iDefault;
			}
			catch(FormatException)
			{
				iRet = iDefault;
			}
			return iRet;
		}
		
		public int AsInt(string szKey)
		{
			return AsInt(szKey, 0);
		}
		
		public long AsInt64(string szKey, long llDefault)
		{
			long llRet = llDefault;
			try
			{
				llRet = Int64.Parse(ValueOf(szKey));
			}
			catch(ArgumentNullException)
			{
				llRet = llDefault;
			}
			catch(FormatException)
			{
				llRet = llDefault;
			}
			return llRet;
		}
		
		public long AsInt64(string szKey)
		{
			return AsInt64(szKey, 0);
		}
		
		public double AsDouble(string szKey, double dDefault)
		{
			double dRet = dDefault;
			try
			{
				// Double.Parse uses the current culture, so the decimal separator it expects
				// depends on the user's settings.
				dRet = Double.Parse(ValueOf(szKey));
			}
			catch(ArgumentNullException)
			{
				dRet = dDefault;
			}
			catch(FormatException)
			{
				dRet = dDefault;
			}
			return dRet;
		}
		
		public double AsDouble(string szKey)
		{
			return AsDouble(szKey, 0.0);
		}
	} // ScriptArgs

	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	public class Script
	{
		/// <summary>
		/// Set only through Host. Application, Forge and DropList all read it, and all return null
		/// while it is null.
		/// </summary>
		static internal IClrHostApp m_App = null;
		static private ScriptArgs	m_ScriptArgs = null;
		static private string		m_szScriptArgs = null;
		static private string		m_szFile = null;
		
		static public void Host(IClrHostApp host)
		{
			m_App = host;
		}
		
		public static IScriptableApp Application
		{
			get
			{
				if (m_App != null)
					return m_App.ScriptableApp;
				return null;
			}
		}

		public static IScriptableZaltaRen Forge
		{
			get
			{
				if (m_App != null)
					return m_App.ScriptableForge;
				return null;
			}
		}

		/// <summary>
		/// Replaces all three values at once. File, RawArgs, Args, Name and Directory return
		/// exactly what was passed here.
		/// </summary>
		public static void SetArgs(string szRaw, ScriptArgs args, string szFile)
		{
			m_szScriptArgs = szRaw;
			m_ScriptArgs = args;
			m_szFile = szFile;
		}

		public static string File
		{
			get
			{
				return m_szFile;
			}
		}
		
		public static string RawArgs
		{
			get
			{
				return m_szScriptArgs;
			}
		}
		
		public static ScriptArgs Args
		{
			get
			{
				return m_ScriptArgs;
			}
		}

		public static string Name
		{
			get
			{
				if (m_szFile == null)
					return null;
				// For a stored file of C:\scripts\x.cs, Name gives "x.cs" and Directory gives
				// "C:\scripts".
				return Path.GetFileName(m_szFile);
			}
		}

		public static string Directory
		{
			get
			{
				if (m_szFile == null)
					return null;
				return Path.GetDirectoryName(m_szFile);
			}
		}
		
		public static ISfDropList DropList
		{
			get
			{
				IScriptableZaltaRen forge = Forge;
				if (forge == null)
					return null;
				return forge.DropList;
			}
		}
	} // Script

	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	public class SfHelpers
	{
		// Decibel helpers -----------------------------------------------------
		public static double RatioTodB(double dRatio, double dBMin)
		{
			// Only an exact 0 maps to dBMin. A tiny ratio such as 1e-6 still gives -120, below the
			// default floor of -96, and 0.5 gives about -6.02.
			if (1.0 == dRatio)
				return 0.0;
			
			if (0.0 == dRatio)
				return dBMin;
			
			return 20.0 * Math.Log10(dRatio);
		}
		
		public static double RatioTodB(double dRatio)
		{
			return RatioTodB(dRatio, -96.0);
		}
		
		public static string RatioTodBString(double dRatio)
		{
			if (1.0 == dRatio)
				return "0.00 dB";
			
			if (0.0 == dRatio)
				return "-Inf dB";
			
			// The N2 format keeps two decimals in the current culture, so 0.5 is shown as "-6.02
			// dB".
			return String.Format("{0:N2} dB", 20.0 * Math.Log10(dRatio));
		}
		
		public static double dBToRatio(double dB, double dBMin)
		{
			if (0.0 == dB)
				return 1.0;
			
			// The floor is inclusive here, so -96 returns 0, while -6 gives about 0.501.
			if (dB <= dBMin)
				return 0;
			
			return Math.Pow(10.0, dB / 20.0);
		}
		
		public static double dBToRatio(double dB)
		{
			return dBToRatio(dB, -96.0);
		}
		
		public static string dBToString(double dB, double dBMin)
		{
			if (0.0 == dB)
				return "0.00 dB";
			
			// The floor is exclusive here, so a dB value equal to dBMin is still printed as a
			// number, for example "-96.00 dB".
			if (dB < dBMin)
				return "-Inf dB";
			
			return String.Format("{0:N2} dB", dB);
		}
		
		public static string dBToString(double dB)
		{
			return dBToString(dB, -96.0);
		}

		// UInt/Int helpers ----------------------------------------------------
		public static uint IntToUint(int iVal)
		{
			// In an unchecked context the bits are kept, so -1 becomes 4294967295, and UintToInt
			// maps it back to -1.
			return (uint)iVal;
		}
		
		public static int UintToInt(uint uVal)
		{
			return (int)uVal;
		}
		
		// Cross application helpers -------------------------------------------
		public static string ChooseDirectory(string szDescription, string szDirIn)
		{
			FolderBrowserDialog dlg = new FolderBrowserDialog();
			
			dlg.ShowNewFolderButton = true;
			dlg.Description = szDescription;
			// A null or empty starting directory falls back to the root of drive C. A cancelled
			// dialog returns null.
			if (szDirIn != null && "" != szDirIn)
			{
				dlg.SelectedPath = szDirIn;
			}
			else
			{
				dlg.SelectedPath = @"C:\";
			}
			if (DialogResult.OK == dlg.ShowDialog(Script.Application.Win32Window))
				return dlg.SelectedPath;
			return null;
		}

		public static string CleanForFilename(string szName)
		{
			// Four common characters are first swapped for lookalikes, so "a:b?c" becomes "a;b!c".
			// Any invalid character left after that becomes '_'.
			szName = szName.Replace(':', ';');
			szName = szName.Replace('?', '!');
			szName = szName.Replace('*', '+');
			szName = szName.Replace('/', ',');
			
			char[] invalids = Path.GetInvalidFileNameChars();
			
			// This check only skips the replacement loop when nothing invalid remains.
			if (szName.IndexOfAny(invalids) >= 0)
			{
				foreach (char ch in invalids)
				{
					szName = szName.Replace(ch, '_');
				}
			}
			
			return szName;
		}
		
		private static void OnOK_Click(object sender, System.EventArgs e)
		{
			// Shared by the OK button and list double-clicks. Setting DialogResult to OK makes
			// ShowDialog return OK once the form closes.
			Form form = ((Control)sender).FindForm();
			form.DialogResult = DialogResult.OK;
			form.Close();
		}
		
		public static Object ChooseItemFromList(string strTitle, Object[] list)
		{
			return ChooseItemFromList(Script.Application.Win32Window, strTitle, list);
		}
		
		/// <summary>
		/// Returns the selected item after OK, or null after Cancel. Pressing OK with nothing
		/// selected also gives null, because SelectedItem is null.
		/// </summary>
		public static Object ChooseItemFromList(
			System.Windows.Forms.IWin32Window owner,
			string strTitle, Object[] list)
		{
			// initialize the form
			System.Drawing.Size sizeForm = new System.Drawing.Size(520, 250);
			Form form = new Form();
			form.FormBorderStyle = FormBorderStyle.FixedDialog;
			form.Text = strTitle;
			form.MaximizeBox = false;
			form.MinimizeBox = false;
			form.StartPosition = FormStartPosition.CenterScreen;
			form.ClientSize = sizeForm;

			// List
			System.Drawing.Point pt = new System.Drawing.Point(10, 10);
			System.Drawing.Size margin = new System.Drawing.Size(10, 10);
			System.Windows.Forms.ListBox tb = new ListBox();
			// The list is 500 by 200 pixels at (10,10), leaving a 40-pixel strip at the bottom for
			// the buttons.
			tb.Size = sizeForm - new System.Drawing.Size(20,50);
			tb.Location = pt;
			tb.DoubleClick += new System.EventHandler(OnOK_Click);
			form.Controls.Add(tb);
			tb.Items.Clear();
			foreach(Object o in list)
				tb.Items.Add(o);
			
			// Cancel button
			pt = (System.Drawing.Point)form.ClientSize; pt -= margin;
			Button btnCancel = new Button();
			pt -= btnCancel.Size;
			btnCancel.Text = "Cancel";
			btnCancel.Location = pt;
			// As the form's CancelButton, both Esc and this button close the dialog with Cancel
			// without needing a handler.
			form.CancelButton = btnCancel;

			// OK button
			pt.X -= btnCancel.Width + 10;
			Button btnOK = new Button();
			btnOK.Text = "OK";
			btnOK.Location = pt;
			btnOK.Click += new System.EventHandler(OnOK_Click);
			form.Controls.Add(btnOK);
			form.Controls.Add(btnCancel);
			form.AcceptButton = btnOK;
			pt.X -= btnOK.Width + 10;

			using (form)
			{
				// SelectedItem is read inside the using block, before the form and its list are
				// disposed.
				DialogResult result = form.ShowDialog(owner);
				if (DialogResult.OK == result)
					return tb.SelectedItem;
				return null;
			}
		}

		public static string WaitForInputString(System.Windows.Forms.IWin32Window owner, string strTitle, string strPrompt, string strDefault, bool fMultiline)
		{
			if (strPrompt == null)
				strPrompt = "Input Value";

			if (strTitle == null)
				strTitle = "Waiting for Input";

			// initialize the form
			System.Drawing.Size sizeForm = new System.Drawing.Size(520, fMultiline ? 250 : 100);
			Form form = new Form();
			form.FormBorderStyle = FormBorderStyle.FixedDialog;
			form.Text = strTitle;
			form.MaximizeBox = false;
			form.MinimizeBox = false;
			form.StartPosition = FormStartPosition.CenterScreen;
			form.ClientSize = sizeForm;
			
			// prompt
			System.Drawing.Point pt = new System.Drawing.Point(10, 10);
			System.Drawing.Size margin = new System.Drawing.Size(10, 10);
			System.Windows.Forms.Label prompt = new Label();
			prompt.Text = strPrompt;
			// The prompt spans 520 - 10 - 10 = 500 pixels and is 14 pixels tall. The text box
			// starts just below it, at y = 24.
			prompt.Width = sizeForm.Width - pt.X - margin.Width;
			prompt.Height = 14;
			prompt.Location = pt;
			form.Controls.Add(prompt);

			// Text input
			pt.Y += prompt.Height;
			System.Windows.Forms.TextBox tb = new TextBox();
			// The text box is 500 wide and 70 pixels shorter than the form: 180 pixels when
			// multiline, 30 otherwise.
			tb.Size = sizeForm - new System.Drawing.Size(20,70);
			tb.Location = pt;
			tb.Multiline = fMultiline;
			tb.Text = strDefault;
			form.Controls.Add(tb);
			
			// Cancel button
			pt = (System.Drawing.Point)form.ClientSize; pt -= margin;
			Button btnCancel = new Button();
			pt -= btnCancel.Size;
			btnCancel.Text = "Cancel";
			btnCancel.Location = pt;
			form.CancelButton = btnCancel;

			// OK button
			pt.X -= btnCancel.Width + 10;
			Button btnOK = new Button();
			btnOK.Text = "OK";
			btnOK.Location = pt;
			btnOK.Click += new System.EventHandler(OnOK_Click);
			form.Controls.Add(btnOK);
			form.Controls.Add(btnCancel);
			// With no AcceptButton in multiline mode, pressing Enter does not submit the dialog.
			if (!fMultiline)
				form.AcceptButton = btnOK;
			pt.X -= btnOK.Width + 10;

			using (form)
			{
				DialogResult result = form.ShowDialog(owner);
				if (DialogResult.OK == result)
					return tb.Text;
				return null;
			}
		}
		
		public static string WaitForInputString(string strTitle, string strPrompt, string strDefault, bool fMultiline)
		{
			return WaitForInputString(Script.Application.Win32Window, strTitle, strPrompt, strDefault, fMultiline);
		}
		
		public static string WaitForInputString(string strPrompt, string strDefault, bool fMultiline)
		{
			return WaitForInputString(Script.Application.Win32Window, null, strPrompt, strDefault, fMultiline);
		}
		
		public static string WaitForInputString(string strPrompt, string strDefault)
		{
			return WaitForInputString(Script.Application.Win32Window, null, strPrompt, strDefault, false);
		}
		
		public static string WaitForInputString(string strPrompt)
		{
			// The default text is empty, and the null title becomes "Waiting for Input".
			return WaitForInputString(Script.Application.Win32Window, null, strPrompt, "", false);
		}
	}
}
