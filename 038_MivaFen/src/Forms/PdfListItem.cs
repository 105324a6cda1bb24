/*
 * Stores one choice item as a display name and an export value. The value can never be null: the
 * constructor rejects null, and the Value setter also rejects an empty string. A null name is
 * stored as an empty string by both the constructor and the Name setter.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Forms
{
	public class PdfListItem
	{
		private string itemName;

		private string itemValue;

		public PdfListItem(string name, string value)
		{
			if (value == null)
			{
				throw new ArgumentNullException(FileCollection.DetachQueue(15501));
			}

			this.itemName = name == null ? "" : name;

			this.itemValue = value;
		}

		/// <summary>
		/// Applies the same checks as the public constructor.
		/// </summary>
		internal static PdfListItem ExtractWindow(string name, string value)
		{
			return new PdfListItem(name, value);
		}

		public string Name
		{
			get
			{
				return itemName;
			}
			set
			{
				itemName = value == null ? "" : value;
			}
		}

        public string Value
        {
            get
            {
                return itemValue;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(FileCollection.DetachQueue(137724), FileCollection.DetachQueue(137735));
                }

                this.itemValue = value;
            }
        }
    }
}
