using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Represents a collection of <see cref="PdfStructureElement"/>s keyed by element names (string).
	/// </summary>
	public class PdfIdMap
	{
		/// <summary>
		/// The element lookup lives only in memory; the loading constructor does not fill it from
		/// the dictionary, so lookups start empty.
		/// </summary>
		Dictionary<String, PdfStructureElement> idToElement;
		ClientToken _cosWrapper;

		/// <summary>
		/// Creates an instance of <see cref="PdfIdMap"/>.
		/// </summary>
		public PdfIdMap()
		{
			_cosWrapper = new ClientToken();
			idToElement = new Dictionary<string, PdfStructureElement>();
		}

		internal PdfIdMap(PdfCosDictionary cosDictionary)
		{
			_cosWrapper = new ClientToken(cosDictionary);
			idToElement = new Dictionary<string, PdfStructureElement>();
		}

		internal PdfCosObject CosObject
		{
			get
			{
				return _cosWrapper.Header;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="PdfStructureElement"/> associated with the specified id.
		/// </summary>
		public PdfStructureElement this[string identifier]
		{
			get
			{
				if (identifier == null)
				{
					throw new ArgumentNullException("identifier");
				}

				PdfStructureElement result = null;
				if (idToElement.ContainsKey(identifier))
				{
					result = idToElement[identifier];
				}

				return result;
			}
			set
			{
				if (identifier == null)
				{
					throw new ArgumentNullException("identifier");
				}

				// A non-null value is written to both the lookup and the dictionary; null removes
				// the id from both.
				if (value != null)
				{
					idToElement[identifier] = value;
					_cosWrapper.AddCosObject(identifier, value.CosDictionary);
				}
				else
				{
					bool result = idToElement.Remove(identifier);
					_cosWrapper.RemoveCosObject(identifier);
				}
			}
		}
	}
}
