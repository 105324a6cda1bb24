/*
 * Constructing it reports one fixed DiskListContextEditor code to the supplied info object; it
 * keeps no state of its own.
 */
namespace MivaFen.Inspector
{
    internal class EditorContextContextEditor : PageAttributeContextEditor
    {
        public EditorContextContextEditor(ProcessStackContextEditor info)
        {
            info.activeManager((DiskListContextEditor)PaneManagerContextEditor.SaveLine(2930348));
        }
    }
}
