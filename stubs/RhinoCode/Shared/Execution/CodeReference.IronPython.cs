// Stand-in for the host's script runtime (Rhino.Runtime.Code): a script position by line and column, as the
// IronPython part (009) makes it.
using System;
using Rhino.Runtime.Code.Text;

namespace Rhino.Runtime.Code.Execution
{
  public partial class CodeReference
  {
    public CodeReference(Uri uri, int lineNumber, int columnNumber) : this(uri, new TextPosition(lineNumber, columnNumber)) { }
  }
}
