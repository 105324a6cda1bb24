/*
 * Reports, as error NUGET002, a referenced NuGet package that is not yet installed. The two
 * constructors share the code and message and differ only in where the diagnostic points.
 */
using Rhino.Runtime.Code.Diagnostics;
using Rhino.Runtime.Code.Text;
using System;

namespace Rhino.Runtime.Code.Languages.Roslyn.Diagnostics
{
    class NuGetPackageNotInstalledError : Diagnostic
    { 
        /// <summary>
        /// Without a line number, the reference falls back to the start of the source text.
        /// </summary>
        public NuGetPackageNotInstalledError(Uri uri, Environments.PackageSpec pkgSpec) : base("NUGET002", DiagnosticSeverity.Error, $"Error referencing {pkgSpec}. Package not yet installed.", new Execution.CodeReference(uri, TextPosition.Start))
        {
        }

        /// <summary>
        /// Same as above, but the reference points at the given line.
        /// </summary>
        public NuGetPackageNotInstalledError(Uri uri, Environments.PackageSpec pkgSpec, int line) : base("NUGET002", DiagnosticSeverity.Error, $"Error referencing {pkgSpec}. Package not yet installed.", new Execution.CodeReference(uri, line))
        {
        } 
    }
}
