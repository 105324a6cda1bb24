using System;
using MivaFen.Win;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represent PDF list box or combo box item.
    /// </summary>
    public class PdfListItem
	{
        private string text;
        private string val;

        /// <summary>
        /// Creates new instance of PdfListItem class.
        /// </summary>
        /// <param name='name'>Specifies list item name,</param>
        /// <param name='value'>Specifies list item value.</param>
        public PdfListItem(string name, string value)
		{
            // Value is required; a null name becomes "".
            if (value == null)
            {
                throw new ArgumentNullException(ActivatorEditor.ConnectActivity(27097));
            }

            this.text = name == null ? "" : name;
            this.val = value;
		}

        /// <summary>
        /// Method used to create instance of PdfListItem class internally from PDF file.
        /// </summary>
        /// <returns>Returns instance of PdfListItem.</returns>
        internal static PdfListItem RegisterClient(string name, string value)
        {
            return new PdfListItem(name, value);
        }

        /// <summary>
        /// Gets or sets name of list item.
        /// </summary>
        public string Name
        {
            get { return text; }
            set { text = (value == null ? "" : value); }
        }

        /// <summary>
        /// Gets or sets value of list item.
        /// </summary>
        public string Value
        {
            get { return val; }
            set
            {
                // Unlike the constructor, this setter also rejects an empty string.
                if (string.IsNullOrEmpty(value))
                    throw new ArgumentNullException(ActivatorEditor.ConnectActivity(170613), ActivatorEditor.ConnectActivity(170624));

                val = value;
            }
        }
	}
}
