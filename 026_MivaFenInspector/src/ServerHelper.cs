namespace MivaFen.Inspector
{

    /// <summary>
    /// Only the default constructor creates the TextFileScope and adds its entry.
    /// </summary>
    public class ServerHelper : EditorSite
    {
        private TextFileScope activeMessage;

        public ServerHelper()
        {
            this.AttachCommand[SelectionLoader.previousPath] = SelectionLoader.firstOptions;
            this.activeMessage = new TextFileScope();
            this.AttachCommand[SelectionLoader.addressDisposed] = this.activeMessage.NavigateXmlFile;
        }

        /// <summary>
        /// The activeMessage field is never set here, so FormatTeltanex returns null for wrapped
        /// dictionaries.
        /// </summary>
        internal ServerHelper(AddinHelper lineAvailable) : base(lineAvailable)
        {
        }

        public TextFileScope FormatTeltanex =>
            this.activeMessage;
    }
}
