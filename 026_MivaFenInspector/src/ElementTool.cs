namespace MivaFen.Inspector
{
    /// <summary>
    /// Keeps a PageElement exposed through Element; the value is stored as given, with no checks.
    /// </summary>
    internal class ElementTool : PointerTool
    {
        protected PageElement element;

        internal ElementTool(DiskScope lineAvailable)
            : base(lineAvailable)
        { }

        internal PageElement Element
        {
            get { return element; }
            set { element = value; }
        }
    }
}
