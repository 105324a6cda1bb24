// Stand-in for the host's script runtime (Rhino.Runtime.Code): the text of a script with its transformers,
// the specs its header lines give and the sources it references.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Runtime.Code.Environments;
using Rhino.Runtime.Code.Execution;
using Rhino.Runtime.Code.Languages;

namespace Rhino.Runtime.Code.Text
{
  public partial class TextContainer
  {
    readonly Code m_code;
    string m_text = string.Empty;

    public TextContainer(Code code) => m_code = code;

    public bool IsReadOnly { get; set; }

    public TransformerStack Transformers { get; } = new TransformerStack();

    public CodeTransformOptions TransformOptions { get; } = new CodeTransformOptions();

    /// <summary>The sources the script's own reference lines name (e.g. a C# "// load" line).</summary>
    public IEnumerable<SourceCode> References => m_code?.GetReferencedSourcesOfText() ?? Enumerable.Empty<SourceCode>();

    public void Set(string text)
    {
      if (IsReadOnly)
        throw new InvalidOperationException("Script text is read-only");
      m_text = text ?? string.Empty;
    }

    public string GetLineEnding() => m_text.Contains("\r\n") ? "\r\n" : "\n";

    public ExecSpecs GetExecSpecs() => new ExecSpecs(m_text);

    public PackageSpecs GetPackageSpecs() => new PackageSpecs(m_text);

    /// <summary>Runs the editor support transformers over the text and the caret position.</summary>
    public bool TryGetTransformed(int position, SupportOptions options, out string text, out int xposition)
    {
      text = m_text;
      xposition = position;
      bool any = false;
      foreach (var transformer in Transformers.Support)
      {
        if (transformer.Transform(text, xposition, out var xtext, out var xpos))
        {
          text = xtext;
          xposition = xpos;
          any = true;
        }
      }

      return any;
    }

    public override string ToString() => m_text;

    public static implicit operator string(TextContainer container) => container?.m_text;
  }
}
