/*
 * A mutable tree node holding a name, a value and a resource-path array, with an optional
 * WindowType of child nodes.
 */
namespace MivaFen.Wpf
{
    internal class XmlFileLayout
    {
        private string name;
        private string value;
        private string[] resourcePath;
        /// <summary>
        /// Left null by the constructor, so code walking the tree must treat null as having no
        /// children.
        /// </summary>
        private WindowType children;

        internal XmlFileLayout(string packageName, string packageValue, string[] packageResourcePath)
        {
            this.name = packageName;
            this.value = packageValue;
            // Stores the caller's array reference, so later changes to that array show through
            // ResourcePath.
            this.resourcePath = packageResourcePath;
        }

        internal string Name
        {
            get { return name; }
            set { name = value; }
        }

        internal string Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        internal string[] ResourcePath
        {
            get { return resourcePath; }
            set { resourcePath = value; }
        }

        internal WindowType Children
        {
            get { return children; }
            set { children = value; }
        }
    }
}
