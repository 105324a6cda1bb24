using System;
using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{
	/// <summary>
	/// Represents direct destination with name for Page object or object which represents page view.
	/// </summary>
	public class PdfNamedDestination : PdfDestination
	{
		private PdfCosDictionary pdfCosDictionary;
		private PdfCosObject nameObject;
		private PdfDestination pdfDestination;

		/// <summary>
		/// Initialize new instance of PdfNamedDestination.
		/// </summary>
		public PdfNamedDestination()
		{
			// Named destinations keep no view array of their own; the view lives in the
			// dictionary's D entry.
			PdfCosArray = null;
			// Uses a new unique identifier as named destination name
			nameObject = new PdfCosString(Guid.NewGuid().ToString("N"));
			pdfCosDictionary = new PdfCosDictionaryContainer();
			type = PdfDestinationType.NamedDestination;
		}

		/// <summary>
		/// Initialize new instance of PdfNamedDestination.
		/// </summary>
		/// <param name="name">Named destination name.</param>
		public PdfNamedDestination(string name)
		{
			// Blank or whitespace-only names are rejected as well as null.
			if (name == null || name.Trim() == "")
				throw new ArgumentNullException("name");

			PdfCosArray = null;
			nameObject = new PdfCosString(name);
			pdfCosDictionary = new PdfCosDictionaryContainer();
			type = PdfDestinationType.NamedDestination;
		}

		/// <summary>
		/// Initialize new instance of PdfNamedDestination.
		/// </summary>
		internal PdfNamedDestination(PdfCosDictionary namedDestinationRoot)
		{
			// When loaded from a document the name object stays null until the collection assigns
			// it, so Name must not be read before then.
			PdfCosArray = null;
			pdfCosDictionary = namedDestinationRoot;
			// Only an array under D becomes an inner destination; a number in slot 0 means a page
			// number, anything else a page object.
			var pdfCosArray = namedDestinationRoot[Core.PdfNames.D] as PdfCosArray;

			if (pdfCosArray != null)
				if (pdfCosArray.Length > 0)
					if (pdfCosArray[0] is PdfCosNumber)
						pdfDestination = new PdfPageNumberDestination(pdfCosArray);
					else
						pdfDestination = new PdfPageDirectDestination(pdfCosArray);

			type = PdfDestinationType.NamedDestination;
		}

		/// <summary>
		/// Gets destination dictionary.
		/// </summary>
		internal PdfCosDictionary PageCosDictionary
		{
			get
			{
				return pdfCosDictionary;
			}
		}

		internal PdfCosObject NameCosObject
		{
			get
			{
				return nameObject;
			}
			set
			{
				nameObject = value;
			}
		}

		/// <summary>
		/// Gets or sets destination name.
		/// </summary>
		public string Name
		{
			get
			{
				string destinationName = "";

				// Names that are neither string nor name objects read as an empty string.
				switch (nameObject.Type)
				{
					case PdfCosObjectType.String:
						destinationName = (nameObject as PdfCosString).Value;
						break;
					case PdfCosObjectType.Name:
						destinationName = (nameObject as PdfCosName).Value;
						break;
				}

				return destinationName;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
					throw new ArgumentNullException("Name");

				// Setting a name never changes the object's kind; any other kind silently ignores
				// the new value.
				switch (nameObject.Type)
				{
					case PdfCosObjectType.String:
						(nameObject as PdfCosString).Value = value;
						break;
					case PdfCosObjectType.Name:
						(nameObject as PdfCosName).Value = value;
						break;
				}
			}
		}

		/// <summary>
		/// Gets pdf Destination object. It can be PdfDirectDestination, PdfPageNumberDestination and PdfNamedDestination.
		/// </summary>
		public PdfDestination Destination
		{
			get
			{
				return pdfDestination;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("Destination");

				pdfDestination = value;
				// Keeps the dictionary's D entry pointing at the same array object the destination
				// edits.
				pdfCosDictionary[Core.PdfNames.D] = pdfDestination.PdfCosArray;
			}
		}
	}
}
