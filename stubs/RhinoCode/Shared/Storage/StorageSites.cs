// Stand-in for the host's script runtime (Rhino.Runtime.Code): where scripts are stored. The stand-in host has
// one site, the file system.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Rhino.Runtime.Code.Execution;
using Rhino.Runtime.Code.Languages;
using Rhino.Runtime.Code.Text;

namespace Rhino.Runtime.Code.Storage
{
  public partial interface IStorageSite
  {
    /// <summary>The scripts at uri (a file) in the given language; null when there are none.</summary>
    IStorageSiteLibrary Query(Uri uri, LanguageSpec languageSpec);
  }

  public partial class StorageSites
  {
    readonly IStorageSite m_files = new FileStorageSite();

    /// <summary>The sites that hold the uri.</summary>
    public IEnumerable<IStorageSite> OfUri(Uri uri)
    {
      if (uri is object && uri.IsAbsoluteUri && uri.IsFile)
        yield return m_files;
    }

    sealed class FileStorageSite : IStorageSite
    {
      public IStorageSiteLibrary Query(Uri uri, LanguageSpec languageSpec)
        => File.Exists(uri.LocalPath) ? new FileLibrary(new StoredCode(uri, languageSpec, File.ReadAllText(uri.LocalPath))) : null;
    }

    sealed class FileLibrary : IStorageSiteLibrary
    {
      readonly ICode[] m_codes;

      public FileLibrary(params ICode[] codes) => m_codes = codes;

      public IEnumerable<ICode> Codes => m_codes;
      public IEnumerable<ICode> GetCodes() => m_codes;
    }

    /// <summary>A stored script read as text, with no run of its own.</summary>
    sealed class StoredCode : ICode
    {
      public StoredCode(Uri uri, LanguageSpec languageSpec, string text)
      {
        Uri = uri;
        LanguageSpec = languageSpec;
        Text = new TextContainer(null);
        Text.Set(text);
      }

      public Guid Id { get; } = Guid.NewGuid();
      public Uri Uri { get; }
      public LanguageSpec LanguageSpec { get; }
      public TextContainer Text { get; }
      public CodeParams Inputs { get; } = new CodeParams();
      public CodeParams Outputs { get; } = new CodeParams();
      public Environments.IEnviron Environ => null;
    }
  }
}
