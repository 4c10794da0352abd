/*
 * Runs real scripts end to end through a ScriptHost joined to a HostApp, which records what
 * scripts print in Output and what fails in Errors. Each test gets its own temporary directory,
 * host app and host: the constructor creates the directory and calls Initialize, and Dispose calls
 * Terminate before deleting the directory. Tests write scripts, configs or compiled assemblies
 * into that directory, run them through RunScriptFile or RunScriptText, then check the recorded
 * output and errors.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZaltaRen;
using ZaltaRenHost;

namespace Forge.Tests
{
    /// <summary>
    /// Scripts run through ScriptHost as the host application joins it, with the host stand-in.
    /// </summary>
    public class ScriptHostTests : IDisposable
    {
        /// <summary>
        /// The GUID keeps each test's directory unique, and the recursive delete in Dispose removes
        /// everything the test wrote there.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "forge-tests-" + Guid.NewGuid().ToString("N"));
        private readonly HostApp m_app = new HostApp();
        private readonly ScriptHost m_host = new ScriptHost();

        public ScriptHostTests()
        {
            Directory.CreateDirectory(m_dir);
            m_host.Initialize(m_app);
        }

        public void Dispose()
        {
            m_host.Terminate();
            Directory.Delete(m_dir, true);
        }

        private string Write(string name, string text)
        {
            string path = Path.Combine(m_dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Prints the script name, argument count and the values of x and y; a missing value
        /// concatenates as nothing, which is why the precompiled run's line ends in a space.
        /// </summary>
        private const string EchoArgs = @"
public class EntryPoint
{
    public void FromZaltaRen(ZaltaRen.IScriptableApp app, ZaltaRen.ScriptArgs args)
    {
        app.OutputText(ZaltaRen.Script.Name + "" "" + args.Count + "" "" + args.ValueOf(""x"") + "" "" + args.ValueOf(""y""));
    }
}";

        [Fact]
        public void ScriptFileRunsWithQueryArgsAndConfig()
        {
            // A helper assembly beside the script, referenced through its .config and called at
            // run time; the script's warning does not stop it with TreatWarningsAsErrors off.
            CompilerParameters cp = new CompilerParameters { OutputAssembly = Path.Combine(m_dir, "Helper.dll") };
            // Errors also lists warnings, so an empty collection means the helper built cleanly.
            Assert.Empty(new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(cp,
                "public static class Helper { public static string Twice(string s) { return s + s; } }").Errors);

            string script = Write("Main.cs", @"
public class Runner
{
    public void FromZaltaRen(ZaltaRen.IScriptableApp app)
    {
        int unused;
        var args = ZaltaRen.Script.Args;
        app.OutputText(Helper.Twice(""lo"") + args.ValueOf(""x"") + "" "" + args.ValueOf(""y"") + "" "" + ZaltaRen.Script.RawArgs + "" "" + args.Count);
    }
}");
            // The config sits beside the script under its name plus ".config": MainClass names
            // Runner as the class to call, and the IsLocal reference finds Helper.dll in the
            // script's directory.
            Write("Main.cs.config", @"<Options>
  <MainClass>Runner</MainClass>
  <TreatWarningsAsErrors>false</TreatWarningsAsErrors>
  <AssemblyReference IsLocal=""true"">Helper.dll</AssemblyReference>
</Options>");

            // The query suffix carries x=ab and the quoted, padded string carries "y = 2"; RawArgs
            // joins them as "x=ab&y = 2". Traced output: Twice("lo") gives "lolo", then "ab", y's
            // value trimmed to "2", the raw text and a count of 2.
            m_host.RunScriptFile(script + "?x=ab", " \"y = 2\" ", false);

            Assert.Equal(new[] { "loloab 2 x=ab&y = 2 2" }, m_app.Output);
            Assert.Empty(m_app.Errors);
            // Script state does not outlive the run.
            Assert.Null(Script.Args);
        }

        [Fact]
        public void ArgsSplitOnAmpersandKeepingEmptyPieces()
        {
            // Splitting this text on '&' gives x=1, a blank, y=2 and an empty tail, and the script
            // reports 3 arguments; Script.Name is the bare file name.
            m_host.RunScriptFile(Write("Echo.cs", EchoArgs), "x=1& &y=2&", false);
            Assert.Equal(new[] { "Echo.cs 3 1 2" }, m_app.Output);
        }

        [Fact]
        public void CompileErrorAndExceptionReachTheHost()
        {
            string broken = Write("Broken.cs", "public class EntryPoint { public void FromZaltaRen(ZaltaRen.IScriptableApp app) { undefinedCall(); } }");
            // A compile error throws ApplicationException and leaves exactly one error naming the
            // unknown identifier.
            Assert.Throws<ApplicationException>(() => m_host.RunScriptFile(broken, null, false));
            Assert.Contains("undefinedCall", m_app.Errors.Single());

            string thrower = Write("Throws.cs", "public class EntryPoint { public void FromZaltaRen(ZaltaRen.IScriptableApp app) { throw new System.InvalidOperationException(\"boom\"); } }");
            // Errors accumulates across runs within one test, so indexes 1, 2 and 3 follow the
            // order of the runs; a runtime exception may reach the caller as any exception type.
            Assert.ThrowsAny<Exception>(() => m_host.RunScriptFile(thrower, null, false));
            Assert.Contains("boom", m_app.Errors[1]);

            string noEntry = Write("NoEntry.cs", "public class EntryPoint { public void Main() { } }");
            Assert.Throws<ApplicationException>(() => m_host.RunScriptFile(noEntry, null, false));
            Assert.Contains("'FromZaltaRen', not found", m_app.Errors[2]);

            // Without a config, TreatWarningsAsErrors stays on and a warning fails the script.
            string warned = Write("Warn.cs", "public class EntryPoint { public void FromZaltaRen(ZaltaRen.IScriptableApp app) { int unused; app.OutputText(\"ran\"); } }");
            Assert.Throws<ApplicationException>(() => m_host.RunScriptFile(warned, null, false));
            // CS0168 is the warning for a variable declared but never used; Output stays empty
            // because the script never ran.
            Assert.Contains("CS0168", m_app.Errors[3]);
            Assert.Empty(m_app.Output);
        }

        [Fact]
        public void PrecompiledScriptRuns()
        {
            CompilerParameters cp = new CompilerParameters { OutputAssembly = Path.Combine(m_dir, "Precompiled.dll") };
            // Referencing the ScriptHost assembly lets EchoArgs's ZaltaRen types resolve, and the
            // run reports the DLL's file name as the script name.
            cp.ReferencedAssemblies.Add(typeof(ScriptHost).Assembly.Location);
            Assert.Empty(new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(cp, EchoArgs).Errors);

            m_host.RunScriptFile(cp.OutputAssembly, "x=dll", false);

            Assert.Equal(new[] { "Precompiled.dll 1 dll " }, m_app.Output);
        }

        [Fact]
        public void ScriptTextCompileOnlyDoesNotRun()
        {
            string text = "public class EntryPoint { public void FromZaltaRen(ZaltaRen.IScriptableApp app) { app.OutputText(\"ran\"); } }";
            // Passing true only compiles the text, so nothing prints until the same text runs with
            // false.
            m_host.RunScriptText(text, EngineType.CSharp, true, null, false);
            Assert.Empty(m_app.Output);
            m_host.RunScriptText(text, EngineType.CSharp, false, null, false);
            Assert.Equal(new[] { "ran" }, m_app.Output);
        }

        [Fact]
        public void WaitForInputStringReturnsTheTypedText()
        {
            // WaitForInputString does not return until answered, so a WinForms timer, whose Tick
            // fires on this thread while the prompt's message loop runs, fills in the text box and
            // clicks OK.
            Timer answer = new Timer { Interval = 100 };
            answer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    // Stopping first keeps later ticks from answering again; the first open form
                    // is taken as the prompt, with one TextBox and an OK button.
                    answer.Stop();
                    form.Controls.OfType<TextBox>().Single().Text = "typed";
                    form.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                    return;
                }
            };
            answer.Start();

            Assert.Equal("typed", SfHelpers.WaitForInputString("Name?", "default"));
        }
    }
}
