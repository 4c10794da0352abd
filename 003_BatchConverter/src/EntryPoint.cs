/*
 * Starts the tool from the host app. It passes the host's locale to SetCulture, picks a window
 * from the bcMode script argument and shows it modally; any exception while showing becomes an
 * error popup, and the window is then closed.
 */
using System;
using System.Windows;
using System.Windows.Forms;

using ZaltaRen;

using BatchConverter.Properties;

public class EntryPoint
{
    public void FromZaltaRen(ZaltaRen.IScriptableApp app)
    {
        BatchConverter.BaseWindow.SetCulture(app.LocaleID);
        String modeStr = GETARG("bcMode", "ExportDialog");
        BatchConverter.BaseWindow win;

        // Only the exact, case-sensitive "ActionDesigner" opens the designer; any other value
        // opens the export dialog.
        if (modeStr == "ActionDesigner")
            win = new BatchConverter.ActionDesignerWindow(app);
        else
            win = new BatchConverter.ExportDialogWindow(app);

        try
        {
            if(!win.DoCloseAfterWrongInit)
                win.ShowDialog();
        }
        catch (System.Exception)
        {
            String txt = String.Format(Resources.SthWentWrong, win.WindowName);
            BatchConverter.MessageBoxPopup popup = new BatchConverter.MessageBoxPopup(win.WindowName, txt);
            popup.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            popup.ShowDialog();
            win.Close();
        }
    }

    /// <summary>
    /// Returns d when argument k is missing or empty.
    /// </summary>
    public static String GETARG(String k, String d)
    {
        String val = Script.Args.ValueOf(k);
        if ((val == null) || (val.Length == 0))
            val = d;

        return val;
    }
}
