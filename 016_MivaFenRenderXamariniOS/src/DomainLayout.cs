namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Represents PDF font encoding recods encapsulation object.
    /// </summary>
    internal class DomainLayout
    {
        /// <summary>
        /// Represents Unicode set for supported scripts.
        /// </summary>
        private long scriptSet;

        /// <summary>
        /// Represents Unicode set for non-diacritic varients of supported scripts.
        /// </summary>
        private long nonDiacriticSet;

        /// <summary>
        /// Represents Unicode set for uncommon symbols, and infrequently used, non-standard or deprecated characters.
        /// </summary>
        private long[] uncommonSymbolSet;

        /// <summary>
        /// Initializes new instance of PDF font encoding recods encapsulation object.
        /// </summary>
        public DomainLayout()
        {
        }

        /// <summary>
        /// Gets of sets Unicode set for supported scripts.
        /// </summary>
        internal long CopyPackage
        {
            // Holds whatever bit set the caller assigns; no validation is done here.
            get
            {
                return scriptSet;
            }
            set
            {
                scriptSet = value;
            }
        }

        /// <summary>
        /// Gets or sets Unicode set for non-diacritic varients of supported scripts.
        /// </summary>
        internal long DisconnectWindow
        {
            // Kept separate from CopyPackage so the two sets can be tested independently.
            get
            {
                return nonDiacriticSet;
            }
            set
            {
                nonDiacriticSet = value;
            }
        }

        /// <summary>
        /// Gets or sets Unicode set for uncommon symbols, and infrequently used, non-standard or deprecated characters.
        /// </summary>
        internal long[] TestIcon
        {
            // The array reference is stored and returned as is, so changes made through it are
            // visible to every holder.
            get
            {
                return uncommonSymbolSet;
            }
            set
            {
                uncommonSymbolSet = value;
            }
        }
    }
}
