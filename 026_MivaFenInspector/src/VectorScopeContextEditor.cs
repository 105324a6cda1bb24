/*
 * Holds a single reference to a CommandEditorContextEditor, with no behavior of its own.
 */
namespace MivaFen.Inspector
{

    internal class VectorScopeContextEditor
    {

        public CommandEditorContextEditor @lineAvailable;
    }
}
