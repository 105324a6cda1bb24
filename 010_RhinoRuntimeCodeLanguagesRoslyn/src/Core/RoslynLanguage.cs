/*
 * Base for Roslyn languages: it builds the identity and runtime, then starts the language either
 * at once or after asking the user. The language starts at once when .NET Framework 4.8 reference
 * assemblies are present; otherwise a yes/no wait is raised. Start makes sure the reference
 * assembly package is installed, taking it from NuGet when online or from a package embedded in
 * this assembly when offline. It then initialises the runtime and creates the language server,
 * reporting each step's progress. Support stays null until the server exists. Any failure ends
 * initialisation with an error code of the prefix plus "001"; declining the prompt ends it with
 * the prefix plus "002".
 */
using Rhino.Runtime.Code.Languages.Roslyn;

using Rhino.Runtime.Code.Languages.Roslyn.Core;
using Rhino.Runtime.Code.Execution;
using Rhino.Runtime.Code.Executors;
using Rhino.Runtime.Code.Storage;
using System;
using Rhino.Runtime.Code.Execution.Roslyn;
using Rhino.Runtime.Code.Text;
using Rhino.Runtime.Code.Environments;
using Rhino.Runtime.Code.Text.Nodes;

namespace Rhino.Runtime.Code.Languages.Roslyn.Core
{
  public abstract class RoslynLanguage<TCode, TLangVersion> : Language<TCode>
    where TCode : RoslynCode<TLangVersion>
  {
    /// <summary>
    /// Prefix for initialisation error codes, such as "VB" giving "VB001" or "VB002".
    /// </summary>
    protected readonly string m_errPrefix;
    protected RoslynLanguageRuntime m_runtime;
    protected ISupport m_server;

    public LanguageIdentity LanguageId { get; }

    public sealed override LanguageIdentity Id => LanguageId;

    public sealed override IRuntime Runtime => m_runtime;

    public sealed override ISupport Support => m_server;

    protected RoslynLanguage(string name, string taxonomy, Version version, string errorPrefix)
    {
      m_errPrefix = errorPrefix;

      LanguageId = new LanguageIdentity(name, taxonomy, version);
      m_runtime = new RoslynLanguageRuntime();

      if (NuGetEnvirons.HasReferenceAssemblies(4, 8)) // .NET 4.8
      {
        Start();
      }
      else
      {
        // Start runs only if the user answers yes; a no ends initialisation as cancelled.
        Status.BeginWait(new WaitYesNo("Initialize " + LanguageId.Name + " Runtime?", yes =>
          {
            if (yes)
              Start();
            else
              Status.EndInit("Cancelled Initializing " + LanguageId.Name, new RuntimeInitCancelledError(m_errPrefix + "002", Id));
          }, 0f));
      }
    }

    protected abstract RoslynLanguageServer<TCode, TLangVersion> CreateLanguageServer();

    private void Start()
    {
      try
      {
        Status.BeginStep("Installing .NET Framework Reference Assemblies v4.8", .25f);
        var ps = new PackageSpec("Microsoft.NETFramework.ReferenceAssemblies.net48");
        // Installation is skipped when the user's NuGet environment already contains the package.
        if (!NuGetEnvirons.User.Contains(ps))
        {
          if (!CheckInternetAccess())
          {
            // Without internet access, the package is extracted from a resource embedded in this
            // assembly; a failed extraction throws into the catch below.
            var result = new RuntimePackage("Microsoft.NETFramework.ReferenceAssemblies.net48", typeof(RoslynLanguage<,>).Assembly, "microsoft.netframework.referenceassemblies.net48.1.0.3.nupkg").Extract();
            if (result.Failure)
              throw new Exception("Error extracting microsoft.netframework.referenceassemblies.net48.1.0.3.nupkg");

            RhinoCode.Logger.Info("Installing microsoft.netframework.referenceassemblies.net48.1.0.3.nupkg");
            NuGetEnvirons.User.AddPackage(result.Value);
          }
          else
          {
            RhinoCode.Logger.Info("Installing Microsoft.NETFramework.ReferenceAssemblies.net48");
            NuGetEnvirons.User.AddPackage(ps);
          }
        }

        Status.BeginStep("Initializing " + LanguageId.Name + " Runtime", .50f);
        m_runtime.InitRuntime();

        Status.BeginStep("Starting " + LanguageId.Name + " Language Server", .75f);
        m_server = CreateLanguageServer();

        Status.EndInit();
      }
      catch (Exception e)
      {
        Status.EndInit("Error Initializing " + LanguageId.Name, new RuntimeInitError(m_errPrefix + "001", Id, e));
        RhinoCode.Logger.Error("Error Initializing " + LanguageId.Name + " | " + e.Message + "\n" + e.StackTrace);
      }
    }

    private bool CheckInternetAccess()
    {
      // Check if we can access the internet and google is up
      return RhinoCode.CanAccessInternet && RhinoCode.IsWebConnected("https://www.google.com");
    }
  }
}
