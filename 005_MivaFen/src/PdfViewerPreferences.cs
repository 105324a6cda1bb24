/*
 * Exposes a viewer-preferences COS dictionary as typed properties, where each property reads or
 * writes one entry keyed by a PDF name. Boolean flags read as false when absent. Enumerated
 * settings are written as names built from the enum member's name and read back by string matching
 * that falls back to a default. Every property works on the same dictionary, so a change is
 * visible at once through CosDictionary.
 */
using System;
using System.Resources;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen
{
	public class PdfViewerPreferences
	{
		/// <summary>
		/// The dictionary that every property reads and writes directly. CosDictionary hands out
		/// this same instance.
		/// </summary>
		private PdfCosDictionary nodeInitialized;
		
		/// <summary>
		/// Starts from an empty dictionary, so every getter returns its default until a setter
		/// runs.
		/// </summary>
		public PdfViewerPreferences() : this(new PdfCosDictionary())
		{
		}
		
		/// <summary>
		/// Wraps an existing dictionary without copying it, so edits here change the caller's
		/// dictionary too.
		/// </summary>
		internal PdfViewerPreferences(PdfCosDictionary node)
		{
			this.nodeInitialized = node;
		}
		
		public PdfCosDictionary CosDictionary
		{
			get
			{
				return this.nodeInitialized;
			}
		}
		
		public bool HideToolbar
		{
			get
			{
				return this.nodeInitialized.GetKeyValueAsBool(PdfNames.HideToolbar, false);
			}
			set
			{
				this.nodeInitialized[PdfNames.HideToolbar] = new PdfCosBoolean(value);
			}
		}
		
		public bool HideMenubar
		{
			get
			{
				return this.nodeInitialized.GetKeyValueAsBool(PdfNames.HideMenubar, false);
			}
			set
			{
				this.nodeInitialized[PdfNames.HideMenubar] = new PdfCosBoolean(value);
			}
		}
		
		public bool HideWindowUI
		{
			get
			{
				return this.nodeInitialized.GetKeyValueAsBool(PdfNames.HideWindowUI, false);
			}
			set
			{
				this.nodeInitialized[PdfNames.HideWindowUI] = new PdfCosBoolean(value);
			}
		}
		
		public bool FitWindow
		{
			get
			{
				return this.nodeInitialized.GetKeyValueAsBool(PdfNames.FitWindow, false);
			}
			set
			{
				this.nodeInitialized[PdfNames.FitWindow] = new PdfCosBoolean(value);
			}
		}
		
		public bool CenterWindow
		{
			get
			{
				return this.nodeInitialized.GetKeyValueAsBool(PdfNames.CenterWindow, false);
			}
			set
			{
				this.nodeInitialized[PdfNames.CenterWindow] = new PdfCosBoolean(value);
			}
		}
		
		public bool DisplayDocumentTitle
		{
			get
			{
				return this.nodeInitialized.GetKeyValueAsBool(PdfNames.DisplayDocTitle, false);
			}
			set
			{
				this.nodeInitialized[PdfNames.DisplayDocTitle] = new PdfCosBoolean(value);
			}
		}
		
		public PdfDisplayMode NonFullScreenPageMode
		{
			get
			{
				PdfDisplayMode kind = PdfDisplayMode.UseNone;
				// The stored string is matched against the bare mode names. For example,
				// "UseThumbs" yields UseThumbs, while any unmatched string keeps UseNone.
				var kind2 = this.nodeInitialized.GetKeyValueAsString(PdfNames.NonFullScreenPageMode, "UseNone");
				if (kind2 == "UseNone")
				{
					kind = PdfDisplayMode.UseNone;
				}
				else if (kind2 == "UseOutlines")
				{
					kind = PdfDisplayMode.UseOutlines;
				}
				else if (kind2 == "UseThumbs")
				{
					kind = PdfDisplayMode.UseThumbs;
				}
				else if (kind2 == "FullScreen")
				{
					kind = PdfDisplayMode.FullScreen;
				}
				else if (kind2 == "UseOC")
				{
					kind = PdfDisplayMode.UseOC;
				}
				else if (kind2 == "UseAttachments")
				{
					kind = PdfDisplayMode.UseAttachments;
				}
				return kind;
			}
			set
			{
				// Writes only when the value differs from what the getter reads now, so assigning
				// UseNone to an empty dictionary adds no entry. The name is the enum member's name
				// with a slash prefix, for example UseOC becomes "/UseOC".
				if (this.NonFullScreenPageMode != value)
				{
					this.nodeInitialized[PdfNames.NonFullScreenPageMode] = new PdfCosName("/" + value.ToString());
				}
			}
		}
		
		public PdfPrintScaling PrintScaling
		{
			get
			{
				PdfPrintScaling kind = PdfPrintScaling.AppDefault;
				var kind2 = this.nodeInitialized.GetKeyValueAsString(PdfNames.PrintScaling, "AppDefault");
				if (kind2 == "AppDefault")
				{
					kind = PdfPrintScaling.AppDefault;
				}
				else if (kind2 == "None")
				{
					kind = PdfPrintScaling.None;
				}
				return kind;
			}
			set
			{
				// Same compare-then-write rule as the page mode: AppDefault on an empty dictionary
				// writes nothing, and None is written as "/None".
				if (this.PrintScaling != value)
				{
					this.nodeInitialized[PdfNames.PrintScaling] = new PdfCosName("/" + value.ToString());
				}
			}
		}
		
		public PdfDuplexPrinting DuplexPrinting
		{
			get
			{
				PdfDuplexPrinting kind = PdfDuplexPrinting.None;
				var kind2 = this.nodeInitialized.GetKeyValueAsString(PdfNames.Duplex, "None");
				if (kind2 == "None")
				{
					kind = PdfDuplexPrinting.None;
				}
				else if (kind2 == "Simplex")
				{
					kind = PdfDuplexPrinting.Simplex;
				}
				else if (kind2 == "DuplexFlipLongEdge")
				{
					kind = PdfDuplexPrinting.DuplexFlipLongEdge;
				}
				else if (kind2 == "DuplexFlipShortEdge")
				{
					kind = PdfDuplexPrinting.DuplexFlipShortEdge;
				}
				return kind;
			}
			set
			{
				if (this.DuplexPrinting != value)
				{
					// None is stored as the key's absence by assigning null. The getter then falls
					// back to its "None" default.
					if (value == PdfDuplexPrinting.None)
					{
						this.nodeInitialized[PdfNames.Duplex] = null;
						return;
					}
					this.nodeInitialized[PdfNames.Duplex] = new PdfCosName("/" + value.ToString());
				}
			}
		}
		
		public bool PickTrayByPdfSize
		{
			get
			{
				return this.nodeInitialized.GetKeyValueAsBool(PdfNames.PickTrayByPDFSize, false);
			}
			set
			{
				this.nodeInitialized[PdfNames.PickTrayByPDFSize] = new PdfCosBoolean(value);
			}
		}
		
		public int[] PrintPageRange
		{
			get
			{
				int[] intAry = null;
				// A missing entry, or one that is not an array, gives null rather than an empty
				// array.
				PdfCosArray array = this.nodeInitialized[PdfNames.PrintPageRange] as PdfCosArray;
				if (array != null)
				{
					intAry = array.CheckFunction();
				}
				return intAry;
			}
			set
			{
				if (value == null)
				{
					this.nodeInitialized[PdfNames.PrintPageRange] = null;
					return;
				}
				// Values must come in pairs. For example, {0, 3, 5, 2} is stored, while {0, 3, 5}
				// throws before the dictionary changes. A null value removes the entry instead.
				if (value.Length % 2 == 1)
				{
					throw new ArgumentException("Print page range is represented by array of pairs of integers where first number is start index and second is count.");
				}
				this.nodeInitialized[PdfNames.PrintPageRange] = new PdfCosArray(value);
			}
		}
		
		public int NumberOfCopies
		{
			get
			{
				// Reads the "/NumCopies" entry and returns 1 when it is absent. The setter writes
				// any int without checking its range.
				return this.nodeInitialized.ListActivator("/NumCopies", 1);
			}
			set
			{
				this.nodeInitialized[PdfNames.NumCopies] = new PdfCosNumber(value);
			}
		}
	}
}
