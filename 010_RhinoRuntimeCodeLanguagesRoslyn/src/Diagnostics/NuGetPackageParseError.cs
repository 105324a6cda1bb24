/*
 * Reports, as error NUGET001, a NuGet package spec that failed to parse, located at the given
 * line.
 */
using Rhino.Runtime.Code.Diagnostics;
using Rhino.Runtime.Code.Text;
using System;

namespace Rhino.Runtime.Code.Languages.Roslyn.Diagnostics
{
    class NuGetPackageParseError : Diagnostic
    { 
        /// <summary>
        /// Only the exception's Message goes into the text, after a pipe separator.
        /// </summary>
        public NuGetPackageParseError(Uri uri, Exception exception, int lineNo) : base("NUGET001", DiagnosticSeverity.Error, $"Error parsing nuget package spec | {exception.Message}", new Execution.CodeReference(uri, lineNo))
        {
        }
         
    }
}
