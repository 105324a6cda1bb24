// Stand-in for the host's script runtime (Rhino.Runtime.Code): base of a script language whose scripts are
// TCode.
using System;
using System.Collections.Generic;
using Rhino.Runtime.Code.Storage;

namespace Rhino.Runtime.Code.Languages
{
  public abstract partial class Language<TCode> : ILanguage where TCode : Code
  {
    public abstract LanguageIdentity Id { get; }
    public abstract IRuntime Runtime { get; }
    public abstract ISupport Support { get; }
    public abstract IEnumerable<IStorageFilter> StorageFilters { get; }
    public virtual LanguageCapabilities Capabilities { get; } = LanguageCapabilities.ExecutableText;

    public LanguageStatus Status { get; } = new LanguageStatus();

    public virtual LanguageLibrary CreateLibrary(Uri uri) => throw new NotSupportedException($"{Id?.Name} has no libraries");
    public virtual LanguageSourceLibrary CreateLibrary(string name) => throw new NotSupportedException($"{Id?.Name} has no libraries");
  }
}
