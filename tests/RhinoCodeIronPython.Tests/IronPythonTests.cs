using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Scripting;
using Rhino.Runtime.Code;
using Rhino.Runtime.Code.Diagnostics;
using Rhino.Runtime.Code.Execution;
using Rhino.Runtime.Code.Languages;
using Rhino.Runtime.Code.Languages.IronPython2;
using Rhino.Runtime.Code.Languages.IronPython2.Host;
using Xunit;

namespace RhinoCodeIronPython.Tests
{
  // One IronPython language for all tests (as in the host), deployed into a fresh folder.
  [CollectionDefinition("ironpython", DisableParallelization = true)]
  public class IronPythonCollection { }

  [Collection("ironpython")]
  public class IronPythonTests
  {
    static readonly string s_dir = Path.Combine(Path.GetTempPath(), "rhinocode-ipy-tests-" + Guid.NewGuid().ToString("N"));

    static IronPythonTests() => RhinoCode.Directory = s_dir;

    static IronPython2 Language => IronPythonHost.Language;

    static IronPythonCode Create(string text) => (IronPythonCode)Language.CreateCode(text);

    /// <summary>Runs code with input x and returns its output y.</summary>
    static object RunWithX(IronPythonCode code, object x)
    {
      code.Inputs.Add("x");
      code.Outputs.Add("y");
      var context = new RunContext();
      context.Inputs["x"] = x;
      code.Run(context);
      return context.Outputs["y"];
    }

    sealed class Recorder : IExecTracer
    {
      public List<ExecFrame> Frames { get; } = new List<ExecFrame>();
      public bool CanTrace => true;
      public void Trace(ExecFrame frame) => Frames.Add(frame);
    }

    [Fact]
    public void ScriptWithInputsAndOutputsRuns()
    {
      var y = RunWithX(Create("y = x * 2 + 0.5\nprint('y is', y)\n"), 21);

      Assert.Equal(42.5, y);
      Assert.True(Language.Status.IsReady);
      Assert.True(Directory.Exists(Path.Combine(s_dir, Language.RuntimeId, "Lib", "site-packages")));
    }

    [Fact]
    public void SyntaxErrorIsReportedWithItsLine()
    {
      var code = Create("x = 1\ny = = x\nz = 3\n");

      var e = Assert.Throws<ExecuteException>(() => code.Run(new RunContext()));

      var compile = Assert.IsType<CompileException>(e.InnerException);
      Assert.Equal("IPYC01", compile.Diagnosis.Single().Id);
      Assert.Equal(2, Assert.IsType<SyntaxErrorException>(compile.InnerException).Line);
    }

    [Fact]
    public void RuntimeErrorIsReportedAtItsLine()
    {
      var code = Create("a = 1\nb = a + 2\nraise ValueError('bad ' + str(b))\n");

      var e = Assert.Throws<ExecuteException>(() => code.Run(new RunContext()));

      Assert.Equal("bad 3", e.Message);
      Assert.Equal(3, e.Position.LineNumber);
    }

    [Fact]
    public void TracingReportsLinesAndVariables()
    {
      var code = Create("a = 1\nb = a + 1\nc = b * 2\n");
      var tracer = new Recorder();

      code.Run(new RunContext { BuildKind = BuildKind.Debug, Tracer = tracer });

      var lines = tracer.Frames.Where(f => f.Event == ExecEvent.Line).ToArray();
      Assert.Contains(lines, f => f.Reference.Position.LineNumber == 2);
      var third = lines.Single(f => f.Reference.Position.LineNumber == 3);
      var variables = third.Variables.Where(v => v.Kind == ExecVariableKind.GlobalEntry).ToDictionary(v => v.Name, v => v.Value);
      Assert.Equal(1, variables["a"]);
      Assert.Equal(2, variables["b"]);
      Assert.DoesNotContain(variables.Keys, k => k.StartsWith("__ironpy_"));
    }

    [Fact]
    public void EditorDiagnosesAndCompletesModuleMembers()
    {
      var server = (IronPythonLanguageServer)Language.Support;

      var diagnostics = server.Diagnose(new SupportRequest(), Create("x = 1\nif x\n  y = 2\n"), new DiagnoseOptions()).ToArray();
      Assert.Contains(diagnostics, d => d.Severity == DiagnosticSeverity.Error && d.Reference.Position.LineNumber == 2);

      var text = "import math\nmath.";
      var completions = server.Complete(new SupportRequest(), Create(text), text.Length, new CompleteOptions());
      Assert.Contains(completions, c => c.Text == "floor");
    }

    [Fact]
    public void LibraryModuleCompilesAndImports()
    {
      var folder = Directory.CreateDirectory(Path.Combine(s_dir, "src-" + Guid.NewGuid().ToString("N"))).FullName;
      var module = Path.Combine(folder, "shapes.py");
      File.WriteAllText(module, "def double(v):\n  return v * 2\n");
      var code = Create("import shapes\ny = shapes.double(x)\n");
      code.Libraries.Add((ILanguageLibrary)Language.CreateLibrary(new Uri(module)));

      Assert.Equal(8, RunWithX(code, 4));
    }

    [Fact]
    public void ListInputsBecomePythonListsWithTheirItems()
    {
      var marshalled = ((IronPythonRuntime)Language.Runtime).Marsh(ConvertDirection.In, new List<int> { 1, 2 });

      Assert.Equal(new object[] { 1, 2 }, Assert.IsType<IronPython.Runtime.PythonList>(marshalled));
    }

    [Fact]
    public void HostRunScriptRunsPythonFiles()
    {
      var script = Path.Combine(s_dir, "hello.py");
      var output = Path.Combine(s_dir, "hello.txt");
      File.WriteAllText(script, $"from System.IO import File\nFile.WriteAllText(r'{output}', 'hello from ' + __file__)\n");
      IronPythonHost.Register();

      RhinoCode.RunScript(new Uri(script), new RunContext());

      Assert.Equal("hello from " + script, File.ReadAllText(output));
    }
  }
}
