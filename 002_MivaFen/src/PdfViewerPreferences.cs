/*
 * Exposes viewer and print preferences as typed properties over one COS dictionary, which is
 * either supplied internally or created empty. Each getter reads a key and falls back to a default
 * when the value is absent. Boolean and number setters always write a new COS object. The enum
 * setters write only when the value differs from what the getter currently returns. Enum values
 * map to COS names by prefixing their enum name with a slash.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen
{
	public class PdfViewerPreferences
	{
		/// <summary>
		/// Every property reads and writes this one instance directly, so any change is visible at
		/// once through CosDictionary.
		/// </summary>
		private PdfCosDictionary cosDictionary;

		/// <summary>
		/// Starts from an empty dictionary, so every getter returns its default until a setter
		/// runs.
		/// </summary>
		public PdfViewerPreferences() : this(new PdfCosDictionary())
		{
		}

		internal PdfViewerPreferences(PdfCosDictionary cosDictionary)
		{
			this.cosDictionary = cosDictionary;
		}

		public PdfCosDictionary CosDictionary
		{
			get
			{
				return cosDictionary;
			}
		}

		public bool HideToolbar
		{
			get
			{
				return cosDictionary.GetKeyValueAsBool(PdfNames.HideToolbar, false);
			}
			set
			{
				// Writes the key even for false, so the key appears explicitly rather than relying
				// on the false default.
				cosDictionary[PdfNames.HideToolbar] = new PdfCosBoolean(value);
			}
		}

		public bool HideMenubar
		{
			get
			{
				return cosDictionary.GetKeyValueAsBool(PdfNames.HideMenubar, false);
			}
			set
			{
				cosDictionary[PdfNames.HideMenubar] = new PdfCosBoolean(value);
			}
		}

		public bool HideWindowUI
		{
			get
			{
				return cosDictionary.GetKeyValueAsBool(PdfNames.HideWindowUI, false);
			}
			set
			{
				cosDictionary[PdfNames.HideWindowUI] = new PdfCosBoolean(value);
			}
		}

		public bool FitWindow
		{
			get
			{
				return cosDictionary.GetKeyValueAsBool(PdfNames.FitWindow, false);
			}
			set
			{
				cosDictionary[PdfNames.FitWindow] = new PdfCosBoolean(value);
			}
		}

		public bool CenterWindow
		{
			get
			{
				return cosDictionary.GetKeyValueAsBool(PdfNames.CenterWindow, false);
			}
			set
			{
				cosDictionary[PdfNames.CenterWindow] = new PdfCosBoolean(value);
			}
		}

		public bool DisplayDocumentTitle
		{
			get
			{
				return cosDictionary.GetKeyValueAsBool(PdfNames.DisplayDocTitle, false);
			}
			set
			{
				cosDictionary[PdfNames.DisplayDocTitle] = new PdfCosBoolean(value);
			}
		}

		public PdfDisplayMode NonFullScreenPageMode
		{
			get
			{
				PdfDisplayMode result = PdfDisplayMode.UseNone;
				// Names are compared with their leading slash; the result starts as UseNone, so an
				// absent key or any unlisted name also yields UseNone.
				string keyValueAsString = cosDictionary.GetKeyValueAsString(PdfNames.NonFullScreenPageMode, "/UseNone");
				if (keyValueAsString == "/UseNone")
				{
					result = PdfDisplayMode.UseNone;
				}
				else if (keyValueAsString == "/UseOutlines")
				{
					result = PdfDisplayMode.UseOutlines;
				}
				else if (keyValueAsString == "/UseThumbs")
				{
					result = PdfDisplayMode.UseThumbs;
				}
				else if (keyValueAsString == "/FullScreen")
				{
					result = PdfDisplayMode.FullScreen;
				}
				else if (keyValueAsString == "/UseOC")
				{
					result = PdfDisplayMode.UseOC;
				}
				else if (keyValueAsString == "/UseAttachments")
				{
					result = PdfDisplayMode.UseAttachments;
				}
				return result;
			}
			set
			{
				// Reading through the getter first means that setting UseNone on a dictionary
				// without the key adds nothing. Otherwise, for example, UseOutlines becomes the
				// name "/UseOutlines".
				if (NonFullScreenPageMode != value)
				{
					cosDictionary[PdfNames.NonFullScreenPageMode] = new PdfCosName("/" + value.ToString());
				}
			}
		}

		public PdfPrintScaling PrintScaling
		{
			get
			{
				PdfPrintScaling result = PdfPrintScaling.AppDefault;
				// Only "/AppDefault" and "/None" are recognised; any other stored name reads as
				// AppDefault.
				string keyValueAsString = cosDictionary.GetKeyValueAsString(PdfNames.PrintScaling, "/AppDefault");
				if (keyValueAsString == "/AppDefault")
				{
					result = PdfPrintScaling.AppDefault;
				}
				else if (keyValueAsString == "/None")
				{
					result = PdfPrintScaling.None;
				}
				return result;
			}
			set
			{
				// Skips the write when the value is unchanged, so assigning AppDefault to a
				// dictionary without the key leaves it without one.
				if (PrintScaling != value)
				{
					cosDictionary[PdfNames.PrintScaling] = new PdfCosName("/" + value.ToString());
				}
			}
		}

		public PdfDuplexPrinting DuplexPrinting
		{
			get
			{
				PdfDuplexPrinting result = PdfDuplexPrinting.None;
				string keyValueAsString = cosDictionary.GetKeyValueAsString(PdfNames.Duplex, "/None");
				if (keyValueAsString == "/None")
				{
					result = PdfDuplexPrinting.None;
				}
				else if (keyValueAsString == "/Simplex")
				{
					result = PdfDuplexPrinting.Simplex;
				}
				else if (keyValueAsString == "/DuplexFlipLongEdge")
				{
					result = PdfDuplexPrinting.DuplexFlipLongEdge;
				}
				else if (keyValueAsString == "/DuplexFlipShortEdge")
				{
					result = PdfDuplexPrinting.DuplexFlipShortEdge;
				}
				return result;
			}
			set
			{
				if (DuplexPrinting != value)
				{
					// None stores null instead of writing a "/None" name.
					if (value == PdfDuplexPrinting.None)
					{
						cosDictionary[PdfNames.Duplex] = null;
					}
					else
					{
						cosDictionary[PdfNames.Duplex] = new PdfCosName("/" + value.ToString());
					}
				}
			}
		}

		public bool PickTrayByPdfSize
		{
			get
			{
				return cosDictionary.GetKeyValueAsBool(PdfNames.PickTrayByPDFSize, false);
			}
			set
			{
				cosDictionary[PdfNames.PickTrayByPDFSize] = new PdfCosBoolean(value);
			}
		}

		public int[] PrintPageRange
		{
			get
			{
				int[] result = null;
				// The as cast makes a value that is not an array read the same as a missing key,
				// namely null.
				PdfCosArray pdfCosArray = cosDictionary[PdfNames.PrintPageRange] as PdfCosArray;
				if (pdfCosArray != null)
				{
					result = pdfCosArray.ToIntArray();
				}
				return result;
			}
			set
			{
				if (value == null)
				{
					cosDictionary[PdfNames.PrintPageRange] = null;
				}
				else
				{
					// Entries form start and end pairs: {1, 3, 5, 5} gives two ranges, while a
					// length of 3 throws before the dictionary is touched.
					if (value.Length % 2 == 1)
					{
						throw new System.ArgumentException("PrintPageRange array must have an even number of elements.");
					}
					cosDictionary[PdfNames.PrintPageRange] = new PdfCosArray(value);
				}
			}
		}

		public int NumberOfCopies
		{
			get
			{
				// The getter returns 1 when no copy count is stored.
				return cosDictionary.GetKeyValueAsInteger("/NumCopies", 1);
			}
			set
			{
				cosDictionary[PdfNames.NumCopies] = new PdfCosNumber(value);
			}
		}
	}
}
