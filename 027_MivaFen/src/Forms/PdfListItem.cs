using System;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents a item in a list field of a PDF interactive form.
	/// </summary>
	public class PdfListItem
	{
		#region Private Fields              
        private string itemName;
		private string itemValue;
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the PdfListItem class.
		/// </summary>
		/// <param name="name">Visible list box text value.</param>
		/// <param name="value">Field value, associated with list box item visible text.</param>
		public PdfListItem(string name, string value)
		{
            // Only null is rejected here; an empty value is accepted, unlike the Value setter.
            if (value == null) {
				throw new ArgumentNullException(MivaFen.Mono.ClientSettings.CloneDirectory(15359));
			}

            // A null name is stored as an empty string, so Name is never null.
            this.itemName = name == null ? "" : name;
			this.itemValue = value;
		}

		internal static PdfListItem Register(string name, string value)
		{
			return new PdfListItem(name, value);
		}        
		#endregion

		#region Public Properties        
        /// <summary>
        /// Gets or sets the visible list box item text.
        /// </summary>
        public string Name
        {
            get { return this.itemName; }
            set
            {
                this.itemName = value == null ? "" : value;
            }
        }
		
		/// <summary>
		/// Gets or sets the field value associated with the list item.
		/// </summary>
		public string Value
		{
			get { return this.itemValue; }
			set
			{
				// An empty string is rejected here as well as null.
				if (string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException(MivaFen.Mono.ClientSettings.CloneDirectory(137820), MivaFen.Mono.ClientSettings.CloneDirectory(137831));
				}

				this.itemValue = value;
			}
		}
        #endregion
	}
}
