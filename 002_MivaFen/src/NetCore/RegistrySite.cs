namespace MivaFen.NetCore
{
    internal class RegistrySite : TextExtractionContext
    {
        /// <summary>
        /// Both flags live only in this object; they are never read from or written to the
        /// dictionary passed to the base constructor.
        /// </summary>
        private bool disposeGroup;

        private bool orderDockingPane;

        internal RegistrySite(Core.Cos.PdfCosDictionary dictionary) : base(dictionary)
        {
        }

        internal bool DisposeGroup
        {
            get
            {
                return disposeGroup;
            }
            set
            {
                disposeGroup = value;
            }
        }
        
        internal bool OrderDockingPane
        {
            get
            {
                return orderDockingPane;
            }
            set
            {
                orderDockingPane = value;
            }
        }
    }
}
