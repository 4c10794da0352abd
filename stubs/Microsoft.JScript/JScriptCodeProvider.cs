// A plain stand-in for the JScript .NET code provider of the Windows .NET Framework, which Mono does
// not ship. It lets ScriptHost's JScript path run up to the compiler, which then reports that the
// JScript compiler is not available here. The real one comes with the .NET Framework on Windows.
using System.CodeDom.Compiler;
using System.Reflection;

[assembly: AssemblyVersion("10.0.0.0")]

namespace Microsoft.JScript
{
    public class JScriptCodeProvider : CodeDomProvider
    {
        public override string FileExtension { get { return "js"; } }

        [System.Obsolete]
        public override ICodeGenerator CreateGenerator() { return null; }

        [System.Obsolete]
        public override ICodeCompiler CreateCompiler() { return new Compiler(); }

        private class Compiler : ICodeCompiler
        {
            private static CompilerResults NotAvailable(CompilerParameters options)
            {
                CompilerResults results = new CompilerResults(options.TempFiles);
                results.Errors.Add(new CompilerError("", 0, 0, "JS0000",
                    "The JScript .NET compiler is not available on this machine; it comes with the .NET Framework on Windows."));
                return results;
            }

            public CompilerResults CompileAssemblyFromDom(CompilerParameters options, System.CodeDom.CodeCompileUnit compilationUnit) { return NotAvailable(options); }
            public CompilerResults CompileAssemblyFromDomBatch(CompilerParameters options, System.CodeDom.CodeCompileUnit[] compilationUnits) { return NotAvailable(options); }
            public CompilerResults CompileAssemblyFromFile(CompilerParameters options, string fileName) { return NotAvailable(options); }
            public CompilerResults CompileAssemblyFromFileBatch(CompilerParameters options, string[] fileNames) { return NotAvailable(options); }
            public CompilerResults CompileAssemblyFromSource(CompilerParameters options, string source) { return NotAvailable(options); }
            public CompilerResults CompileAssemblyFromSourceBatch(CompilerParameters options, string[] sources) { return NotAvailable(options); }
        }
    }
}
