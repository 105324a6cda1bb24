using System;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents an item in PdfListField
    /// </summary>
    public class PdfListItem
    {
        private String name;
        private String value;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfListItem"/> class.
        /// </summary>
        /// <param name="name">The item name.</param>
        /// <param name="value">The item value.</param>
        public PdfListItem(String name, String value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("Value cannot be null.");
            }
            this.name = name == null ? "" : name;
            this.value = value;
        }

        internal static PdfListItem EnableClient(String name, String value)
        {
            return new PdfListItem(name, value);
        }

        /// <summary>
        /// Gets or sets the item name.
        /// </summary>
        public String Name
        {
            get
            {
                return name;
            }
            set
            {
                // A null name is stored as an empty string, so Name is never null.
                name = value == null ? "" : value;
            }
        }

        /// <summary>
        /// Gets or sets the item value.
        /// </summary>
        public String Value
        {
            get
            {
                return this.value;
            }
            set
            {
                // The setter rejects empty strings as well as null. Changing a value here does not
                // update /Opt.
                if (String.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("Value", "Value cannot be null or empty.");
                }

                this.value = value;
            }
        }
    }
}
