/*
 * Declares a contract for C# editor assistance. Assembly references are added or removed by name,
 * and completions, signatures and hovers are computed as tasks for a source string at a character
 * position.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Rhino.Runtime.Code.Languages;

namespace Rhino.Runtime.Code.Languages.Roslyn
{
    public interface ICSharpCompletionProvider
    {
        System.Boolean AddAssembly(System.String name);
        System.Boolean RemoveAssembly(System.String name);
        System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<Rhino.Runtime.Code.Languages.CompletionInfo>> GetCompletionItemsAsync(System.String code, System.Int32 position, System.Boolean includeSnippets);
        /// <summary>
        /// Unlike its siblings, this method has no Async suffix, but it still returns a Task that
        /// callers await.
        /// </summary>
        System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<Rhino.Runtime.Code.Languages.SignatureInfo>> GetSignatureItems(System.String code, System.Int32 position);
        System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<Rhino.Runtime.Code.Languages.HoverInfo>> GetHoverInfosAsync(System.String code, System.Int32 position);
    }
}
