// Stand-in for the host's script runtime (Rhino.Runtime.Code): a script was given (another) place it is stored.
using System;

namespace Rhino.Runtime.Code.Storage
{
  public partial class CodeStorageSetEventArgs : EventArgs
  {
    public Uri Uri { get; }

    public CodeStorageSetEventArgs(Uri uri) => Uri = uri;
  }
}
