// Stand-in for the host program of the script runtime (a CAD program that can't be had here): it starts the
// remote pipe server of part 006, raises the platform's idle event so queued scripts run, and runs a script
// through RhinoCode.RunScript, which prints its path and language. Scripts run in the language registered for
// their extension in RhinoCode.Languages: part 009's IronPython for .py, part 010's C# and VB for .cs and .vb.
using System;
using System.Threading;
using Rhino.Runtime.Code;
using Rhino.Runtime.Code.Platform;
using Rhino.Runtime.Code.Remote.Server;

namespace RhinoHost
{
  class HostPlatform : IPlatform
  {
    public PlatformIdentity Id { get; } = new PlatformIdentity(typeof(HostPlatform).Assembly.GetName().Version);
    public IPlatformDocument ActiveDocument => null;
    public event Action<IPlatform> Idle;

    public void RaiseIdle() => Idle?.Invoke(this);
  }

  static class Program
  {
    static void Main()
    {
      Rhino.Runtime.Code.Languages.IronPython2.Host.IronPythonHost.Register();
      Rhino.Runtime.Code.Languages.Roslyn.Host.RoslynHost.Register();

      var platform = new HostPlatform();
      new RCRPipeServer(platform, RhinoCode.Logger).Start();
      while (true)
      {
        platform.RaiseIdle();
        Thread.Sleep(100);
      }
    }
  }
}
