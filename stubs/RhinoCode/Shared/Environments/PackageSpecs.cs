// Stand-in for the host's script runtime (Rhino.Runtime.Code): the package specs a script's header lines
// name. The stand-in installs no packages: specs resolve to no extra references.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Runtime.Code.Diagnostics;
using Rhino.Runtime.Code.Execution;

namespace Rhino.Runtime.Code.Environments
{
  public partial class PackageSpecs
  {
    readonly string m_text;

    public PackageSpecs(string text) => m_text = text;

    public PackageSpecs Packages => this;

    public bool TryResolveReferences(ICode code, out IEnumerable<CompileReference> references, out Diagnosis diagnosis)
      => TryResolveReferences(code?.Environ, out references, out diagnosis, code?.Uri);

    public bool TryResolveReferences(IEnviron environ, out IEnumerable<CompileReference> references, out Diagnosis diagnosis, Uri uri)
    {
      references = Enumerable.Empty<CompileReference>();
      diagnosis = Diagnosis.Empty;
      return true;
    }
  }
}
