namespace MivaFen.Inspector
{
    /// <summary>
    /// The content of one page of a parsed file as a form (DialogProvider.ProcessMenu); StoreStack, the
    /// content of one optional-content group of a page, builds on it.
    /// </summary>
    public class OutlineTable : DeviceConverter
    {
        private ActionSite lineAvailable;

        /// <summary>
        /// Turning the page into a form copies its content streams, box, resources and rotation from
        /// the page dictionary into this form's dictionary. Every one of those entry names is a key
        /// this part reads from its hidden table, so the conversion is not available here.
        /// </summary>
        internal OutlineTable(AddinHelper lineAvailable)
            : base(new WindowType())
        {
            throw HiddenTable.NotShipped();
        }

        /// <summary>
        /// The page's separation information, set by DialogProvider.ProcessMenu when the page has one.
        /// </summary>
        internal ActionSite ChangeMemory
        {
            get
            {
                return lineAvailable;
            }
            set
            {
                lineAvailable = value;
            }
        }
    }
}
