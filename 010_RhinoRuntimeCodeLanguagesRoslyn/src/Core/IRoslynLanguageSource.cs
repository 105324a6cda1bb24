using System.Collections.Generic;

using Rhino.Runtime.Code.Diagnostics;
using Rhino.Runtime.Code.Languages;

namespace Rhino.Runtime.Code.Languages.Roslyn.Core
{
    /// <summary>
    /// Represents a code that has language support for Roslyn.
    /// </summary>
    internal interface IRoslynLanguageSource
    {
        /// <summary>
        /// Begins the support.
        /// </summary>
        void BeginSupport();

        /// <summary>
        /// Ends the support.
        /// </summary>
        void EndSupport();

        /// <summary>
        /// Gets the diagnostics.
        /// </summary>
        /// <returns>System.Collections.Generic.IEnumerable&lt;Rhino.Runtime.Code.Diagnostics.Diagnostic&gt;.</returns>
        IEnumerable<Diagnostic> GetDiagnostics();

        /// <summary>
        /// Gets the hovers.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="position">The position.</param>
        /// <param name="options">The options.</param>
        /// <returns>System.Collections.Generic.IEnumerable&lt;Rhino.Runtime.Code.Languages.HoverInfo&gt;.</returns>
        IEnumerable<HoverInfo> GetHovers(SupportRequest request, int position, HoverOptions options);

        /// <summary>
        /// Gets the completions.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="position">The position.</param>
        /// <param name="options">The options.</param>
        /// <returns>System.Collections.Generic.IEnumerable&lt;Rhino.Runtime.Code.Languages.CompletionInfo&gt;.</returns>
        IEnumerable<CompletionInfo> GetCompletions(SupportRequest request, int position, CompleteOptions options);

        /// <summary>
        /// Gets signatures.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="position">The position.</param>
        /// <param name="options">The options.</param>
        /// <returns>System.Collections.Generic.IEnumerable&lt;Rhino.Runtime.Code.Languages.SignatureInfo&gt;.</returns>
        IEnumerable<SignatureInfo> GetSignatures(SupportRequest request, int position, CompleteSignatureOptions options);
    }
}
