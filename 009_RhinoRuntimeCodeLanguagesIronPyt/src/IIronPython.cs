using System;

namespace Rhino.Runtime.Code.Languages.IronPython2
{
    /// <summary>
    /// Represents an IronPython 2.7 programming language.
    /// </summary>
    public interface IIronPython : ILanguage, IEquatable<ILanguage>
    {
        /// <summary>
        /// Gets the runtime ID.
        /// </summary>
        string RuntimeId { get; }
    }
}
