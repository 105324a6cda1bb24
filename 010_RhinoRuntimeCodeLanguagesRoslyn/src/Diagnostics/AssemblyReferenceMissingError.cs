/*
 * Reports, as error RSLYN001, an assembly reference that is neither loaded nor given a location or
 * provider.
 */
using Rhino.Runtime.Code.Diagnostics;
using Rhino.Runtime.Code.Text;
using System;

namespace Rhino.Runtime.Code.Languages.Roslyn.Diagnostics
{
    class AssemblyReferenceMissingError : Diagnostic
    { 
        /// <summary>
        /// The message names the spec's Id, and the reference points at the line number stored in
        /// that spec.
        /// </summary>
        public AssemblyReferenceMissingError(Uri uri, Environments.AssemblySpecEntry assemblySpec) : base("RSLYN001", DiagnosticSeverity.Error, $"Error referencing assembly {assemblySpec.Id}. Assembly not loaded and location or provider is not specified", new Execution.CodeReference(uri, assemblySpec.LineNumber))
        {
        } 
    }
}
