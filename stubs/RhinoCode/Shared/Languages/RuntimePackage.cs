// Stand-in for the host's script runtime (Rhino.Runtime.Code): a package a language ships inside its assembly
// as an embedded zip resource, deployed by extracting it.
using System;
using System.IO.Compression;
using System.Reflection;

namespace Rhino.Runtime.Code.Languages
{
  public partial class RuntimePackage
  {
    public string Id { get; }
    public Assembly Assembly { get; }
    public string ResourceName { get; }

    /// <summary>The resource name, which carries the package version.</summary>
    public string Version => ResourceName;

    public RuntimePackage(string id, Assembly assembly, string resourceName)
    {
      Id = id;
      Assembly = assembly;
      ResourceName = resourceName;
    }

    public partial class ExtractResult
    {
      public bool Failure { get; }
      public string Message { get; }

      public ExtractResult(bool failure, string message)
      {
        Failure = failure;
        Message = message;
      }

      public override string ToString() => Message;
    }

    /// <summary>Extracts the zip resource (&lt;assembly name&gt;.&lt;resource name&gt;) into the folder.</summary>
    public ExtractResult ExtractZipTo(string path, bool overwrite)
    {
      var name = $"{Assembly.GetName().Name}.{ResourceName}";
      using (var stream = Assembly.GetManifestResourceStream(name))
      {
        if (stream is null)
          return new ExtractResult(true, $"Resource \"{name}\" is not in {Assembly.GetName().Name}");
        try
        {
          ZipFile.ExtractToDirectory(stream, path, overwrite);
          return new ExtractResult(false, $"Extracted \"{name}\" to {path}");
        }
        catch (Exception e)
        {
          return new ExtractResult(true, $"Error extracting \"{name}\" | {e.Message}");
        }
      }
    }
  }
}
