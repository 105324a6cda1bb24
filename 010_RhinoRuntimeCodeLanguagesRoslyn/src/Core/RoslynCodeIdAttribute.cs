/*
 * Assembly-level attribute that stamps a compiled script assembly with a single Guid id.
 */
using System;

namespace Rhino.Runtime.Code.Languages.Roslyn.Core
{
  /// <summary>
  /// Roslyn script code id attribute class
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
  public sealed class RoslynCodeIdAttribute : Attribute
  {
    public Guid Id { get; }

    public RoslynCodeIdAttribute(Guid id) { Id = id; }
    /// <summary>
    /// A string that is not a valid Guid throws FormatException from the Guid constructor.
    /// </summary>
    public RoslynCodeIdAttribute(string guid) { Id = new Guid(guid); }
  }
}
