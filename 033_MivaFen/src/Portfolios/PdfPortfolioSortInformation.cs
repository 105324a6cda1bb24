using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Uwp;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Represents information on how a PDF viewer should re-sort a file attachment collection when the user chooses to re-sort it. 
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
			this.dictionary[PdfNames.Type] = PdfNames.CollectionSort;
		}

		internal PdfPortfolioSortInformation(PdfCosDictionary cosDictionary)
		{
			this.dictionary = cosDictionary;
		}

		internal PdfCosDictionary UnregisterClient
		{
			get
			{
				return this.dictionary;
			}
		}

		/// <summary>
		/// Gets or sets a flags specifying whether to sort in ascending or descending order.
		/// </summary>
		public bool[] Ascending
		{
			get
			{
				bool[] ascending = null;
				PdfCosArray cosAscending = this.dictionary[PdfNames.A] as PdfCosArray;
				if (cosAscending == null)
				{
					// A single boolean stored under A is treated as a one-element array.
					PdfCosBoolean cosBoolean = this.dictionary[PdfNames.A] as PdfCosBoolean;
					if (cosBoolean != null)
					{
						cosAscending = new PdfCosArray();
						cosAscending.Add(cosBoolean);
					}
				}

				if (cosAscending != null)
				{
					ascending = new bool[cosAscending.Length];
					for (int i = 0; i < ascending.Length; i++)
					{
						PdfCosBoolean cosBoolean = cosAscending[i] as PdfCosBoolean;
						if (cosBoolean != null)
						{
							ascending[i] = cosBoolean.Value;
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
				// Null or an empty array removes A, while SortFields throws for the same inputs.
				if (value == null || value.Length == 0)
				{
					this.dictionary[PdfNames.A] = null;
				}
				else
				{
					PdfCosArray cosAcending = new PdfCosArray();
					for (int i = 0; i < value.Length; i++)
					{
						cosAcending.Add(new PdfCosBoolean(value[i]));
					}
					this.dictionary[PdfNames.A] = cosAcending;
				}
			}
		}

		/// <summary>
		/// Gets or sets a sort hierarchy containing embedded file attributes using which the file attachment entries in the portfolio should be sorted.
		/// </summary>
		public string[] SortFields
		{
			get
			{
				string[] sortFields = null;
				PdfCosArray cosSortFields = this.dictionary[PdfNames.S] as PdfCosArray;
				if (cosSortFields == null)
				{
					// A single name stored under S is treated as a one-element array.
					PdfCosName cosName = this.dictionary[PdfNames.S] as PdfCosName;
					if (cosName != null)
					{
						cosSortFields = new PdfCosArray();
						cosSortFields.Add(cosName);
					}
				}

				if (cosSortFields != null)
				{
					sortFields = new string[cosSortFields.Length];
					for (int i = 0; i < sortFields.Length; i++)
					{
						string field = cosSortFields.GetElementAsString(i);
						if (field.StartsWith("/"))
						{
							field = field.Substring(1);
						}
						field = TeltanexQueue.RebuildActivity(field);
						sortFields[i] = field;
					}
				}
				return sortFields;
			}
			set
			{
				if (value == null || value.Length == 0)
				{
					throw new System.ArgumentNullException("SortFields", "SortFields property cannot be null or empty.");
				}
				else
				{
					PdfCosArray sortFields = new PdfCosArray();
					for (int i = 0; i < value.Length; i++)
					{
						// Each field is encoded and written as a name; the getter strips the "/"
						// and decodes it again.
						string name = "/" + TeltanexQueue.HideRegistry(value[i]);
						sortFields.Add(new PdfCosName(name));
					}
					this.dictionary[PdfNames.S] = sortFields;
				}
			}
		}
	}
}
