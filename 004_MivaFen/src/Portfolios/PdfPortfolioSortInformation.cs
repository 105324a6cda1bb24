/*
 * Reads and writes a portfolio sort dictionary, where the A entry holds ascending flags and the S
 * entry holds field names, each stored as a single value or as an array. The getters return arrays
 * whatever form is stored, and the setters write arrays.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Represents the PDF standard sort object.
	/// </summary>
	public class PdfPortfolioSortInformation
	{
		private PdfCosDictionary dictionary;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPortfolioSortInformation"/> class.
		/// </summary>
		public PdfPortfolioSortInformation()
		{
			this.dictionary = new PdfCosDictionary();
			// A new dictionary gets its Type entry here; a dictionary passed to the other
			// constructor is used as it is.
			this.dictionary[PdfNames.Type] = PdfNames.CollectionSort;
		}

		internal PdfPortfolioSortInformation(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
		}

		internal PdfCosDictionary Dictionary
		{
			get { return this.dictionary; }
		}
		
		/// <summary>
		/// Gets or sets an array indicating whether sorting should be done in ascending or descending order.
		/// </summary>
		public bool[] Ascending
		{
			get
			{
				bool[] ascending = null;

				// A single boolean is wrapped into a one-element array, so both stored forms are
				// read the same way.
				PdfCosArray arrayObj = this.dictionary[PdfNames.A] as PdfCosArray;
				if (arrayObj == null)
				{
					PdfCosBoolean boolObj = this.dictionary[PdfNames.A] as PdfCosBoolean;
					if (boolObj != null)
					{
						arrayObj = new PdfCosArray();
						arrayObj.Add(boolObj);
					}

				}

				if (arrayObj != null)
				{
					ascending = new bool[arrayObj.Length];
					for (int i = 0; i < ascending.Length; i++)
					{
						PdfCosBoolean itemObj = arrayObj[i] as PdfCosBoolean;
						if (itemObj != null)
						{
							ascending[i] = itemObj.Value;
						}
						else
						{
							// An element that is not a boolean reads as ascending.
							ascending[i] = true;
						}

					}

				}

				return ascending;
			}

			set
			{
				// A null or empty array clears the A entry instead of writing an empty array.
				if ((value == null) || (value.Length == 0))
				{
					this.dictionary[PdfNames.A] = null;
				}
				else
				{
					var arrayObj = new PdfCosArray();
					for (int i = 0; i < value.Length; i++)
					{
						arrayObj.Add(new PdfCosBoolean(value[i]));
					}

					this.dictionary[PdfNames.A] = arrayObj;
				}

			}
		}

		/// <summary>
		/// Gets or sets the names of mutually independent collection element fields, given as text strings.
		/// </summary>
		public string[] SortFields
		{
			get
			{
				string[] fields = null;

				PdfCosArray arrayObj = this.dictionary[PdfNames.S] as PdfCosArray;
				if (arrayObj == null)
				{
					PdfCosName nameObj = this.dictionary[PdfNames.S] as PdfCosName;
					if (nameObj != null)
					{
						arrayObj = new PdfCosArray();
						arrayObj.Add(nameObj);
					}
				}

				if (arrayObj != null)
				{
					fields = new string[arrayObj.Length];
					for (int i = 0; i < fields.Length; i++)
					{
						string elementValue = arrayObj.GetElementAsString(i);
						// Drops the leading name prefix from the element's string form, then
						// decodes name escapes, which reverses what the setter writes.
						if (elementValue.StartsWith(Messages.PdfNamePrefix))
						{
							elementValue = elementValue.Substring(1);
						}

						elementValue = PdfNameEncoding.Decode(elementValue);
						fields[i] = elementValue;
					}

				}

				return fields;
			}

			set
			{
				if ((value == null) || (value.Length == 0))
				{
					// Unlike Ascending, the field list cannot be cleared: a null or empty array
					// throws.
					throw new ArgumentNullException(Messages.PdfPortfolioSortInformationSortFields, Messages.PdfPortfolioSortInformationSortFieldsNull);
				}
				var arrayObj = new PdfCosArray();
				for (int i = 0; i < value.Length; i++)
				{
					// Each field is escaped as a name and given the prefix, which the getter
					// strips again.
					string nameValue = Messages.PdfNamePrefix + PdfNameEncoding.Encode(value[i]);
					arrayObj.Add(new PdfCosName(nameValue));
				}

				this.dictionary[PdfNames.S] = arrayObj;
			}
		}

	}
}
