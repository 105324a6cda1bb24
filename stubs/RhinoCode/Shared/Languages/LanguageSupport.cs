// Stand-in for the host's script runtime (Rhino.Runtime.Code): base of a language's editor support for scripts
// of type TCode; the editor calls it while a script is open (between BeginSupport and EndSupport).
using System.Collections.Generic;
using Rhino.Runtime.Code.Diagnostics;

namespace Rhino.Runtime.Code.Languages
{
  public abstract partial class LanguageSupport<TCode> : ISupport where TCode : Code
  {
    public abstract SupportCapabilities Capabilities { get; }

    public virtual LanguageSyntax Syntax { get; } = new LanguageSyntax(new string[0]);

    public abstract void BeginSupport(TCode code);
    public abstract void EndSupport(TCode code);

    public abstract IEnumerable<Diagnostic> Diagnose(SupportRequest request, TCode code, DiagnoseOptions options);
    public abstract IEnumerable<HoverInfo> Hover(SupportRequest request, TCode code, int position, HoverOptions options);
    public abstract IEnumerable<CompletionInfo> Complete(SupportRequest request, TCode code, int position, CompleteOptions options);
    public abstract IEnumerable<SignatureInfo> CompleteSignature(SupportRequest request, TCode code, int position, CompleteSignatureOptions options);
  }
}
