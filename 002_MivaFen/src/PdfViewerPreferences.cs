using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen
{
	/// <summary>
	/// Typed view over a viewer-preferences dictionary; every property reads and writes that
	/// dictionary directly, so changes show up in whatever document holds it.
	/// </summary>
	public class PdfViewerPreferences
	{
		private PdfCosDictionary syncObjectToken;

		public PdfViewerPreferences() : this(new PdfCosDictionary())
		{
		}

		internal PdfViewerPreferences(PdfCosDictionary syncObjectToken)
		{
			this.syncObjectToken = syncObjectToken;
		}

		public PdfCosDictionary CosDictionary
		{
			get
			{
				return syncObjectToken;
			}
		}

		public bool HideToolbar
		{
			get
			{
				return syncObjectToken.GetKeyValueAsBool(PdfNames.HideToolbar, false);
			}
			set
			{
				syncObjectToken[PdfNames.HideToolbar] = new PdfCosBoolean(value);
			}
		}

		public bool HideMenubar
		{
			get
			{
				return syncObjectToken.GetKeyValueAsBool(PdfNames.HideMenubar, false);
			}
			set
			{
				syncObjectToken[PdfNames.HideMenubar] = new PdfCosBoolean(value);
			}
		}

		public bool HideWindowUI
		{
			get
			{
				return syncObjectToken.GetKeyValueAsBool(PdfNames.HideWindowUI, false);
			}
			set
			{
				syncObjectToken[PdfNames.HideWindowUI] = new PdfCosBoolean(value);
			}
		}

		public bool FitWindow
		{
			get
			{
				return syncObjectToken.GetKeyValueAsBool(PdfNames.FitWindow, false);
			}
			set
			{
				syncObjectToken[PdfNames.FitWindow] = new PdfCosBoolean(value);
			}
		}

		public bool CenterWindow
		{
			get
			{
				return syncObjectToken.GetKeyValueAsBool(PdfNames.CenterWindow, false);
			}
			set
			{
				syncObjectToken[PdfNames.CenterWindow] = new PdfCosBoolean(value);
			}
		}

		public bool DisplayDocumentTitle
		{
			get
			{
				return syncObjectToken.GetKeyValueAsBool(PdfNames.DisplayDocTitle, false);
			}
			set
			{
				syncObjectToken[PdfNames.DisplayDocTitle] = new PdfCosBoolean(value);
			}
		}

		public PdfDisplayMode NonFullScreenPageMode
		{
			get
			{
				PdfDisplayMode result = PdfDisplayMode.UseNone;
				// An absent key and any unrecognised name both come back as UseNone.
				string keyValueAsString = syncObjectToken.GetKeyValueAsString(PdfNames.NonFullScreenPageMode, "/UseNone");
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
				// Writes only when the value differs from what the getter reports, so assigning
				// the default to an absent key leaves the key absent.
				if (NonFullScreenPageMode != value)
				{
					// The stored name is the enum member's name with a leading slash, e.g.
					// UseOutlines becomes "/UseOutlines"; enum names must match the PDF names
					// exactly.
					syncObjectToken[PdfNames.NonFullScreenPageMode] = new PdfCosName("/" + value.ToString());
				}
			}
		}

		public PdfPrintScaling PrintScaling
		{
			get
			{
				PdfPrintScaling result = PdfPrintScaling.AppDefault;
				// Names other than "/AppDefault" and "/None" are reported as AppDefault.
				string keyValueAsString = syncObjectToken.GetKeyValueAsString(PdfNames.PrintScaling, "/AppDefault");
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
				if (PrintScaling != value)
				{
					syncObjectToken[PdfNames.PrintScaling] = new PdfCosName("/" + value.ToString());
				}
			}
		}

		public PdfDuplexPrinting DuplexPrinting
		{
			get
			{
				PdfDuplexPrinting result = PdfDuplexPrinting.None;
				string keyValueAsString = syncObjectToken.GetKeyValueAsString(PdfNames.Duplex, "/None");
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
					// None is expressed by removing the key rather than writing "/None"; the
					// getter treats an absent key as None.
					if (value == PdfDuplexPrinting.None)
					{
						syncObjectToken[PdfNames.Duplex] = null;
					}
					else
					{
						syncObjectToken[PdfNames.Duplex] = new PdfCosName("/" + value.ToString());
					}
				}
			}
		}

		public bool PickTrayByPdfSize
		{
			get
			{
				return syncObjectToken.GetKeyValueAsBool(PdfNames.PickTrayByPDFSize, false);
			}
			set
			{
				syncObjectToken[PdfNames.PickTrayByPDFSize] = new PdfCosBoolean(value);
			}
		}

		public int[] PrintPageRange
		{
			get
			{
				int[] result = null;
				// A missing key or a value that is not an array yields null rather than an empty
				// array.
				PdfCosArray pdfCosArray = syncObjectToken[PdfNames.PrintPageRange] as PdfCosArray;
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
					// Null removes the key.
					syncObjectToken[PdfNames.PrintPageRange] = null;
				}
				else
				{
					// Values are taken as start/end pairs, e.g. {1, 3, 7, 7}; an odd length is
					// rejected before anything is stored.
					if (value.Length % 2 == 1)
					{
						throw new System.ArgumentException("PrintPageRange array must have an even number of elements.");
					}
					syncObjectToken[PdfNames.PrintPageRange] = new PdfCosArray(value);
				}
			}
		}

		public int NumberOfCopies
		{
			get
			{
				// Defaults to one copy when the key is absent.
				return syncObjectToken.GetKeyValueAsInteger("/NumCopies", 1);
			}
			set
			{
				// Stored as given, without any range check.
				syncObjectToken[PdfNames.NumCopies] = new PdfCosNumber(value);
			}
		}
	}
}
