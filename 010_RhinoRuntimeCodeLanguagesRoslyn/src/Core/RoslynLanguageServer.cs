/*
 * Adapts the generic language-support API to Roslyn-backed code by casting each TCode to
 * IRoslynLanguageSource and forwarding every request to that code object. The code object does the
 * work for diagnostics, hovers, completions and signatures. The server itself holds only the
 * capability set, which lists diagnostics, completion and hover. BeginSupport and EndSupport
 * forward to the matching pair on the code. A code that does not implement the interface makes the
 * cast throw InvalidCastException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Rhino.Runtime.Code.Diagnostics;
using Rhino.Runtime.Code.Languages;

namespace Rhino.Runtime.Code.Languages.Roslyn.Core
{
    /// <summary>
    /// Provides Roslyn support for a <see cref="Code"/>.
    /// </summary>
    /// <typeparam name="TCode">Type of the code.</typeparam>
    /// <typeparam name="TLangVersion">The type of language version.</typeparam>
    public abstract class RoslynLanguageServer<TCode, TLangVersion> : LanguageSupport<TCode> where TCode : RoslynCode<TLangVersion>
    {
        /// <summary>
        /// The capabilities
        /// </summary>
        protected readonly SupportCapabilities m_capabilities
            = SupportCapabilities.Diagnostics
            + SupportCapabilities.Completion
            + SupportCapabilities.Hover;

        /// <inheritdoc />
        public override SupportCapabilities Capabilities
            => m_capabilities;

        /// <inheritdoc />
        public override void BeginSupport(TCode code)
            => ((IRoslynLanguageSource)code).BeginSupport();

        /// <inheritdoc />
        public override void EndSupport(TCode code)
            => ((IRoslynLanguageSource)code).EndSupport();

        /// <inheritdoc />
        public override IEnumerable<Diagnostic> Diagnose(SupportRequest request, TCode code, DiagnoseOptions options)
        {
            // The filter is built from the options once per call, so every diagnostic in this
            // result is judged by the same severity rules.
            var diagFilter = new DiagnosticSeverityFilter(options);

            // GetDiagnostics runs immediately, but the Where filter is deferred until the caller
            // enumerates. Diagnostics whose severity the filter rejects are dropped.
            return ((IRoslynLanguageSource)code).GetDiagnostics().Where(d => diagFilter.Matches(d));
        }

        /// <inheritdoc />
        public override IEnumerable<HoverInfo> Hover(SupportRequest request, TCode code, int position, HoverOptions options)
            => ((IRoslynLanguageSource)code).GetHovers(request, position, options);

        /// <inheritdoc />
        public override IEnumerable<CompletionInfo> Complete(SupportRequest request, TCode code, int position, CompleteOptions options)
            => ((IRoslynLanguageSource)code).GetCompletions(request, position, options);

        /// <inheritdoc />
        public override IEnumerable<SignatureInfo> CompleteSignature(SupportRequest request, TCode code, int position, CompleteSignatureOptions options)
            => ((IRoslynLanguageSource)code).GetSignatures(request, position, options);
    }
}
