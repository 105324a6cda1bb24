namespace MivaFen.Inspector
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents the collection of the PDF content stream operators.
    /// </summary>
    public sealed class ToolboxCollection : System.Collections.ObjectModel.ReadOnlyCollection<RegistryTable>
    {
        internal ToolboxCollection(System.Collections.Generic.IList<RegistryTable> list)
        : base(list)
        {
        }
    }
}
