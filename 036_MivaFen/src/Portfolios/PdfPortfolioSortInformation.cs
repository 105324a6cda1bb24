using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen.Portfolios;

/// <summary>
/// Represents a dictionary that controls the initial sorting of the rows of a PdfPortfolio in PDFs viewer.
/// </summary>
public class PdfPortfolioSortInformation
{
	private readonly PdfCosDictionary dictionary;

	/// <summary>
	/// Initializes a new instance of the <see cref="PdfPortfolioSortInformation"/> class.
	/// </summary>
	public PdfPortfolioSortInformation()
	{
		dictionary = new PdfCosDictionary();
		dictionary[PdfNames.Type] = PdfNames.CollectionSort;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="PdfPortfolioSortInformation"/> class.
	/// </summary>
	/// <param name="dictionary">The source <see cref="PdfCosDictionary"/>.</param>
	internal PdfPortfolioSortInformation(PdfCosDictionary dictionary)
	{
		this.dictionary = dictionary;
	}

	/// <summary>
	/// Returns underlaying dictionary
	/// </summary>
	internal PdfCosDictionary ConnectActivity
	{
		get
		{
			return dictionary;
		}
	}

	/// <summary>
	/// Gets and sets the boolean values that specifies to order items in ascending or descending order.
	/// </summary>
	public bool[] Ascending
	{
		get
		{
			bool[] result = null;
			// The entry may be a single boolean or an array; a lone boolean is wrapped so both
			// forms give an array.
			var array = dictionary[PdfNames.A] as PdfCosArray;
			if (array == null)
			{
				if (dictionary[PdfNames.A] is PdfCosBoolean value)
				{
					array = new PdfCosArray();
					array.Add(value);
				}
			}

			if (array != null)
			{
				result = new bool[array.Length];
				for (int i = 0; i < result.Length; i++)
				{
					if (array[i] is PdfCosBoolean element)
					{
						result[i] = element.Value;
					}
					else
					{
						// Non-boolean elements read as ascending.
						result[i] = true;
					}
				}
			}

			// Null when the entry is missing or of another type.
			return result;
		}
		set
		{
			// Null or empty removes the entry rather than storing an empty array.
			if (value == null || value.Length == 0)
			{
				dictionary[PdfNames.A] = null;
				return;
			}

			var array = new PdfCosArray();
			for (int i = 0; i < value.Length; i++)
			{
				array.Add(new PdfCosBoolean(value[i]));
			}

			dictionary[PdfNames.A] = array;
		}
	}

	/// <summary>
	/// Gets and sets the string values that specify the names of the fields to be used for sorting.
	/// </summary>
	public string[] SortFields
	{
		get
		{
			string[] result = null;
			var array = dictionary[PdfNames.S] as PdfCosArray;
			if (array == null)
			{
				// A single name is accepted as well as an array, matching the setter's array form.
				if (dictionary[PdfNames.S] is PdfCosName name)
				{
					array = new PdfCosArray();
					array.Add(name);
				}
			}

			if (array != null)
			{
				result = new string[array.Length];
				for (var i = 0; i < result.Length; i++)
				{
					string value = array.GetElementAsString(i);
					// Strips the leading character the setter prepends, so a get after a set
					// returns the original field names.
					if (value.StartsWith(ActivatorEditor.ConnectActivity(525)))
					{
						value = value.Substring(1);
					}

					value = PaneAttribute.GenerateToolbar(value);
					result[i] = value;
				}
			}

			return result;
		}
		set
		{
			// Unlike Ascending, an empty list is rejected instead of clearing the entry.
			if (value == null || value.Length == 0)
			{
				throw new ArgumentNullException(ActivatorEditor.ConnectActivity(25067), ActivatorEditor.ConnectActivity(25088));
			}

			var array = new PdfCosArray();
			for (var i = 0; i < value.Length; i++)
			{
				// Each field name is prefixed and encoded, which the getter reverses.
				string element = ActivatorEditor.ConnectActivity(525) + PaneAttribute.DisconnectMemory(value[i]);
				array.Add(new PdfCosName(element));
			}

			dictionary[PdfNames.S] = array;
		}
	}
}
