/*
 * Turns the errors and warnings that the DLR hosting layer reports while compiling a script into a
 * list of Diagnostic values that all point into one document URI. An instance is handed to the
 * engine as its ErrorListener, and ErrorReported adds an entry for each report. Once compilation
 * is done, callers enumerate the collected diagnostics.
 */
using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;
using Rhino.Runtime.Code.Diagnostics;
using Rhino.Runtime.Code.Execution;
using Rhino.Runtime.Code.Text;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Rhino.Runtime.Code.Languages.IronPython2.Diagnostics
{
    internal class DiagnosticsCollector : ErrorListener, IEnumerable<Diagnostic>
    {
        public const string COMPILE_ERROR_ID = "IPYC01";

        private readonly List<Diagnostic> _diags = new List<Diagnostic>();
        /// <summary>
        /// Every diagnostic this collector produces references this same URI, whichever
        /// ScriptSource reported it.
        /// </summary>
        private readonly Uri _uri;

        public DiagnosticsCollector(Uri uri)
        {
            _uri = uri;
        }

        public override void ErrorReported(ScriptSource source, string message, SourceSpan span, int errorCode, Severity severity)
        {
            Diagnostic diag = null;
            // Only the start of the span is kept, so a diagnostic marks a single position and not
            // the whole range.
            TextPosition pos = new TextPosition(span.Start.Line, span.Start.Column);

            // Error and FatalError both map to an error diagnostic, so fatal and non-fatal
            // failures look the same to consumers; the numeric error code becomes the diagnostic
            // ID as text.
            switch (severity)
            {
                case Severity.Error:
                case Severity.FatalError:
                    diag = new Diagnostic(
                      errorCode.ToString(),
                      DiagnosticSeverity.Error,
                      message,
                      new CodeReference(_uri, pos));
                    break;
                case Severity.Warning:
                    diag = new Diagnostic(
                      errorCode.ToString(),
                      DiagnosticSeverity.Warning,
                      message,
                      new CodeReference(_uri, pos));
                    break;
                case Severity.Ignore:
                default:
                    break;
            }

            // Ignore and any unrecognised severity leave diag null, so those reports are dropped
            // without being recorded.
            if (diag is null)
                return;

            _diags.Add(diag);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<Diagnostic> GetEnumerator()
        {
            return _diags.GetEnumerator();
        }
    }
}
