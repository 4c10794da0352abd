// A plain stand-in for the ZaltaRen host application, not a rebuild of it: a console program that
// takes the host's command line, opens the listed files, hands itself to the real ScriptHost and runs
// the script, printing what the host is told.
using System;
using System.Collections.Generic;
using ZaltaRen;

namespace ZaltaRenHost
{
    public static class Program
    {
        // forge150.exe [audio files...] -SCRIPT:<file> [-SCRIPTARGS:"<args>"] [-CONTEXTMENU] [-NOPLUGINMAN]
        public static int Main(string[] args)
        {
            string script = null;
            string scriptArgs = null;
            List<string> files = new List<string>();
            foreach (string arg in args)
            {
                if (arg.StartsWith("-SCRIPT:", StringComparison.OrdinalIgnoreCase))
                    script = arg.Substring("-SCRIPT:".Length).Trim('"');
                else if (arg.StartsWith("-SCRIPTARGS:", StringComparison.OrdinalIgnoreCase))
                    scriptArgs = arg.Substring("-SCRIPTARGS:".Length);
                else if (!arg.StartsWith("-"))
                    files.Add(arg);
            }
            if (null == script)
            {
                Console.Error.WriteLine("usage: forge150.exe [audio files...] -SCRIPT:<file> [-SCRIPTARGS:\"<args>\"] [-CONTEXTMENU] [-NOPLUGINMAN]");
                return 2;
            }

            HostApp app = new HostApp();
            try
            {
                foreach (string file in files)
                {
                    app.OpenFile(file, false, false);
                }
                ScriptHost host = new ScriptHost();
                host.Initialize(app);
                host.RunScriptFile(script, scriptArgs, false);
                host.Terminate();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("The script failed: " + e.Message);
                return 1;
            }
            return app.Errors.Count > 0 ? 1 : 0;
        }
    }
}
