/*
 * Defines a tree node holding a name, one string value, an optional array of values and a list of
 * child nodes, plus that child list type. Only the first three are set by the constructor, so
 * children stays null until someone assigns it through ReplaceToolbar.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
    internal class MethodConverter
    {
        /// <summary>
        /// Name of the node, settable after construction.
        /// </summary>
        private string name;
        private string value;
        /// <summary>
        /// Multiple values, used alongside or instead of the single value; may be null.
        /// </summary>
        private string[] values;
        /// <summary>
        /// Child nodes; null unless assigned, so a leaf has no list at all.
        /// </summary>
        private BookmarkProvider children;

        internal MethodConverter(string name, string value, string[] values)
        {
            this.name = name;
            this.value = value;
            this.values = values;
        }

        internal string DisconnectWindow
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

        internal string TestIcon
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

        internal string[] OpenPlugin
        {
            get
            {
                return this.values;
            }
            set
            {
                this.values = value;
            }
        }

        internal BookmarkProvider ReplaceToolbar
        {
            get
            {
                return this.children;
            }
            set
            {
                this.children = value;
            }
        }
    }

    /// <summary>
    /// List of nodes used as a node's children; the tree argument is not kept.
    /// </summary>
    internal sealed class BookmarkProvider : List<MethodConverter>
    {
        internal BookmarkProvider(NetworkTree tree)
        {

        }
    }
}
