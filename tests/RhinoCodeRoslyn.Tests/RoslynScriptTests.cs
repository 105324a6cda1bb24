using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Rhino.Runtime.Code;
using Rhino.Runtime.Code.Execution;
using Rhino.Runtime.Code.Languages;
using Rhino.Runtime.Code.Languages.Roslyn.Host;
using Xunit;

namespace RhinoCodeRoslyn.Tests
{
  /// <summary>The runtime's folder, where the languages install the .NET Framework reference assemblies
  /// (shipped in part 010) when they start; removed after the tests.</summary>
  public sealed class RuntimeFolder : IDisposable
  {
    public RuntimeFolder() => RhinoCode.Directory = Path.Combine(Path.GetTempPath(), "rhinocode-roslyn-tests-" + Guid.NewGuid().ToString("N"));

    public void Dispose() => Directory.Delete(RhinoCode.Directory, true);
  }

  /// <summary>Part 010's C# and VB languages, as the (stand-in) host program derives and starts them.</summary>
  public class RoslynScriptTests : IClassFixture<RuntimeFolder>
  {

    static Code CreateCode(ILanguage language, string text, params Param[] outputs)
    {
      var code = language.CreateCode(text);
      code.Inputs.Add(new Param("x", typeof(int)));
      foreach (var output in outputs)
        code.Outputs.Add(output);
      return code;
    }

    [Fact]
    public void CSharpScriptRunsWithInputsAndOutputs()
    {
      var code = CreateCode(RoslynHost.CSharp, "z = x * 2;\n", new Param("z", typeof(int)));
      var context = new RunContext();
      context.Inputs["x"] = 21;

      code.Run(context);

      Assert.Equal(42, context.Outputs["z"]);
    }

    [Fact]
    public void VisualBasicScriptRunsWithInputsAndOutputs()
    {
      var code = RoslynHost.VisualBasic.CreateCode(
        "Public Class __RhinoCodeScript__\n" +
        "  Public Sub __RunScript__(code As Rhino.Runtime.Code.IThisCode, context As Rhino.Runtime.Code.Execution.RunContext)\n" +
        "    Dim x As Integer\n" +
        "    context.Inputs.TryGet(Of Integer)(\"x\", x)\n" +
        "    context.Outputs(\"z\") = x * 2\n" +
        "  End Sub\n" +
        "End Class\n");
      var context = new RunContext();
      context.Inputs["x"] = 21;

      code.Run(context);

      Assert.Equal(42, context.Outputs["z"]);
    }

    [Theory]
    [InlineData("cs", "int a = 1;\nint b = c + a;\n", "CS0103")]
    [InlineData("vb", "Public Class __RhinoCodeScript__\n  Public Sub __RunScript__()\n    Dim b As Integer = c + 1\n  End Sub\nEnd Class\n", "BC30451")]
    public void ScriptErrorReportsDiagnosticAtItsLine(string language, string text, string id)
    {
      var code = (language == "cs" ? (ILanguage)RoslynHost.CSharp : RoslynHost.VisualBasic).CreateCode(text);

      var e = Assert.Throws<ExecuteException>(() => code.Run(new RunContext()));

      var error = Assert.Single(((CompileException)e.InnerException).Diagnosis, d => d.Severity == Rhino.Runtime.Code.Diagnostics.DiagnosticSeverity.Error);
      Assert.Equal(id, error.Id);
      Assert.Equal(text.StartsWith("int") ? 2 : 3, e.Position.LineNumber);
    }

    sealed class Recorder : IExecTracer
    {
      public List<ExecFrame> Frames { get; } = new List<ExecFrame>();
      public bool CanTrace => true;
      public void Trace(ExecFrame frame) => Frames.Add(frame);
    }

    [Fact]
    public void TracedRunReportsLinesAndVariables()
    {
      var code = CreateCode(RoslynHost.CSharp, "int a = x;\nint b = a * 3;\nz = b;\n", new Param("z", typeof(int)));
      var recorder = new Recorder();
      var context = new RunContext { BuildKind = BuildKind.Debug, Tracer = recorder };
      context.Inputs["x"] = 2;

      code.Run(context);

      Assert.Equal(6, context.Outputs["z"]);
      var lines = recorder.Frames.Where(f => f.Event == ExecEvent.Line).Select(f => f.Reference.Position.LineNumber).ToArray();
      Assert.Equal(new[] { 1, 2, 3 }, lines);
      var last = recorder.Frames.Last(f => f.Event == ExecEvent.Line).Variables.ToDictionary(v => v.Name, v => v.Value);
      Assert.Equal(2, last["a"]);
      Assert.Equal(6, last["b"]);
    }

    [Fact]
    public void TracedRunCompilesNullReturnAndPatternWithElse()
    {
      var code = CreateCode(RoslynHost.CSharp, "string F() { return null; }\nobject o = x;\nif (o is int k && k > 0) { z = k; }\nelse { z = F() == null ? -1 : 0; }\n", new Param("z", typeof(int)));
      var context = new RunContext { BuildKind = BuildKind.Debug, Tracer = new Recorder() };
      context.Inputs["x"] = 5;

      code.Run(context);

      Assert.Equal(5, context.Outputs["z"]);
    }

    [Fact]
    public void ErrorAfterCommentedStatementAndClassReportsItsLine()
    {
      var code = RoslynHost.CSharp.CreateCode("int a = 1;\n// note\nint b = 2;\nclass Foo { }\nint d = c;\n");

      var e = Assert.Throws<ExecuteException>(() => code.Run(new RunContext()));

      Assert.Equal(5, e.Position.LineNumber);
    }

    [Fact]
    public void CompletionOffersMemberOfLocalObject()
    {
      var text = "class Point { public int Left; }\nvar p = new Point();\np.";
      var code = (CSharpScriptCode)RoslynHost.CSharp.CreateCode(text);
      var support = (LanguageSupport<CSharpScriptCode>)RoslynHost.CSharp.Support;

      support.BeginSupport(code);
      var completions = support.Complete(new SupportRequest(), code, text.Length, new CompleteOptions()).ToArray();
      support.EndSupport(code);

      Assert.Contains(completions, c => c.Text == "Left");
    }

    [Fact]
    public void LoadLineAddsReferencedSource()
    {
      var folder = Directory.CreateDirectory(Path.Combine(RhinoCode.Directory, "scripts")).FullName;
      File.WriteAllText(Path.Combine(folder, "helper.cs"), "static class Helper { public static int Twice(int v) => v * 2; }\n");
      var code = CreateCode(RoslynHost.CSharp, "// load \"helper.cs\"\nz = Helper.Twice(x);\n", new Param("z", typeof(int)));
      code.Uri = new Uri(Path.Combine(folder, "main.cs"));
      var context = new RunContext();
      context.Inputs["x"] = 21;

      code.Run(context);

      Assert.Equal(42, context.Outputs["z"]);
    }
  }
}
