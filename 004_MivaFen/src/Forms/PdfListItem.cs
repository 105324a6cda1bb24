using System;
using MivaFen.Xamarin.Android;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents an item the PDF list or combo box.
    /// </summary>
    public class PdfListItem
    {
        /// <summary>
        /// The item keeps no link to its collection, so changing `Name` or `Value` later does not
        /// update /Opt; replacing the item in `Items` does.
        /// </summary>
        string name;
        string value;

        /// <summary>
        /// Initializes a new instance of the PdfListItem.
        /// </summary>
        /// <param name="name">The name of the list item.</param>
        /// <param name="value">The value of the list item.</param>
        public PdfListItem (string name, string value)
        {
            // `Value` is required; a null name is stored as an empty string.
            if (value == null)
                throw new ArgumentNullException (FunctionResolver.OpenNode (27086));

            this.name = name == null ? "" : name;
            this.value = value;
        }

        internal static PdfListItem NavigateMenuItem (string versionCache, string rootContainer)
        {
            return new PdfListItem (versionCache, rootContainer);
        }

        /// <summary>
        /// Gets or sets the name of list item.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value == null ? "" : value;
            }
        }

        /// <summary>
        /// Gets or sets of the value of list item.
        /// </summary>
        public string Value
        {
            get
            {
                return value;
            }

            set
            {
                // Unlike the constructor, the setter also rejects an empty string.
                if (string.IsNullOrEmpty (value))
                    throw new ArgumentNullException (FunctionResolver.OpenNode (137724), FunctionResolver.OpenNode (137735));

                this.value = value;
            }
        }
    }
}
