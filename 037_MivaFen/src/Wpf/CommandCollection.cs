/*
 * Holds a TemplateLoader and three strings that are passed to the constructor. Each one is exposed
 * through a read-write property that returns or replaces the stored value with no checks or
 * derived values.
 */
namespace MivaFen.Wpf
{
    internal class CommandCollection
    {
        private TemplateLoader loader;
        private string name;
        private string value;
        private string extra;

        /// <summary>
        /// Stores the arguments exactly as given, and nothing is validated, so null is accepted for
        /// any of them and reaches callers unchanged through the matching property.
        /// </summary>
        internal CommandCollection(TemplateLoader loader, string name, string value, string extra)
        {
            this.loader = loader;
            this.name = name;
            this.value = value;
            this.extra = extra;
        }

        /// <summary>
        /// Reads and replaces the same loader field that the constructor set, so assigning here
        /// changes what every later reader of this object sees.
        /// </summary>
        internal TemplateLoader SortBookmark
        {
            get
            {
                return this.loader;
            }
            set
            {
                this.loader = value;
            }
        }

        internal string ListBitmap
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        internal string SearchAspect
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }

        internal string DisconnectPage
        {
            get
            {
                return this.extra;
            }
            set
            {
                this.extra = value;
            }
        }
    }
}
