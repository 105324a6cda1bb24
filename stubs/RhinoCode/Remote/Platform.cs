// Stand-in for the host's script runtime (Rhino.Runtime.Code): the platform (the program hosting the runtime)
// with its identity, active document and idle event, as the remote pipe server (part 006) reads them.
using System;

namespace Rhino.Runtime.Code.Platform
{
  public partial interface IPlatform
  {
    PlatformIdentity Id { get; }
    IPlatformDocument ActiveDocument { get; }

    /// <summary>Raised whenever the platform is idle.</summary>
    event Action<IPlatform> Idle;
  }

  public partial class PlatformIdentity
  {
    public Version Version { get; }

    public PlatformIdentity(Version version) => Version = version;
  }

  public partial interface IPlatformDocument
  {
    string Title { get; }
    string Location { get; }
    IPlatformViewport ActiveViewport { get; }
  }

  public partial interface IPlatformViewport
  {
    string Title { get; }
  }
}
