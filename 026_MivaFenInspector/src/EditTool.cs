namespace MivaFen.Inspector
{
    /// <summary>
    /// The tool of the two edit modes of the page view (XpiExplore.PointerTool's mode switch:
    /// editing annotations, or with the flag set editing form fields; the viewer's interaction modes
    /// EditAnnotations and EditFormFields). No copy of the viewer holds this tool (the WPF viewer
    /// names its counterpart but does not declare it either), so it takes the modes' place without
    /// the selecting, moving and resizing: the mouse and key handlers are the base tool's.
    /// </summary>
    internal class EditTool : PointerTool
    {
        internal EditTool(DiskScope owner, bool formFields)
            : base(owner)
        {
        }
    }
}
