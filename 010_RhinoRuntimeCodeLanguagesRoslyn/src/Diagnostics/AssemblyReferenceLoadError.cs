/*
 * Reports, as error diagnostic RSLYN002, that the assembly at the given path failed to load.
 */
using Rhino.Runtime.Code.Diagnostics;
using Rhino.Runtime.Code.Text;
using System;

namespace Rhino.Runtime.Code.Languages.Roslyn.Diagnostics
{
    class AssemblyReferenceLoadError : Diagnostic
    { 
        /// <summary>
        /// The reference points at the start of the source text, not at a particular line.
        /// </summary>
        public AssemblyReferenceLoadError(Uri uri, string assemblyPath) : base("RSLYN002", DiagnosticSeverity.Error, $"Error loading assembly at {assemblyPath}", new Execution.CodeReference(uri, TextPosition.Start))
        {
        } 
    }
}
