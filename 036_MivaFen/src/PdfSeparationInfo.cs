using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Win;

namespace MivaFen
{
	/// <summary>Represents name, properties and alternate color space of a separation color colorant.</summary>
	public class PdfSeparationInfo
	{
		private PdfCosDictionary plateDictionary;
		private int[] pages;
		private PdfColorSpace alternateColorSpace;

		///<summary>Initializes a new instance of the PdfSeparationInfo class.</summary>
		public PdfSeparationInfo()
		{
			plateDictionary = new PdfCosDictionary();
			// A new plate defaults to the colorant name "All", stored as a PDF name object.
			plateDictionary["Colorant"] = new PdfCosName("All");
		}

		internal PdfSeparationInfo(PdfCosDictionary plateDictionary, PdfFileSpecIndex fileSpecIndex)
		{
			this.plateDictionary = plateDictionary;

			// Pages is required here. If the key is missing or is not an array, pagesArray is null
			// and the next line throws NullReferenceException.
			PdfCosArray pagesArray = plateDictionary[PdfNames.Pages] as PdfCosArray;

			this.pages = new int[pagesArray.Length];

			for (int i = 0; i < this.pages.Length; i++)
			{
				// -1 marks an entry that is neither an indirect reference nor a loaded dictionary.
				// That value is stored as-is and is never passed to the index lookup.
				long reference = -1;

				PdfCosIndirectReference indirectReference = pagesArray[i] as PdfCosIndirectReference;
				if (indirectReference != null)
					reference = indirectReference.ObjectNumber;
				else
				{
					PdfCosDictionaryContainer container = pagesArray[i] as PdfCosDictionaryContainer;
					if (container != null)
						reference = container.OriginalObjectNumber;
				}

				if (reference != -1)
					reference = fileSpecIndex.GetFileSpecReference(reference);

				this.pages[i] = (int)reference;
			}

			// The alternate colour space is built only from an array. A name or any other form
			// leaves ColorSpace null.
			PdfCosArray colorSpace = plateDictionary[PdfNames.ColorSpace] as PdfCosArray;
			if (colorSpace != null)
				alternateColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
		}

		internal PdfCosDictionary PlateDictionary
		{
			get { return plateDictionary; }
			set { plateDictionary = value; }
		}

		///<summary>Gets or sets an array of page indexes this separation colorant is present on.</summary>
		public int[] Pages
		{
			get { return pages; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value", "Array cannot be null.");
				this.pages = value;
			}
		}

		///<summary>Gets or sets the name of the separation color colorant.</summary>
		public string DeviceColorant
		{
			get
			{
				// A colorant stored as a name object comes back with a leading '/'. It is
				// stripped, and the remaining text is decoded through the name transform. String
				// colorants are returned unchanged.
				string name = plateDictionary.GetKeyValueAsString("Colorant", "");
				if (name.Length > 0)
				{
					if (name[0] == '/')
					{
						name = name.Substring(1);
						name = PdfNameTransform.CosNameToString(name);
					}
				}
				return name;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
					throw new ArgumentNullException("value", "Device color space cannot be null or empty string.");

				// A leading "/" selects a PDF name, and any other text is stored as a PDF string.
				// The getter reverses this mapping.
				if (value.StartsWith("/"))
					plateDictionary["Colorant"] = new PdfCosName(value);
				else
					plateDictionary["Colorant"] = new PdfCosString(value);
			}
		}

		///<summary>Gets or sets the alternate color space of the separation color colorant.</summary>
		public PdfColorSpace ColorSpace
		{
			get { return alternateColorSpace; }
			set
			{
				alternateColorSpace = value;
				if (alternateColorSpace == null)
				{
					// Setting null removes the ColorSpace entry, and a non-null value is
					// written under the ColorSpace key.
					plateDictionary.RemoveElement(PdfNames.ColorSpace);
					return;
				}

				plateDictionary[PdfNames.ColorSpace] = value.CosObject;
			}
		}
	}
}
