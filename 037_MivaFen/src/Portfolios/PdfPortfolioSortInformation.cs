/*
 * Wraps a collection-sort dictionary whose A entry holds ascending flags and whose S entry holds
 * sort field names. Both getters accept either a single value or an array and return arrays, and
 * both setters write arrays.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;
using System;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Represents a sort info of <see cref="PdfPortfolio"/>.
	/// </summary>
	public class PdfPortfolioSortInformation
	{
		PdfCosDictionary _header;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPortfolioSortInformation"/> class.
		/// </summary>
		public PdfPortfolioSortInformation()
		{
			_header = new PdfCosDictionary();
			_header[PdfNames.Type] = PdfNames.CollectionSort;
		}

		internal PdfPortfolioSortInformation(PdfCosDictionary header)
		{
			_header = header;
		}

		internal PdfCosDictionary Header
		{
			get
			{
				return _header;
			}
		}

		/// <summary>
		/// Gets or sets the ascending flags of the sort fields as a <see cref="System.Boolean"/> array.
		/// </summary>
		public bool[] Ascending
		{
			get
			{
				bool[] result = null;

				PdfCosArray array = _header[PdfNames.A] as PdfCosArray;
				
				// A lone boolean under A is wrapped in a one-element array, so a stored false
				// reads as an array holding only false.
				if (array == null)
				{
					PdfCosBoolean value = _header[PdfNames.A] as PdfCosBoolean;
					if (value != null)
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
						PdfCosBoolean value = array[i] as PdfCosBoolean;
						if (value != null)
						{
							result[i] = value.Value;
						}
						else
						{
							// An element that is not a boolean counts as ascending, so an array
							// holding true and a number reads as true, true.
							result[i] = true;
						}
					}
				}

				return result;
			}
			set
			{
				// Null or an empty array clears the flags by assigning null to A.
				if (value == null || value.Length == 0)
				{
					_header[PdfNames.A] = null;
				}
				else
				{
					PdfCosArray array = new PdfCosArray();

					for (int i = 0; i < value.Length; i++)
					{
						array.Add(new PdfCosBoolean(value[i]));
					}

					_header[PdfNames.A] = array;
				}
			}
		}

		/// <summary>
		/// Gets or sets sort field or sort field as an <see cref="System.String"/> array.
		/// </summary>
		public string[] SortFields
		{
			get
			{
				string[] result = null;

				PdfCosArray array = _header[PdfNames.S] as PdfCosArray;

				if (array == null)
				{
					PdfCosName value = _header[PdfNames.S] as PdfCosName;
					if (value != null)
					{
						array = new PdfCosArray();
						array.Add(value);
					}
				}

				if (array != null)
				{
					result = new string[array.Length];

					for (int i = 0; i < result.Length; i++)
					{
						// Names are returned without their leading slash and after separator
						// mapping, so a stored /Size yields Size before that mapping.
						string name = array.GetElementAsString(i);

						if (name.StartsWith(Symbols.Slash))
						{
							name = name.Substring(1);
						}

						name = DocumentInfrastructure.Current.MapPathSeparators(name);

						result[i] = name;
					}
				}

				return result;
			}
			set
			{
				// Unlike Ascending, a null or empty list is rejected instead of clearing S.
				if (value == null || value.Length == 0)
				{
					throw new ArgumentNullException("value", "Value can not be null.");
				}

				PdfCosArray array = new PdfCosArray();

				for (int i = 0; i < value.Length; i++)
				{
					// Each field goes through RecoverNameToFileSystemName and gets a leading slash
					// before becoming a name object, whereas the getter strips the slash and
					// applies MapPathSeparators.
					string fileName = Symbols.Slash + DocumentInfrastructure.Current.RecoverNameToFileSystemName(value[i]);
					array.Add(new PdfCosName(fileName));
				}

				_header[PdfNames.S] = array;
			}
		}
	}
}
