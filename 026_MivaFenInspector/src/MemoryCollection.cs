namespace MivaFen.Inspector
{
    /// <summary>
    /// This is the base for a named value shown as a tree row; Node stays null until a row is
    /// attached.
    /// </summary>
    internal class MemoryCollection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MemoryCollection"/> class.
        /// </summary>        
        internal MemoryCollection(string method, string operation)
        {
            Method = method;
            Operation = operation;
            Node = null;
        }        
        internal string Method {get; }
        internal string Operation {get; }        
        /// <summary>
        /// While this is null, value setters in derived classes change only the field and leave the
        /// tree as it is.
        /// </summary>
        internal DevExpress.XtraTreeList.Nodes.TreeListNode Node { get; set; }        
    }
}
