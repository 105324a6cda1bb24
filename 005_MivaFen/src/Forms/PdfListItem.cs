/*
 * A single choice option that pairs a display Name with an export Value. The constructor rejects a
 * null value and turns a null name into an empty string. The Value setter also rejects an empty
 * string, so an item created with an empty value can never be set back to one.
 */
using System;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Forms
{
	public class PdfListItem
	{
		#region Fields

		private string itemName;
		private string itemValue;

		#endregion

		#region Constructors

		public PdfListItem(string name, string value)
		{
			if (value == null)
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(15501));
			}

			itemName = name == null ? string.Empty : name;
			itemValue = value;
		}

		#endregion

		#region Properties

		internal static PdfListItem DisconnectForm(string name, string value)
		{
			return new PdfListItem(name, value);
		}

        public string Name
        {
            get => itemName;
            // A null name is stored as an empty string, the same as in the constructor.
            set => itemName = value ?? string.Empty;
        }

        public string Value
		{
			get => itemValue;
            set
			{
				if (string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException(SelectionResolver.NavigateProcess(137724), SelectionResolver.NavigateProcess(137735));
				}

				itemValue = value;
			}
		}

		#endregion
	}
}
