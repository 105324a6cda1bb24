/*
 * Wraps one named destination: a COS dictionary whose D entry holds the target array, plus a name
 * object held as a PDF string or name. The public constructors start with an empty dictionary and
 * no target. The internal constructor reads D from a loaded dictionary and chooses the concrete
 * destination from its first element. Assigning Destination writes that destination's array back
 * into D.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{
	public class PdfNamedDestination : PdfDestination
	{
		#region Members

		private PdfCosDictionary dictionary;

		private PdfCosObject name;

		private PdfDestination pdfDestination;

		#endregion

		#region Constructor & destructor

		public PdfNamedDestination()
		{
			// A named destination keeps no array of its own; the target's array lives in the
			// dictionary.
			this.CosArray = null;
			// When no name is given, the current tick count becomes the name.
			name = new PdfCosString(DateTime.Now.Ticks.ToString());
			this.dictionary = new PdfCosDictionaryContainer();
			this.type = PdfDestinationType.NamedDestination;
		}

		public PdfNamedDestination(string name)
		{
			if (name == null || name.Trim() == "")
				throw new ArgumentNullException("name");

			this.CosArray = null;
			this.name = new PdfCosString(name);
			this.dictionary = new PdfCosDictionaryContainer();
			this.type = PdfDestinationType.NamedDestination;
		}

		internal PdfNamedDestination(PdfCosDictionary dictionary)
		{
			this.CosArray = null;
			this.dictionary = dictionary;

			// A missing or empty D array leaves Destination null. A number as the first element
			// gives a page-number target; anything else gives a direct page target.
			var destination = dictionary[PdfNames.D] as PdfCosArray;

			if (destination != null)
			{
				if (destination.Length > 0)
				{
					if (destination[0] is PdfCosNumber)
					{
						pdfDestination = new PdfPageNumberDestination(destination);
					}
					else
					{
						pdfDestination = new PdfPageDirectDestination(destination);
					}
				}
			}

			this.type = PdfDestinationType.NamedDestination;
		}

		#endregion

		#region Internal properties

		internal PdfCosDictionary CosDictionary
		{
			get
			{
				return this.dictionary;
			}
		}

		internal PdfCosObject CosName
		{
			get
			{
				return name;
			}

			set
			{
				name = value;
			}
		}

		#endregion

		#region Public properties

		public string Name
		{
			get
			{
				// A name object of any other type reads as an empty string.
				string name = "";

				if (this.name.Type == PdfCosObjectType.String)
					name = (this.name as PdfCosString).Value;
				else if (this.name.Type == PdfCosObjectType.Name)
					name = (this.name as PdfCosName).Value;

				return name;
			}

			set
			{
				if (string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException("value");
				}

				// The existing name object is changed in place, and an object of any other type
				// ignores the value.
				switch (name.Type)
				{
					case PdfCosObjectType.String:
						(name as PdfCosString).Value = value;
						break;

					case PdfCosObjectType.Name:
						(name as PdfCosName).Value = value;
						break;
				}
			}
		}

		public PdfDestination Destination
		{
			get
			{
				return pdfDestination;
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				pdfDestination = value;
				this.dictionary[PdfNames.D] = (PdfCosObject)pdfDestination.CosArray;
			}
		}

		#endregion
	}
}
