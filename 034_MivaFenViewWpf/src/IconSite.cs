namespace MivaFen.View.Wpf
{
    // Handles temporary visual editors

    internal class IconSite : ActivatorConverter
    {
        // Visual editor settings

        protected PathVisualAppearance windowHandle;
        /// <summary>
        /// Hidden by a field of the same name in XmlFileToken, which sets that field rather than
        /// this one.
        /// </summary>
        protected SymbolHelper colorToken;


        // Constructs the temporary visual editor

        internal IconSite(PdfDocumentView  svnMain) : base(svnMain)
        {
        }

        // Gets or sets the editor's symbol helper

        internal SymbolHelper RemoveDirectory
        {
            get
            {
                return colorToken;
            }
            set
            {
                colorToken = value;
            }
        }
    }
}
