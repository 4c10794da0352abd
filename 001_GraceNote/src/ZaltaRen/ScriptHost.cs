namespace ZaltaRen
{
	using System;
	using System.Text;
	using System.IO;
	using System.CodeDom.Compiler;
	using System.Reflection;
        using System.Runtime.InteropServices;
        using System.Xml;

    /// <summary>
    /// The host reference and the ScriptManager folder fields are static, so every ScriptHost in
    /// the process shares the same host application and the same resolve paths.
    /// </summary>
    [ComVisible(false)]
	public class ScriptHost : IScriptHost
	{
		/// <summary>
		/// The handler is ScriptManager.ResolveAssemblyRef, which returns null while no script
		/// folder is recorded, so such loads fail the way they would without a handler.
		/// </summary>
		static ScriptHost()
		{
            // The AssemblyResolve handler is static, so it is registered once for every host.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(ScriptManager.ResolveAssemblyRef);
		}
        /// <summary>
        /// Cached folder of the executing assembly, filled on the first read of ForgeLocalPath.
        /// </summary>
        private string m_szForgeLocalPath = null;
        /// <summary>
        /// Folder that IsLocal assembly references are combined with. RunScriptFile sets it to the
        /// script file's folder and RunScriptText sets it to the assembly folder.
        /// </summary>
        private string m_szScriptLocalPath = null;

		private const string SCRIPT_ITEM_NAME = "__ScriptText__";

        /// <summary>
        /// Set by Initialize and cleared by Terminate.
        /// </summary>
        internal static IClrHostApp m_App;
        /// <summary>
        /// The ScriptArgs setter clears and refills this same list instance on each run rather than
        /// replacing it.
        /// </summary>
        private ScriptArgs m_ScriptArgs = new ScriptArgs();
		/// <summary>
		/// Holds the trimmed raw argument string; once the setter has run it is never null, because
		/// null becomes an empty string.
		/// </summary>
		private string m_szScriptArgs;
        #region IScriptHost Members

        /// <summary>
        /// Throws when no host is set, unlike the two scriptable properties below, which return
        /// null before Initialize or after Terminate.
        /// </summary>
        internal static IClrHostApp App
        {
            get
            {
                if (null == m_App)
                {
                    throw new Exception("Communication with Host Application not established.");
                }
                return m_App;
            }
        }

        public static IScriptableZaltaRen ScriptableForge
        {
            get
            {
                if (null == m_App)
                {
                    return null;
                }
                return m_App.ScriptableForge;
            }
        }

        public static IScriptableApp ScriptableApp
        {
            get
            {
                if (null == m_App)
                {
                    return null;
                }
                return m_App.ScriptableApp;
            }
        }

        /// <summary>
        /// A null pApp is accepted: it clears m_App, passes null to Script.Host, and makes no
        /// Initialize call.
        /// </summary>
        public void Initialize(IClrHostApp pApp)
        {
            m_App = pApp;
            Script.Host(m_App);
            if (null != m_App)
            {
                m_App.Initialize();
            }
        }

        /// <summary>
        /// Returns without effect when no host is set. Otherwise the host is told to terminate
        /// before the static reference and Script.Host are cleared.
        /// </summary>
        public void Terminate()
        {
            if (null != m_App)
            {
                m_App.Terminate();
                m_App = null;
                Script.Host(null);
            }
        }

        /// <summary>
        /// Computed once from the executing assembly's location and then reused. The script library
        /// and batch references, relative .dll paths and the resolve handler's host folder are all
        /// built from it.
        /// </summary>
        protected string ForgeLocalPath
        {
            get
            {
                if (null == m_szForgeLocalPath)
                {
                    Assembly asm = Assembly.GetExecutingAssembly();
                    m_szForgeLocalPath = Path.GetDirectoryName(asm.Location);
                }
                return m_szForgeLocalPath;
            }
        }

        protected string ScriptLocalPath
        {
            get
            {
                return m_szScriptLocalPath;
            }
        }

        /// <summary>
        /// Only the extension matters, and the comparison ignores case: 'Test.CS' gives CSharp. An
        /// unknown or missing extension gives EngineType.None, which CodeDomScriptManager rejects
        /// as unsupported.
        /// </summary>
        protected EngineType EngineTypeForFile(string filename)
        {
            string szExt = Path.GetExtension(filename);
            switch (szExt.ToLower())
            {
                case ".js":
                    return EngineType.JScript;
                case ".vb":
                    return EngineType.VBScript;
                case ".cs":
                    return EngineType.CSharp;
                case ".dll":
                    return EngineType.Assembly;
            }
            return EngineType.None;
        }

        /// <summary>
        /// Looks for a sibling file named after the script plus '.config', so 'a.cs' uses
        /// 'a.cs.config'. A missing file or no file name gives null; a file that exists but fails
        /// to load raises an ApplicationException wrapping the load error.
        /// </summary>
        private XmlDocument LoadScriptSettings(string szFile)
        {
            if (null == szFile || 0 == szFile.Length)
            {
                return null;
            }
            XmlDocument xmlOptions = null;
            string szConfig = szFile + ".config";
            if (File.Exists(szConfig))
            {
                try
                {
                    xmlOptions = new XmlDocument();
                    xmlOptions.Load(szConfig);
                }
                catch (Exception e)
                {
                    throw new ApplicationException(
                        string.Format(
                            "Failed to load script configuration file '{0}'", 
                            szConfig),
                        e);
                }
            }
            return xmlOptions;
        }

        /// <summary>
        /// Stores error details with the host and returns the HRESULT to report, or 0 when no
        /// COMException is found. Only the exception itself and its direct InnerException are
        /// checked, and the type must be exactly COMException. Checking the inner exception catches
        /// a COMException raised by the script, which MethodInfo.Invoke wraps in a
        /// TargetInvocationException.
        /// </summary>
        private int ReportCrash(Exception e)
        {
            COMException ex = null;
            if (e.GetType() == typeof(COMException))
            {
                ex = (COMException)e;
            }
            else if (e.InnerException != null
                 && e.InnerException.GetType() == typeof(COMException))
            {
                ex = (COMException)e.InnerException;
            }
            if (null != ex)
            {
                int hr = ex.ErrorCode;
                StringBuilder sb = new StringBuilder(1024);
                // This one HRESULT gets a short message: the host's error text plus the failing
                // method. Every other code gets the full report with code, message and stack
                // trace.
                if (hr == unchecked((int)0x8004E00C))
                {
                    sb.Append(m_App.GetErrorCodeString(hr));
                    sb.AppendFormat(" while executing\r\n{0}", ex.TargetSite);
                }
                else
                {
                    sb.AppendFormat("ZALTAREN Error 0x{0:X} {1}\r\n",
                        hr, m_App.GetErrorCodeString(hr));
                    sb.AppendFormat(" while calling {0}", ex.TargetSite);
                    sb.Append("\r\n--------message----------\r\n");
                    sb.Append(ex.Message);
                    sb.Append("\r\n--------Stack Trace----------\r\n");
                    sb.Append(ex.StackTrace);
                }
                m_App.AddErrDetails((uint)hr, sb.ToString());
                return hr;
            }
            // Non-COM failures are logged with code 0 and the full exception text; returning 0
            // tells RunScript to rethrow the original exception.
            m_App.AddErrDetails(0, e.ToString());
            return 0;
        }

        /// <summary>
        /// Run script file
        /// </summary>
        /// <param name="szFileIn">may explicitly contain arguments 
        ///  after a '?' (for adding .v.net event handlers)
        /// </param>
        /// <param name="szArgs">args are provided via separate param (for .v.net menu)</param>
        /// <param name="fDebug"></param>
        public void RunScriptFile(string szFileIn, string szArgs, bool fDebug)
        {
            string szFile = szFileIn;            // reset local var

            // when passing file name from v.net, also encode args as query param after file '?'
            int pos = szFile.IndexOf('?');
            // The check is pos > 0, so a '?' at the very start is not a separator. Example:
            // 'a.js?x=1' with szArgs '"y=2"' gives file 'a.js' and args 'x=1&y=2'. With szArgs
            // null the args become 'x=1&', and the setter drops the empty tail.
            if (pos > 0)
            {
                szFile = szFileIn.Substring(0, pos);                                    // extract file
                szArgs = szFileIn.Substring(pos + 1) + "&" + TrimScriptArgs(szArgs);    // extract and reformat query param to script args
            }

            // Assigning the property parses the string into m_ScriptArgs. This must happen before
            // RunScript, which hands that list to the manager.
            ScriptArgs = szArgs;                                                        // make script args

            m_szScriptLocalPath = Path.GetDirectoryName(szFile);                        // make script path
            RunScript(szFile, null, EngineTypeForFile(szFile), false, fDebug);          // run it
        }

        /// <summary>
        /// No file name is passed, so no .config file is read, and the host folder serves as the
        /// script folder for IsLocal references.
        /// </summary>
        public void RunScriptText(string szSourceText, EngineType eType, bool fCompileOnly, 
            string szArgs, bool fDebug)
        {
            ScriptArgs = szArgs;
            m_szScriptLocalPath = ForgeLocalPath;
            RunScript(null, szSourceText, eType, fCompileOnly, fDebug);
        }
        #endregion

		/// <summary>
		/// The steps run in a fixed order: choose the manager, apply config and debug settings,
		/// pass host, arguments and paths, add references, compile, and only then set Script's
		/// arguments and run. The finally block disposes the manager, resets Script's arguments to
		/// null and forces a collection, whether or not compiling or running failed.
		/// </summary>
		private void RunScript(string szFile, string szSourceText, EngineType eType, bool fCompileOnly, bool fDebug)
		{
            ScriptManager csm = null;
            try
            {
                // A relative path to a precompiled assembly is taken from the host folder, not the
                // script's folder.
                if (EngineType.Assembly == eType)
                {
                    if (!Path.IsPathRooted(szFile))
                    {
                        szFile = Path.Combine(ForgeLocalPath, szFile);
                    }
                    csm = new PrecompiledScriptManager(eType);
                }
                else
                {
                    // Source text that is passed in takes precedence; the file is read only when
                    // no text was given.
                    if (null == szSourceText)
                    {
                        szSourceText = LoadScriptText(szFile);
                    }
                    csm = new CodeDomScriptManager(eType);
                }

                // script configuration
                XmlDocument config = LoadScriptSettings(szFile);
                // The config is read even for .dll scripts, but only CodeDomScriptManager
                // overrides SetScriptOptions, so the precompiled manager ignores it.
                if (null != config)
                {
                    csm.SetScriptOptions(config.DocumentElement);
                }
                // SetDebug is called only to turn debugging on. When fDebug is false, a config
                // file's IncludeDebugInformation setting stands; when it is true, that setting is
                // overridden.
                if (fDebug)
                {
                    csm.SetDebug(fDebug);
                }

                // script info
                csm.SetArgs(m_App, m_ScriptArgs, szFile);
                // SetArgs has just recorded the script folder and SetForgePath records the host
                // folder, both in ScriptManager statics. ResolveAssemblyRef reads these when a
                // script's references are loaded.
                csm.SetForgePath(ForgeLocalPath);

                // assembly references
                csm.AddAssembly("mscorlib.dll");
                // These framework references are for the compiler; for precompiled scripts
                // AddAssembly does nothing.
                csm.AddAssembly("System.dll");
                csm.AddAssembly("System.Drawing.dll");
                csm.AddAssembly("System.Windows.Forms.dll");
                csm.AddAssembly("System.Xml.dll");
                string szForgeScript = Path.Combine(ForgeLocalPath, "Forge.Script.dll");
                // Only one of the two script library pairs is referenced. The first name is
                // preferred and the second is tried only if the first is absent; the matching
                // batch library is added without checking that it exists.
                if (File.Exists(szForgeScript))
                {
                    csm.AddAssembly(szForgeScript);
                    csm.AddAssembly(Path.Combine(ForgeLocalPath, "Forge.Batch.dll"));
                }
                else
                {
                    szForgeScript = Path.Combine(ForgeLocalPath, "AudioStudio.Script.dll");
                    if (File.Exists(szForgeScript))
                    {
                        csm.AddAssembly(szForgeScript);
                        csm.AddAssembly(Path.Combine(ForgeLocalPath, "AudioStudio.Batch.dll"));
                    }
                }

                // Each AssemblyReference element names one more reference, and empty elements are
                // skipped. IsLocal must read 'true' or 'false': GetAttribute returns an empty
                // string for a missing attribute, bool.Parse throws on that, and the run aborts
                // through the catch below.
                if (null != config)
                {
                    XmlNodeList assys = config.GetElementsByTagName("AssemblyReference");
                    for (int i=0; i<assys.Count; ++i)
                    {
                        XmlElement elem = (XmlElement)assys[i];
                        string szAssyName = elem.InnerText;
                        if (null != szAssyName
                            && 0 != szAssyName.Length)
                        {
                            bool fIsLocal = bool.Parse(elem.GetAttribute("IsLocal"));
                            if (fIsLocal)
                            {
                                // For a script in folder S, a local 'Helper.dll' becomes
                                // S\Helper.dll.
                                szAssyName = Path.Combine(ScriptLocalPath, szAssyName);
                            }
                            csm.AddAssembly(szAssyName);
                        }
                    }
                }


                // compilation
                Assembly asm = csm.Compile(szFile, szSourceText);
                // With fCompileOnly, the source is only compiled, which reports compiler errors
                // without running anything.
                if (!fCompileOnly)
                {
					Script.SetArgs(m_szScriptArgs, m_ScriptArgs, szFile);
                    csm.Run(asm);
                }
			}
            catch (Exception e)
            {
                // By this point ReportCrash has already stored the full details with the host. If
                // it found an HRESULT, the caller gets a new COMException with that code and a
                // fixed message; otherwise the original exception object is thrown again.
                int nErr = ReportCrash(e);
                if (0 != nErr)
                {
                    // rethrow boiled down exception
                    throw new COMException(
                        "The script has been stopped.", nErr);
                }
                else
                {
                    // or throw the exception we got
                    throw e;
                }
			}
			finally
			{
                if (null != csm)
                {
                    csm.Dispose();
                    csm = null;
                }
                Script.SetArgs(null, null, null);
                GC.Collect();
			}
		}

		/// <summary>
		/// Reads the whole file as text and closes the reader even if reading fails. A null name or
		/// a missing file raises ApplicationException, and the message for a missing file shows the
		/// full path so relative names can be traced.
		/// </summary>
		private string LoadScriptText(string szFile)
		{
			string szRes = null;
			
			if (null == szFile)
			{
                throw new ApplicationException("Script file not specified.");
			}
			if (!File.Exists(szFile))
			{
				throw new ApplicationException(
					string.Format("Script file does not exist: '{0}'.", 
					Path.GetFullPath(szFile)));
			}

			StreamReader sr = File.OpenText(szFile);
			try
			{
				szRes = sr.ReadToEnd();
			}
			finally
			{
				sr.Close();
			}
			return szRes;
		}

		/// <summary>
		/// Trims whitespace, then strips every leading and trailing double quote, but only if the
		/// result starts with one. '  "a=1" ' gives 'a=1', while 'a="1"' is left untouched. Null
		/// stays null.
		/// </summary>
		protected static string TrimScriptArgs(string szArgs)
		{
            if (null == szArgs) return null;
            
            szArgs = szArgs.Trim();
			if (0 == szArgs.IndexOf('"'))
			{
				szArgs = szArgs.Trim(new char[] {'"'});
			}
			return szArgs;
		}

		/// <summary>
		/// Setting the property splits the trimmed string at each '&amp;', trims each piece and
		/// adds it as a ScriptArg; the final piece is added only if it is non-empty. Example: '
		/// "a=1 &amp; b=2&amp;" ' gives 'a=1' and 'b=2' and no third entry. A piece between two
		/// adjacent '&amp;' is added even when empty.
		/// </summary>
		protected string ScriptArgs
		{
			get
			{
				return m_szScriptArgs;
			}
			set
			{
                m_ScriptArgs.Clear();

				string szArgs = TrimScriptArgs(value);
				if (null == szArgs)
                {
                    szArgs = "";
                }

				m_szScriptArgs = szArgs;

				if (0 < szArgs.Length)
				{
                    int i = szArgs.IndexOf('&');
					while (0 <= i)
					{
                        string s = szArgs.Substring(0, i).Trim();
                        ScriptArg arg = new ScriptArg(s);
                        m_ScriptArgs.Add(arg);

                        szArgs = szArgs.Substring(i+1);
                        i = szArgs.IndexOf('&');
					}
                    szArgs = szArgs.Trim();
                    if (0 < szArgs.Length)
                    {
                        ScriptArg arg = new ScriptArg(szArgs);
                        m_ScriptArgs.Add(arg);
                    }
				}
			}
		}

		#region ScriptManager

        /// <summary>
        /// Base for the compile strategies: subclasses supply Compile and Run. The base stores
        /// host, arguments and file, resolves referenced assemblies from its static folders, and
        /// finds and invokes the entry method.
        /// </summary>
        protected abstract class ScriptManager : IDisposable
        {
			/// <summary>
			/// These are static so that ResolveAssemblyRef, a static event handler, can read them.
			/// The next script's SetArgs and SetForgePath overwrite them.
			/// </summary>
			protected static string m_szForgeLocalPath = null;
			protected static string m_szScriptPath = null;
            /// <summary>
            /// The order matters. The two-argument FromZaltaRen(app, args) is tried first, then
            /// the one-argument form. Reordering would change which overload runs when both exist.
            /// </summary>
            private static Type[][] EntryPointArgTypes = 
                {
                    new Type[] {typeof(IScriptableApp), typeof(ScriptArgs) },
                    new Type[] {typeof(IScriptableApp) }
                };

            #region Abstract
            public abstract Assembly Compile(string szFile, string szSourceText);
            public abstract void Run(System.Reflection.Assembly assy);
            #endregion

            public ScriptManager(EngineType eEngineType)
            {
                m_EngineType = eEngineType;
            }

            /// <summary>
            /// SetDebug and AddAssembly below are also no-ops in the base, so a precompiled script
            /// ignores options, debug flags and reference lists.
            /// </summary>
            public virtual void SetScriptOptions(XmlElement settings)
            {
                // no-op
            }

            /// <summary>
            /// A null file, as for a source-text run, sets the static script folder to null, which
            /// makes ResolveAssemblyRef decline every request.
            /// </summary>
            public virtual void SetArgs(IClrHostApp app, ScriptArgs args, string szFile)
            {
                m_HostApp = app;
                m_Args = args;
                m_szScriptFile = szFile;
                if (null == szFile)
                {
                    m_szScriptPath = null;
                }
                else
                {
                    m_szScriptPath = Path.GetDirectoryName(szFile);
                }
            }

			public virtual void SetForgePath(string forgeLocalPath)
			{
                m_szForgeLocalPath = forgeLocalPath;
			}

			public virtual void SetDebug(bool fDebug )
			{
			}

			public virtual void AddAssembly(string assyName)
			{
			}

            /// <summary>
            /// Runs for any failed assembly load in the application domain, not only for scripts.
            /// </summary>
            internal static Assembly ResolveAssemblyRef(Object sender, ResolveEventArgs args)
            {
                if (null == m_szScriptPath)
                {
                    return null;
                }
                // The display name is cut at the first comma. For "Foo, Version=..." this gives
                // "Foo.dll", which is loaded from the host folder, else from the script's folder
                // (AssemblyReference IsLocal="true").
                string szName = args.Name.Split(new char[] { ',' })[0] + ".dll";
                // Requests for these two library names are answered with the assembly that
                // contains this host.
                if (szName.EndsWith("Forge80.Script.dll"))
                {
                    return Assembly.GetExecutingAssembly();
                }
                if (szName.EndsWith("Forge90.Script.dll"))
                {
                    return Assembly.GetExecutingAssembly();
                }
                string szHost = Path.Combine(m_szForgeLocalPath, szName);
                string szLocal = Path.Combine(m_szScriptPath, szName);
                // The host folder wins: the script folder is used only when the file is absent
                // from the host folder and present in the script folder. Otherwise LoadFrom is
                // tried on the host path, which throws if that file is missing too.
                if (!File.Exists(szHost) && File.Exists(szLocal))
                {
                    return Assembly.LoadFrom(szLocal);
                }
                return Assembly.LoadFrom(szHost);
            }

			/// <summary>
			/// Creates the entry class through its public parameterless constructor, then looks for
			/// a public instance method with the given name. Parameter lists are tried in
			/// EntryPointArgTypes order, and the first match is invoked with arguments built to
			/// fit. The class name must be namespace-qualified for CreateInstance to find it.
			/// </summary>
			protected void Run(Assembly asm, string className, string methodName)
			{
				// instantiate an instance of the script class
				object objScriptClass = asm.CreateInstance(className);
				if (null == objScriptClass)
				{
					throw new ApplicationException(
						string.Format(
						"Failed to create instance of main class: '{0}'.", 
						className));
				}
			
                // get 'FromZaltaRen' method of script class
                Type type = objScriptClass.GetType();
                MethodInfo method = null;
                Type[] argTypes = null;
                foreach (Type[] types in EntryPointArgTypes)
                {
                    method = type.GetMethod(methodName, 
                        BindingFlags.Instance | BindingFlags.Public, 
                        null, CallingConventions.Standard, types, null);
                    if (null != method)
                    {
                        argTypes = types;
                        break;
                    }
                }
				if (null == method)
				{
                    throw new ApplicationException(
                        "Entry point method, 'FromZaltaRen', not found.");
				}

				// invoke the method
                object[] args = GetEntryPointArgs(argTypes);
				// Exceptions thrown by the entry method arrive wrapped in
				// TargetInvocationException, which ReportCrash unwraps one level.
				method.Invoke(objScriptClass, args);
			}

            /// <summary>
            /// Arguments are filled by position, not by type: slot 0 gets the host's ScriptableApp
            /// and slot 1 gets the parsed ScriptArgs, matching the two shapes in
            /// EntryPointArgTypes.
            /// </summary>
            private object[] GetEntryPointArgs(Type[] argTypes)
            {
                if (null == argTypes)
                {
                    return null;
                }
                int nArgs = argTypes.Length;
                object[] args = new object[nArgs];

                if (nArgs >= 1)
                {
                    args[0] = m_HostApp.ScriptableApp;
                }
                if (nArgs >= 2)
                {
                    args[1] = m_Args;
                }
                return args;
            }


            #region IDisposable Members

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// The disposed flag makes repeat calls return at once. Arguments and file name are
            /// dropped only on an explicit Dispose, while the host reference is cleared on both
            /// paths, including the finalizer.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (disposed)
                    return;
                if (disposing)
                {
                    m_Args = null;
                    m_szScriptFile = null;
                }
                m_HostApp = null;
                disposed = true;
            }

            ~ScriptManager()
            {
                Dispose(false);
            }
            #endregion

            protected EngineType m_EngineType;
            protected IClrHostApp m_HostApp;
            protected ScriptArgs m_Args;
            protected string m_szScriptFile;
            protected bool disposed;
        }

        #region CodeDomScriptManager 

        /// <summary>
        /// Compiles source text in memory with the CodeDom provider chosen by engine type. The
        /// defaults are a library assembly kept in memory, no debug information, entry class
        /// 'EntryPoint' and warnings treated as errors; a .config file may change each of these.
        /// </summary>
        [ComVisible(false)]
        protected class CodeDomScriptManager : ScriptManager
        {
            public CodeDomScriptManager(EngineType eType) : base(eType)
            {
                switch(eType)
                {
                    case EngineType.CSharp:
                        m_Provider = new Microsoft.CSharp.CSharpCodeProvider();
                        break;
                    case EngineType.JScript:
                        m_Provider = new Microsoft.JScript.JScriptCodeProvider();
                        break;
                    case EngineType.VBScript:
                        m_Provider = new Microsoft.VisualBasic.VBCodeProvider();
                        break;
                    default:
                        // RunScript sends EngineType.Assembly to the precompiled manager, so this
                        // branch is reached for EngineType.None, such as a file with an unknown
                        // extension.
                        throw new ApplicationException("unsupported language");
                }
		    
                m_Parameters.GenerateExecutable = false;
                m_Parameters.GenerateInMemory = true;
                m_Parameters.IncludeDebugInformation = false;
                m_Parameters.MainClass = "EntryPoint";
                m_Parameters.TreatWarningsAsErrors = true;
            }

            /// <summary>
            /// Reads optional child elements by exact name and ignores any others. Booleans go
            /// through bool.Parse and the warning level through Int32.Parse, so a malformed value
            /// throws FormatException and stops the run.
            /// </summary>
            public override void SetScriptOptions(XmlElement settings)
            {
                base.SetScriptOptions(settings);
                if (null == settings)
                {
                    return;
                }

                XmlElement option = settings["IncludeDebugInformation"];
                if (null != option)
                {
                    m_Parameters.IncludeDebugInformation = bool.Parse(option.InnerText);
                }
                option = settings["CompilerOptions"];
                if (null != option)
                {
                    m_Parameters.CompilerOptions = option.InnerText;
                }
                option = settings["MainClass"];
                if (null != option)
                {
                    // This also changes which class Run instantiates, because Run passes MainClass
                    // as the class name.
                    m_Parameters.MainClass = option.InnerText;
                }
                option = settings["TreatWarningsAsErrors"];
                if (null != option)
                {
                    m_Parameters.TreatWarningsAsErrors = bool.Parse(option.InnerText);
                }
                option = settings["WarningLevel"];
                if (null != option)
                {
                    m_Parameters.WarningLevel = Int32.Parse(option.InnerText);
                }
            }

            /// <summary>
            /// Overwrites any IncludeDebugInformation value the config set; RunScript calls this
            /// only when debugging was requested.
            /// </summary>
            public override void SetDebug(bool fDebug)
            {
                m_Parameters.IncludeDebugInformation = fDebug;
            }

            public override void AddAssembly(string assemblyName)
            {
                m_Parameters.ReferencedAssemblies.Add(assemblyName);
            }

            public override Assembly Compile(string szFile, string szSourceText)
            {
		    
                // Only the text is compiled; szFile is not used here.
                CompilerResults cr = m_Provider.CompileAssemblyFromSource(
                    m_Parameters, new string[] {szSourceText});

                // Only errors abort the compile; with TreatWarningsAsErrors on (the default) the
                // compiler reports warnings as errors. The message lists warnings too.
                if (cr.Errors.HasErrors)
                {
                    StringBuilder msg = new StringBuilder();
                    msg.AppendFormat("{0} compiler errors:\n", cr.Errors.Count.ToString());
			    
                    foreach (CompilerError err in cr.Errors)
                    {
                        msg.AppendFormat(" line {0} - ", err.Line);
                        msg.Append(err.IsWarning ? " warning " : " error ");
                        msg.Append(err.ErrorNumber + ": ");
                        msg.Append(err.ErrorText);
                    }
				
                    throw new ApplicationException(msg.ToString());
                }

                return cr.CompiledAssembly;
            }

            /// <summary>
            /// Uses MainClass, which is 'EntryPoint' unless a config file replaced it.
            /// </summary>
            public override void Run(Assembly assy)
            {
                Run(assy, m_Parameters.MainClass, "FromZaltaRen");
            }

            /// <summary>
            /// The provider is disposed only on an explicit Dispose, before the base class clears
            /// its own fields.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (disposed)
                    return;
                if (disposing)
                {
                    if (null != m_Provider)
                    {
                        m_Provider.Dispose();
                        m_Provider = null;
                    }
                }
                base.Dispose(disposing);
            }

            CodeDomProvider    m_Provider;
            CompilerParameters m_Parameters = new CompilerParameters();
        }

        #endregion

        #region PrecompiledScriptManager
        /// <summary>
        /// Loads an existing assembly instead of compiling and ignores the source text. The entry
        /// class is fixed to 'EntryPoint' because no options reach this manager.
        /// </summary>
        [ComVisible(false)]
        protected class PrecompiledScriptManager : ScriptManager
        {
            public PrecompiledScriptManager(EngineType eType) : base(eType)
            {
            }

            public override Assembly Compile(string szFile, string szSourceText)
            {
                if (null == szFile)
                {
                    throw new ApplicationException("Script assembly is null.");
                }
                if (!File.Exists(szFile))
                {
                    throw new ApplicationException(
                        string.Format("Script assembly does not exist: '{0}'.", szFile));
                }
                return Assembly.LoadFrom(szFile);
            }

            public override void Run(Assembly assy)
            {
                Run(assy, "EntryPoint", "FromZaltaRen");
            }
        }
        #endregion
        #endregion


		#region Utils
		public SfAudioMarkerList CreateMarkerList(ISfFileHost host)
		{
			return new SfAudioMarkerList(host);
		}

		public SfAudioMarkerList CreateMarkerListFromAry(SfAudioMarker[] ary)
		{
			return new SfAudioMarkerList(ary);
		}

		// 2 ints per track
		public SfAudioMarkerList CreateMarkerListFromTOC(int idFirstTrack, int cTracks, int[] aTracks)
		{
            // aTracks holds cTracks pairs of (start, length), so it needs at least 2 * cTracks
            // entries; both values are multiplied by 588. A pair whose length is 0 or more becomes
            // a region named 'Track n', with ids counting up from idFirstTrack. A negative length
            // makes a point named 'Index n', and that counter restarts at 1 after each track.
            // Example: idFirstTrack 1 with pairs (0,100), (50,-1), (100,200) gives Track 1 at 0
            // with length 58800, Index 1 at 29400, and Track 2 at 58800 with length 117600.
            SfAudioMarker[] ary = new SfAudioMarker[cTracks];

			int id = idFirstTrack;
			int idIndex = 1;
			for (int i = 0; i < cTracks; ++i)
			{
				long position = aTracks[i*2]   * 588;
				long length  = aTracks[i*2+1] * 588;

				if (length >= 0)
				{
					ary[i] = new SfAudioMarker(position, length);
					ary[i].Name = "Track " + id;
					ary[i].Ident = id;
					++id;
					idIndex = 1;
				}
				else
				{
					ary[i] = new SfAudioMarker(position);
					ary[i].Name = "Index " + idIndex;
					ary[i].Ident = idIndex;
					++idIndex;
				}
			}
            return new SfAudioMarkerList(ary);
        }

        /// <summary>
        /// Fills every slot with a marker at position 0, so the list has no null entries; cItems 0
        /// gives an empty list.
        /// </summary>
        public SfAudioMarkerList AllocMarkerList(int cItems)
        {
            SfAudioMarker[] ary = new SfAudioMarker[cItems];
            for (int i = 0; i < ary.Length; ++i)
            {
                ary[i] = new SfAudioMarker(0);
            }
            return new SfAudioMarkerList(ary);
        }

        public object DispatchableAudioSelection(SfAudioSelection asel)
        {
            return new SfAudioSelection(asel);
        }

        /// <summary>
        /// An unlisted id yields null rather than throwing.
        /// </summary>
        public object PresetFields(PresetFieldsID id, ISfGenericPreset preset)
        {
            switch (id)
            {
                case PresetFieldsID.GraphicFade:
                    return Fields_GraphicFade.FromPreset(preset);
                case PresetFieldsID.TimeStretch:
                    return Fields_TimeStretch.FromPreset(preset);
                case PresetFieldsID.Normalize:
                    return Fields_Normalize.FromPreset(preset);
                case PresetFieldsID.Resample:
                    return Fields_Resample.FromPreset(preset);
                case PresetFieldsID.BitDepthConverter:
                    return Fields_BitDepthConverter.FromPreset(preset);
                case PresetFieldsID.ChannelConverter:
                    return Fields_ChannelConverter.FromPreset(preset);
                case PresetFieldsID.DCOffset:
                    return Fields_DCOffset.FromPreset(preset);
                case PresetFieldsID.AutoTrimCrop:
                    return Fields_AutoTrimCrop.FromPreset(preset);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The tag and bit depth are used only to pick an SfSampleType; the format is built from
        /// that type, the sample rate and the channel count.
        /// </summary>
        public SfWaveFormat CreateSfWaveFormat(
            uint cSampleRate, ushort uTag, uint cBits, uint cChannels)
        {
            SfSampleType type = SfWaveFormat.SampleTypeFromWfxTagAndBits((SfWfxTag)uTag, cBits);
            return new SfWaveFormat(type, cSampleRate, cChannels);
        }

        #endregion

		#region old code
        /// <summary>
        /// Sends a close request to the current process's main window rather than ending the
        /// process outright.
        /// </summary>
        public void ExitApplication(int nExitCode)
        {
            System.Diagnostics.Process.GetCurrentProcess().CloseMainWindow();
        }
        #endregion
    }
}
