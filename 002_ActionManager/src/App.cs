/*
 * Startup reads up to two optional command-line arguments, a folder path and then a language code,
 * and opens the main window with them.
 */
using System.Windows;

namespace ActionManager
{
    public partial class App : System.Windows.Application
    {
        // Handle application startup event
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // A missing argument stays empty, which MainWindow treats as not given.
            string path = "";
            string lang = "";
            if (e.Args.Length>=1)
            {
                path = e.Args[0];
            }
            if (e.Args.Length >= 2)
            {
                lang = e.Args[1];
            }
            MainWindow win = new MainWindow(path, lang);
            win.Show();
        }
    }
}
