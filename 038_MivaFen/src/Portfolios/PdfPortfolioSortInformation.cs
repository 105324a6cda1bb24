/*
 * Wraps a collection sort dictionary whose S entry names the attributes to sort by and whose A
 * entry gives an ascending flag for each. The getters accept either a single value or an array and
 * always return an array. The setters always write arrays.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Represents a Portfolio sort information.
	/// </summary>
	public class PdfPortfolioSortInformation
	{
		private PdfCosDictionary node;

		/// <summary>
		/// Initializes a new instance of the PdfPortfolioSortInformation class.
		/// </summary>
		public PdfPortfolioSortInformation()
		{
			node = new PdfCosDictionary();
			node[PdfNames.Type] = PdfNames.CollectionSort;
		}

		internal PdfPortfolioSortInformation(PdfCosDictionary node)
		{
			this.node = node;
		}

		internal PdfCosDictionary Node
		{
			get
			{
				return node;
			}
		}

		/// <summary>
		/// Gets or sets valeus indicating if sorting needs to be ascending for each sorted attribute.
		/// </summary>
		public bool[] Ascending
		{
			get
			{
				bool[] ascendingValues = null;

				// A can be a single boolean, which is wrapped so that A true comes back as {true}.
				PdfCosArray ascArray = node[PdfNames.A] as PdfCosArray;
				if (ascArray == null)
				{
					PdfCosBoolean ascValue = node[PdfNames.A] as PdfCosBoolean;
					if (ascValue != null)
					{
						ascArray = new PdfCosArray();
						ascArray.Add(ascValue);
					}
				}

				if (ascArray != null)
				{
					ascendingValues = new bool[ascArray.Length];
					for (int i = 0; i < ascendingValues.Length; i++)
					{
						PdfCosBoolean ascValue = ascArray[i] as PdfCosBoolean;
						if (ascValue != null)
						{
							ascendingValues[i] = ascValue.Value;
						}
						else
						{
							// Elements that are not booleans read as ascending.
							ascendingValues[i] = true;
						}
					}
				}

				return ascendingValues;
			}
			set
			{
				// Null or empty input removes the A entry, whereas SortFields throws on the same
				// input.
				if (value == null || value.Length == 0)
				{
					node[PdfNames.A] = null;
					return;
				}

				PdfCosArray ascArray = new PdfCosArray();
				for (int i = 0; i < value.Length; i++)
				{
					ascArray.Add(new PdfCosBoolean(value[i]));
				}

				node[PdfNames.A] = ascArray;
			}
		}

		/// <summary>
		/// Gets or sets values indicating names of the attributes to sort by.
		/// </summary>
		public string[] SortFields
		{
			get
			{
				string[] sortFields = null;

				PdfCosArray fieldsArray = node[PdfNames.S] as PdfCosArray;
				if (fieldsArray == null)
				{
					PdfCosName fieldName = node[PdfNames.S] as PdfCosName;
					if (fieldName != null)
					{
						fieldsArray = new PdfCosArray();
						fieldsArray.Add(fieldName);
					}
				}

				if (fieldsArray != null)
				{
					sortFields = new string[fieldsArray.Length];
					for (int i = 0; i < sortFields.Length; i++)
					{
						string name = fieldsArray.GetElementAsString(i);
						// The name prefix is stripped and the Mac encoding undone, reversing what
						// the setter applies.
						if (name.StartsWith(PdfNames.NamePrefix))
						{
							name = name.Substring(1);
						}
						name = PdfString.ProcessMacEncoding(name);
						sortFields[i] = name;
					}
				}

				return sortFields;
			}
			set
			{
				if (value == null || value.Length == 0)
				{
					throw new ArgumentNullException("value", "value cannot be null or array of length 0");
				}

				PdfCosArray fieldsArray = new PdfCosArray();
				for (int i = 0; i < value.Length; i++)
				{
					// Each field becomes a name with the prefix after Mac encoding conversion.
					string name = PdfNames.NamePrefix + PdfString.ConvertToMacEncoding(value[i]);
					fieldsArray.Add(new PdfCosName(name));
				}

				node[PdfNames.S] = fieldsArray;
			}
		}
	}
}
