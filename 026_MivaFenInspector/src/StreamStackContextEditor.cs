namespace MivaFen.Inspector
{
    internal class StreamStackContextEditor : ToolboxStreamContextEditor
    {
        /// <summary>
        /// Construction alone reports the fixed message code through info; the object carries no
        /// state of its own.
        /// </summary>
        public StreamStackContextEditor(TextFileDesignerContextEditor info)
        {
            info.activeManager((DiskListContextEditor)PaneManagerContextEditor.SaveLine(2930352));
        }
    }
}
