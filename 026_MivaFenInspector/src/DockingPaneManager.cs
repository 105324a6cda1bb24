namespace MivaFen.Inspector
{
    using System.Collections.Generic;
    using MivaFen.Graphics.Operators;

    /// <summary>
    /// Represents the parameters of the PDF content stream operator.
    /// </summary>
    public class DockingPaneManager : System.Collections.ObjectModel.ReadOnlyCollection<ToolboxDesigner>
    {
        internal DockingPaneManager(System.Collections.Generic.IList<ToolboxDesigner> list)
        : base(list)
        {
        }
    }
}
